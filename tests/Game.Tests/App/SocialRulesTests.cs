/*
 * Drives the login sync, achievements, tips, quit prompt and tutorial through the AppRun harness,
 * with Backend.BackendServer holding the account the login syncs against. Each sync fact registers
 * a server player under Me, sets up and saves the local player, and then calls LogIn, which clicks
 * the menu's login button and waits for the connected popup, so every assertion runs after the
 * sync. Dispose drains AppRun, logs out of Facebook and stops the backend after each fact; xUnit
 * runs each fact on a new instance of the class.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using Modules.App.Domain;
using Modules.App.Models;
using Modules.UI.Popups.Information;
using UnityEngine;
using Xunit;

namespace Game.Tests.App
{
    // The rules the social and settings jobs rest on: the progress sync at a Facebook login,
    // the achievement counters, the tips, the quit prompt and the tutorial's level.
    public class SocialRulesTests : System.IDisposable
    {
        /// <summary>
        /// The id the backend player is registered under in both sync facts.
        /// </summary>
        const string Me = "100000000000001";

        public void Dispose()
        {
            AppRun.Drain();
            Facebook.Unity.FB.LogOut();
            Backend.BackendServer.Stop();
        }

        static void LogIn()
        {
            var ui = AppRun.UI;
            ui.MenuWindow.OnButtonLoginClick();
            // Waits for both the popup and the Connected state, since the assertions after LogIn
            // read values the sync writes.
            AppRun.Until(() => AppRun.Shows(ui.InformationPopup) && AppRun.Context.TempModel.PopupFacebookStateContext == PopupInformationContext.Connected);
        }

        [Fact]
        public void Sync_LocalFurther_KeepsTheLocalAccountAndSendsIt_ScoresMergeBothWays()
        {
            Backend.BackendServer.Start();
            var server = Backend.BackendServer.AddPlayer(Me, 1);
            server.Coins = 999;
            server.Scores[1] = 5000;
            AppRun.Start();
            var player = AppRun.Player;
            player.LastUnlockLevel = 3;
            player.AmountCoins = 40;
            // The edited account is saved before the login starts the sync.
            AppRun.Context.DataService.UpdatePlayer();
            AppRun.Context.SQLGameService.SetLevelProgress(2, 800, 100, 200, 300);

            LogIn();

            // Local level 3 is ahead of the server, so the local account is kept and overwrites
            // the server's level and coins, 999 becoming 40.
            Assert.Equal(3, player.LastUnlockLevel);
            Assert.Equal(40, player.AmountCoins);
            Assert.Equal(3, server.Level);
            Assert.Equal(40, server.Coins);
            var sql = AppRun.Context.SQLGameService;
            // Scores merge both ways: the server's 5000 on level 1 lands in SQLite with star
            // thresholds filled in, and the local 800 on level 2 reaches the server.
            Assert.Equal(5000, sql.GetLevelProgress(1).hightScore);
            Assert.True(sql.GetLevelProgress(1).scoreForOneStar > 0);
            Assert.Equal(800, server.Scores[2]);
        }

        [Fact]
        public void Sync_SameLevel_TheServerWinsUnlessTheLocalAccountHoldsMoreOfSomething()
        {
            Backend.BackendServer.Start();
            var server = Backend.BackendServer.AddPlayer(Me, 1);
            server.Coins = 50;
            server.Boosters["imelda_booster"] = 4;
            AppRun.Start();
            var player = AppRun.Player;
            player.AmountCoins = 10;
            AppRun.Context.DataService.UpdatePlayer();

            LogIn();
            // Same level, and the server has more coins, 50 against 10, so its account wins: its
            // "imelda_booster" count arrives as the net power-up and its coins are saved to
            // SQLite.
            Assert.Equal(50, player.AmountCoins);
            Assert.Equal(4, player.AmountPowerupNet);
            Assert.Equal(50, AppRun.Context.SQLGameService.GetPlayer().coins);

            // The next device has fewer coins but more keys: its own account is kept and sent.
            Facebook.Unity.FB.LogOut();
            AppRun.Start();
            // Fewer coins but more Phizzwizards than the server: holding more of one thing is
            // enough to keep and send the local account, taking the server's coins down to 0.
            AppRun.Player.AmountCoins = 0;
            AppRun.Player.AmountPhizzwizards = 2;
            AppRun.Context.DataService.UpdatePlayer();
            LogIn();
            Assert.Equal(0, AppRun.Player.AmountCoins);
            Assert.Equal(0, server.Coins);
            Assert.Equal(2, server.Phizzwizards);
        }

        [Fact]
        public void Achievements_ReportEvenNetTotals_Capped_TheBigScoreOnItsOwnLevel_AndCountWhileSignedOut()
        {
            PlayerPrefs.DeleteKey("game_launched_before");
            AppRun.Start();
            var achievements = AppRun.Context.AchievementService;
            var reported = PlayGamesPlatform.ReportedProgress;
            reported.Clear();

            // One activation reports nothing; after the second, the total of 2 is reported as 20,
            // and adding 20 more reports 100, the cap.
            achievements.ActivateTheDreamCatcher(1);
            Assert.Empty(reported);
            achievements.ActivateTheDreamCatcher(1);
            achievements.ActivateTheDreamCatcher(20);
            Assert.Equal(new[] { 20.0, 100.0 }, reported.Select(r => r.Value));

            reported.Clear();
            // 150000 on one level completes ACHIEVEMENT_ID_4 at 100 in a single report; a score of
            // 10 reports nothing.
            achievements.SetScoreByLevel(150000);
            Assert.Equal(new KeyValuePair<string, double>("ACHIEVEMENT_ID_4", 100), reported.Single());
            reported.Clear();
            achievements.SetScoreByLevel(10);
            Assert.Empty(reported);

            reported.Clear();
            // Signed out, the activation is counted but not reported, and SaveSqProgress stores
            // the count of 1 in SQLite.
            AppRun.Context.SocialGameService.SingOut();
            achievements.ActivateSnozzcumber(1);
            Assert.Empty(reported);
            achievements.SaveSqProgress();
            Assert.Equal(1, AppRun.Context.SQLGameService.GetProgressByAchievement().numberOfActionTheSnozzcumber);
        }

        [Fact]
        public void Tips_NeverTheLastOneTwice_UnlessThereIsOnlyOne()
        {
            var tips = new TipsModel { Tips = new List<Tip> { new Tip { Text = "a" }, new Tip { Text = "b" } } };
            // Twenty draws from two tips, each checked against the tip drawn before it.
            for (int i = 0; i < 20; i++)
            {
                var tip = tips.GetRandomTip(true);
                Assert.NotSame(tips.LastTip, tip);
                tips.LastTip = tip;
            }

            // With the last tip as the only one, drawing it again is the only choice left.
            tips.Tips = new List<Tip> { tips.LastTip };
            Assert.Same(tips.LastTip, tips.GetRandomTip(true));
        }

        [Fact]
        public void Escape_WithAPopupOpen_DoesNotOfferToQuit()
        {
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            // The credits popup is open when Escape is held for 0.2 s.
            ui.MapPanelSettings.OnButtonCreditsClick();

            Input.PressKey(KeyCode.Escape);
            AppRun.Seconds(0.2f);
            Input.ReleaseKey(KeyCode.Escape);
            Assert.False(AppRun.Shows(ui.PopupQuitGame));
        }

        [Fact]
        public void Tutorial_OnlyOnTheNewestUnlockedLevel()
        {
            AppRun.Start();
            AppRun.Player.LastUnlockLevel = 3;
            AppRun.ToMap();
            var ui = AppRun.UI;
            // Level 2 is behind the newest unlocked level, 3, so a second into the round no
            // tutorial is on.
            ui.MapWindow.MapLevelNodesPath.GetLevelOfNumber(2).OnClick();
            ui.LevelTargetNormalPopup.OnButtonPlayClick();
            AppRun.Until(() => ui.CurrentWindow == ui.InGameWindow && AppRun.Context.GameController.GameProxy != null);
            AppRun.Seconds(1);

            Assert.False(AppRun.Context.TempModel.IsTutorialEnabled);
            Assert.Equal(m3core.v3.type.TypeTutorial.NO_TYPE, AppRun.Context.TempModel.TypeTutorial);
        }
    }
}
