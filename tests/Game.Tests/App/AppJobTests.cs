/*
 * Drives the booted game through its views' click handlers and checks the models behind them, from
 * the menu to a finished round. Each test boots through AppRun on a fresh data folder unless one
 * is passed in. It then steps frames with AppRun.Until or AppRun.Seconds, which fail the test when
 * the frame budget runs out or the engine has recorded an exception. Round tests enter level 1
 * through AppRun.ToRound and set the target's moves and goal before they play. xUnit calls Dispose
 * after each test, so frames are drained before the next boot.
 */
using System.Linq;
using Modules.App.Models.Types.Enums;
using Modules.UI.Popups.LevelTarget;
using Xunit;

namespace Game.Tests.App
{
    // The app's jobs from its start: the host's boot, then the views' button methods as the scenes' buttons call them.
    public class AppJobTests : System.IDisposable
    {
        // The rules engine's worker threads may still be finishing a step of this round.
        public void Dispose() => AppRun.Drain();

        [Fact]
        public void Start_ShowsTheMenu()
        {
            AppRun.Start();

            Assert.True(AppRun.Shows(AppRun.UI.MenuWindow));
            // A fresh data folder means a new player, with only level 1 unlocked and five lives.
            Assert.Equal(1, AppRun.Player.LastUnlockLevel);
            Assert.Equal(5, AppRun.Player.AmountLives);
        }

        [Fact]
        public void Play_OpensTheMapAtTheFurthestUnlockedLevel()
        {
            AppRun.Start();
            // This is set after the boot and before Play, so the map is built with level 5 as the
            // furthest unlocked level.
            AppRun.Player.LastUnlockLevel = 5;

            AppRun.ToMap();

            // Level 5 lies in the London chapter. Its listed levels are exactly 4 and 5, and 5,
            // the furthest unlocked, is the selected one.
            Assert.Equal(JourneyType.London, AppRun.Context.JourneyModel.CurrentJourney.Type);
            var levels = AppRun.Context.GameLocationModel.Levels;
            Assert.Equal(new[] { 4, 5 }, levels.Select(l => l.LevelNumber));
            Assert.True(levels.Single(l => l.LevelNumber == 5).IsLevelSelected);
        }

        [Fact]
        public void Map_ASwipeScrollsTheCamera_TheSpringBringsItBackInsideTheChapter()
        {
            AppRun.Start();
            AppRun.ToMap();
            var camera = UnityEngine.Object.FindObjectOfType<Modules.Locations.LocationController>().Camera.transform;
            float first = AppRun.UI.MapWindow.MapLevelNodesPath.GetFirstLevelNode().ZPosition;
            Assert.Equal(first, camera.position.z, 2);

            // The finger moves down the screen: the camera goes on along the path.
            Swipe(1400, 600);
            Assert.True(camera.position.z > first + 1f, "camera z " + camera.position.z);

            // A long swipe back past the chapter's first node springs back to it.
            Swipe(200, 1800);
            Swipe(200, 1800);
            // Three seconds of frames after the last swipe give the spring time to settle before
            // the camera is compared with the first node again.
            AppRun.Seconds(3f);
            Assert.Equal(first, camera.position.z, 2);
        }

        // The score the level target popup shows: the goal before the level, the player's score after it.
        static string GoalScoreText() =>
            AppRun.UI.LevelTargetNormalPopup.GetComponentInChildren<Modules.UI.Controls.Common.Popups.PanelGoalReScores>(true).GetComponentInChildren<UnityEngine.UI.Text>(true).text;

        /// <summary>
        /// Feeds EasyTouch one drag at x 500. It starts a touch at fromY, makes ten moves with 0.02
        /// s of frames after each, then releases at toY and runs 0.3 s of frames so the map can
        /// react.
        /// </summary>
        static void Swipe(float fromY, float toY)
        {
            HedgehogTeam.EasyTouch.EasyTouch.FeedTouchStart(new UnityEngine.Vector2(500, fromY));
            for (int i = 1; i <= 10; i++)
            {
                // Each step covers a tenth of the way: Swipe(1400, 600) moves to y 1320, then
                // 1240, and so on down to 600 at the tenth step.
                HedgehogTeam.EasyTouch.EasyTouch.FeedTouchMove(new UnityEngine.Vector2(500, fromY + (toY - fromY) * i / 10));
                AppRun.Seconds(0.02f);
            }
            HedgehogTeam.EasyTouch.EasyTouch.FeedTouchUp(new UnityEngine.Vector2(500, toY));
            AppRun.Seconds(0.3f);
        }

        [Fact]
        public void ChooseLevel_LockedDoesNothing_NoLivesAsksForLives_ElsePlayLoadsTheRound()
        {
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            var nodes = ui.MapWindow.MapLevelNodesPath;

            // Level 2 is still locked for a new player, so clicking its node opens no popup.
            nodes.GetLevelOfNumber(2).OnClick();
            Assert.Empty(ui.CurrentWindowPopups);

            AppRun.Player.AmountLives = 0;
            // With no lives, even the unlocked level 1 shows the get-more-lives popup instead of
            // its target.
            nodes.GetLevelOfNumber(1).OnClick();
            Assert.True(AppRun.Shows(ui.GetMoreLivesPopup));
            ui.Hide(ui.GetMoreLivesPopup);

            AppRun.Player.AddLifes(5);
            nodes.GetLevelOfNumber(1).OnClick();
            Assert.True(AppRun.Shows(ui.LevelTargetNormalPopup));
            // Before a level, the target popup runs in its PreLevel context and shows level 1's
            // goal score, 1000.
            Assert.Equal(PopupLevelTargetContext.PreLevel, AppRun.Context.TempModel.PopupLevelTargetContext);
            Assert.Equal("1000", GoalScoreText());

            ui.LevelTargetNormalPopup.OnButtonPlayClick();
            // Loading the round takes frames, so the wait needs the in-game window to be both the
            // current window and active.
            AppRun.Until(() => ui.CurrentWindow == ui.InGameWindow && AppRun.Shows(ui.InGameWindow));
            Assert.Equal(1, AppRun.Context.TempModel.LevelNumber);
        }

        [Fact]
        public void Win_Celebrates_UnlocksTheNextLevel_AndKeepsTheProgressAfterARestart()
        {
            var round = AppRun.ToRound();
            string data = UnityEngine.Application.persistentDataPath;
            var ui = AppRun.UI;
            // With one move left and a score goal of 1, the single move played next both scores
            // and ends the round in a win.
            AppRun.Target.limitation.currentValue = 1;
            AppRun.Target.findSetting(m3core.v3.type.TypeTrSetting.SCORE).needToCollected = 1;

            AppRun.PlayAMove(round);
            AppRun.Until(() => AppRun.Shows(ui.LevelCelebrationPopup), 3000);
            Assert.Equal(2, AppRun.Player.LastUnlockLevel);
            Assert.Equal(Modules.States.Map.MapStateContext.LevelUnlocked, AppRun.Context.TempModel.MapStateContext);
            // After the celebration, the target popup reports the result and shows the score
            // actually collected instead of the goal.
            AppRun.Until(() => AppRun.Shows(ui.LevelTargetNormalPopup), 1200);
            Assert.Equal(PopupLevelTargetContext.LevelResultComplete, AppRun.Context.TempModel.PopupLevelTargetContext);
            Assert.Equal(AppRun.Target.findSetting(m3core.v3.type.TypeTrSetting.SCORE).collected.ToString(), GoalScoreText());

            ui.LevelTargetNormalPopup.OnButtonNextClick();
            AppRun.Until(() => ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
            Assert.True(AppRun.Context.GameLocationModel.Levels.Single(l => l.LevelNumber == 1).IsLevelCompleted);

            // Booting again on the same folder shows that the unlock and the completion were
            // saved, not only held in memory.
            AppRun.Start(data);
            Assert.Equal(2, AppRun.Player.LastUnlockLevel);
            Assert.True(AppRun.Context.DataService.IsLevelComplete(1));
        }

        [Fact]
        public void OutOfMoves_TooFewCoinsIsRefused_BuyingPlaysOn_ClosingCostsALife()
        {
            var round = AppRun.ToRound();
            var ui = AppRun.UI;
            int price = AppRun.Context.PurchaseModel.PurchaseExtraMoves.Price;
            AppRun.Player.AmountCoins = price - 1;
            // With the goal out of reach and one move left at the coin shortfall above, the next
            // move ends in the out-of-moves offer instead of a win.
            AppRun.GoalOutOfReach();
            AppRun.Target.limitation.currentValue = 1;

            AppRun.PlayAMove(round);
            AppRun.Until(() => AppRun.Shows(ui.OutOfMovesPopup), 3000);
            ui.OutOfMovesPopup.OnButtonBuyMovesClicked();
            // With one coin too few, nothing is charged and an information popup shows instead.
            Assert.Equal(price - 1, AppRun.Player.AmountCoins);
            Assert.True(AppRun.Shows(ui.InformationPopup));
            // The offer comes back within 600 frames with no button pressed, and no life has been
            // taken yet.
            AppRun.Until(() => AppRun.Shows(ui.OutOfMovesPopup), 600);
            Assert.Equal(5, AppRun.Player.AmountLives);

            AppRun.Player.AmountCoins = price;
            ui.OutOfMovesPopup.OnButtonBuyMovesClicked();
            AppRun.Until(() => round.IsPlayerTurn);
            // With exactly the price, buying spends every coin, sets the moves left to the
            // limitation's extra value and hands the turn back to the player.
            Assert.Equal(0, AppRun.Player.AmountCoins);
            Assert.Equal(AppRun.Target.limitation.extraValue, AppRun.Target.limitation.currentValue);

            AppRun.Target.limitation.currentValue = 1;
            AppRun.PlayAMove(round);
            AppRun.Until(() => AppRun.Shows(ui.OutOfMovesPopup), 3000);
            // Closing the offer instead fails the level: the target popup shows its fail context
            // and one of the five lives is gone.
            ui.OutOfMovesPopup.OnButtonCloseClicked();
            AppRun.Until(() => AppRun.Shows(ui.LevelTargetNormalPopup), 600);
            Assert.Equal(PopupLevelTargetContext.LevelResultFail, AppRun.Context.TempModel.PopupLevelTargetContext);
            Assert.Equal(4, AppRun.Player.AmountLives);
        }

        [Fact]
        public void Restart_StartsTheRoundAgain_QuitAfterAMoveCostsALife()
        {
            var round = AppRun.ToRound();
            var ui = AppRun.UI;
            var limitation = AppRun.Target.limitation;
            AppRun.GoalOutOfReach();

            AppRun.PlayAMove(round);
            // The move has counted once the moves left drop below the level's base value and the
            // board waits for the player again.
            AppRun.Until(() => round.IsPlayerTurn && limitation.currentValue < limitation.baseValue);
            ui.InGameWindow.OnButtonRestartGameClick();
            AppRun.Until(() => round.IsPlayerTurn && limitation.currentValue == limitation.baseValue);

            AppRun.PlayAMove(round);
            AppRun.Until(() => round.IsPlayerTurn && limitation.currentValue < limitation.baseValue);
            // Leaving after a move first asks through the quit popup. Confirming costs one life
            // and returns to the map.
            ui.InGameWindow.OnButtonExitGameClick();
            Assert.True(AppRun.Shows(ui.PopupQuitLevel));
            ui.PopupQuitLevel.OnButtonQuitClick();
            AppRun.Until(() => ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
            Assert.Equal(4, AppRun.Player.AmountLives);
        }
    
        [Fact]
        public void NoMoreMoves_ShowsTheNotice_CostsALife_ThenOffersARetry()
        {
            AppRun.ToRound();
            var ui = AppRun.UI;

            AppRun.GoalOutOfReach();
            // What the round raises when even a shuffle leaves no move: the target fails, the round finishes.
            var signals = AppRun.Context.GameController.GameEventSignalScope;
            signals.GameTargetFailedSignal.Dispatch(AppRun.Target, m3core.v3.type.LevelState.NO_MORE_MOVES);
            signals.GameFinishedSignal.Dispatch(AppRun.Target);
            Assert.True(AppRun.Shows(ui.NoMoreMovesPopup));
            // The notice and the lost life are both in place at once, with no frame stepped since
            // the dispatch.
            Assert.Equal(4, AppRun.Player.AmountLives);

            // Within 600 frames the notice gives way to the target popup in its fail context, and
            // no second life is taken.
            AppRun.Until(() => AppRun.Shows(ui.LevelTargetNormalPopup), 600);
            Assert.False(AppRun.Shows(ui.NoMoreMovesPopup));
            Assert.Equal(PopupLevelTargetContext.LevelResultFail, AppRun.Context.TempModel.PopupLevelTargetContext);
            Assert.Equal(4, AppRun.Player.AmountLives);
        }

        // The giant's power-ups wait for the frame of its clip that applies them, then play without taking a move.
        [Theory]
        [InlineData("OnButtonPowerupFrobscottleClick")]
        [InlineData("OnButtonPowerupSnozzcumberClick")]
        public void GiantsPowerUp_PlaysAtItsClipEvent(string button)
        {
            var round = AppRun.ToRound();
            AppRun.GoalOutOfReach();
            int moves = AppRun.Target.limitation.currentValue;
            // The player gets one of each power-up, so whichever button a data row presses, the
            // two counts together go from 2 to 1.
            AppRun.Player.AmountPowerupFrobscottle = AppRun.Player.AmountPowerupSnozzcumber = 1;

            typeof(Modules.UI.Windows.InGame.InGameWindow).GetMethod(button).Invoke(AppRun.UI.InGameWindow, null);
            round.Tap(new m3core.v3.cmp.PVector2(3, 3));
            // Turn 2 with the player to act again means the power-up's turn has finished.
            AppRun.Until(() => round.Turn == 2 && round.IsPlayerTurn);

            Assert.Equal(1, AppRun.Player.AmountPowerupFrobscottle + AppRun.Player.AmountPowerupSnozzcumber);
            Assert.Equal(moves, AppRun.Target.limitation.currentValue);
        }
}
}
