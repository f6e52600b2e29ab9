using System.Linq;
using m3core.v3.cmp;
using m3core.v3.type;
using Modules.Game.Core.Data.Types.Enum.Game;
using Xunit;

namespace Game.Tests.InGame
{
    public class HintShuffleTests
    {
        [Fact]
        public void HintShowsAfterTheIdleDelay()
        {
            var game = InGameHarness.Started();
            var hints = game.Context.ModelScope.GameSettingsModel.HintsSettings;

            game.RunSeconds(hints.LastActivityDelay * 0.5f);
            Assert.DoesNotContain("MatchHintTask", game.Tasks);

            game.RunSeconds(hints.LastActivityDelay);
            Assert.Contains("MatchHintTask", game.Tasks);
            Assert.Equal(1, game.Context.ModelScope.HintModel.MatchHintsCount);
        }

        [Fact]
        public void FieldWithNoMoveLeftIsShuffled()
        {
            var game = InGameHarness.Started();
            var field = game.Context.ModelScope.CoreModel.CoreLogic.field;
            var colors = game.Context.ServiceScope.CoreProviderService.GetElements().Select(e => e.color).Distinct().OrderBy(c => c).ToArray();
            // Two-by-two blocks of four colours: no swap lines up three.
            for (int i = 0; i < field.size.i; i++)
                for (int j = 0; j < field.size.j; j++)
                {
                    var e = field.getBox(new PVector2(i, j))?.element;
                    if (e != null)
                        e.color = colors[(i / 2 + j / 2 * 2) % 4];
                }
            Assert.Null(game.Context.ServiceScope.CoreProviderService.GetPossibleMatchSteps());

            // The check that follows every cascade, as the event mediator asks for it.
            game.Context.ActionSignalScope.ChangeGameControlSignal.Dispatch(GameControlType.Game);
            game.Context.ActionSignalScope.ProcessPossibleStepsSignal.Dispatch();
            Assert.True(game.RunUntil(() => game.Turn == 2 && game.IsPlayerTurn));

            Assert.Contains("ShuffleTask", game.Tasks);
            Assert.NotEmpty(game.Context.ModelScope.HandlingModel.HandlingPossibleMatches);
        }
    }
}
