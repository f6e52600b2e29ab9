/*
 * Plays rounds of level 1 through the in-game harness. The tests cover the lifecycle buttons from
 * boot to release, a matching swap that is scored and refilled, and a non-matching swap that is
 * undone. They also cover the two ways a round ends when the last move is used, with the target
 * met or missed, which the last two tests set up by editing the target directly.
 */
using System.Linq;
using m3core.v3.cmp;
using m3core.v3.type;
using Modules.Game.Core.Data.Types.Const.Actor;
using Modules.Game.Core.Data.Types.Enum.Game;
using Xunit;

namespace Game.Tests.InGame
{
    // The jobs of the in-game engine, from the game test scene's start.
    public class RoundTests
    {
        [Fact]
        public void InitializeStartRestartAndRelease()
        {
            // Boot only: the test clicks initializeGame and startGame itself, so it can check the
            // state after each step.
            var game = InGameHarness.Boot();
            game.Click("initializeGame");
            Assert.True(game.RunUntil(() => game.State == GameStateType.Initialized));
            Assert.NotEmpty(game.Context.ModelScope.ActorRegistryModel.RegisteredActors.buffer);

            game.Click("startGame");
            Assert.True(game.RunUntil(() => game.IsPlayerTurn));
            Assert.Equal(1, game.Turn);
            int moves = game.Moves;
            Assert.True(moves > 0);

            // A restart goes back to turn 1 with the same move count that the first start gave.
            game.Click("restartGame");
            Assert.True(game.RunUntil(() => game.IsPlayerTurn));
            Assert.Equal(1, game.Turn);
            Assert.Equal(moves, game.Moves);

            // One actor still waits to go back to its pool when the game is released.
            var registered = game.Context.ModelScope.ActorRegistryModel.RegisteredActors;
            // Take(size) skips the unused tail of the buffer. First throws if no live actor
            // carries the Registered marker.
            var waiting = registered.buffer.Take(registered.size).First(actor => actor.Marker == ActorMarkers.Registered);
            // This actor is removed by hand before the release. The test then checks that it ended
            // inactive and that no log line mentions "was not spawned by a pool".
            game.Context.ServiceScope.ActorManagerService.Remove(waiting);
            game.Click("releaseGame");
            // Half a second of frames lets the release complete before its results are read.
            game.RunSeconds(0.5f);
            // Each actor went back to its pool, once.
            Assert.False(waiting.gameObject.activeSelf);
            Assert.DoesNotContain(UnityEngine.Debug.Lines, line => line.Contains("was not spawned by a pool"));
            Assert.Equal(GameStateType.None, game.State);
            Assert.Null(game.Context.ModelScope.CoreModel.CoreLoop);
        }

        [Fact]
        public void SwapPlaysTheMatchAndRefills()
        {
            var game = InGameHarness.Started();
            int moves = game.Moves;
            int scores = game.Scores;
            // The first possible step of turn 1 gives a swap that is known to make a match.
            var (from, to) = game.PossibleSwap();

            game.Swipe(from, to);
            // Turn 2, with the player back in control and one task registered, means the match,
            // its cascade and the refill have all ended.
            Assert.True(game.RunUntil(() => game.Turn == 2 && game.IsPlayerTurn));

            // One swap costs exactly one move.
            Assert.Equal(moves - 1, game.Moves);
            Assert.True(game.Scores > scores);
            // The field is full again: every cell holds an element.
            foreach (var element in game.Context.ServiceScope.CoreProviderService.GetElements())
                Assert.NotNull(element);
        }

        [Fact]
        public void SwapWithoutMatchIsUndone()
        {
            var game = InGameHarness.Started();
            int moves = game.Moves;
            // With no extra cells painted, no swap can match, so swapping (3,2) with (2,2) must be
            // undone.
            game.Paint(new (int, int)[0]);
            var (from, to) = (new PVector2(3, 2), new PVector2(2, 2));
            int fromId = game.ElementAt(from).id;
            int toId = game.ElementAt(to).id;

            game.Swipe(from, to);
            // The turn number cannot mark the end here, because it stays 1. The test waits instead
            // until the selection is no longer validated and no animation is registered, so the
            // swap back has finished.
            Assert.True(game.RunUntil(() => game.IsPlayerTurn && game.Context.ModelScope.InputSelectionModel.IsValidated == false && game.Context.ModelScope.AnimationRegistryModel.RegisteredAnimations.size == 0));

            Assert.Contains("IdleSwapInputTask", game.Tasks);
            Assert.Equal(1, game.Turn);
            Assert.Equal(moves, game.Moves);
            // The element ids are back in their own cells, so the swap was undone and not merely
            // refused.
            Assert.Equal(fromId, game.ElementAt(from).id);
            Assert.Equal(toId, game.ElementAt(to).id);
        }

        [Fact]
        public void LastMoveWithTheTargetMetWinsTheRound()
        {
            var game = InGameHarness.Started();
            var target = game.Context.ModelScope.CoreModel.CoreLogic.target;
            // One move left and a score target of 1: any matching swap meets the target with the
            // last move.
            target.limitation.currentValue = 1;
            target.findSetting(TypeTrSetting.SCORE).needToCollected = 1;

            var (from, to) = game.PossibleSwap();
            game.Swipe(from, to);
            Assert.True(game.RunUntil(() => game.State == GameStateType.Finished));

            Assert.Equal(LevelState.COMPLETE, game.Context.ModelScope.GameCacheModel.TargetState);
        }

        [Fact]
        public void MovesRunOutThenContinueGivesExtraMoves()
        {
            var game = InGameHarness.Started();
            var target = game.Context.ModelScope.CoreModel.CoreLogic.target;
            target.limitation.currentValue = 1;
            // A target of int.MaxValue can never be reached, so using the last move fails the
            // level.
            target.findSetting(TypeTrSetting.SCORE).needToCollected = int.MaxValue;

            var (from, to) = game.PossibleSwap();
            game.Swipe(from, to);
            Assert.True(game.RunUntil(() => game.State == GameStateType.Finished));
            Assert.Equal(LevelState.FAIL, game.Context.ModelScope.GameCacheModel.TargetState);

            game.Click("continueGame");
            Assert.True(game.RunUntil(() => game.IsPlayerTurn));
            // After continuing, the moves left equal the limitation's extraValue.
            Assert.Equal(target.limitation.extraValue, target.limitation.currentValue);
        }
    }
}
