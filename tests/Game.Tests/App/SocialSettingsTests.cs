/*
 * Walks through settings, rating, quitting, cheats, Facebook and Google Play sign-in, achievement
 * counts, loading tips and the level 2 tutorial. Each test calls view button handlers or simulated
 * key input, then asserts on the player model, the SQLite game service, the sound manager, and
 * static records such as Application.OpenedUrls, Engine.QuitRequested and PlayGamesPlatform's
 * shown screens and reported progress. Several tests restart the app on the persistent data path
 * to prove a value was stored. Dispose clears the cheats flag as well as the app, Facebook and
 * backend state, because all tests share that static state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests.App
{
    // Settings, rate us, quit, cheats, social and the loading screen's jobs, from the start through the views' button methods.
    public class SocialSettingsTests : System.IDisposable
    {
        public void Dispose()
        {
            // The cheats test sets this static flag. Clearing it keeps later starts from building
            // the map with a cheats button.
            Host.Scenes.AppScenes.IsCheatsEnabled = false;
            AppRun.Drain();
            Facebook.Unity.FB.LogOut();
            Backend.BackendServer.Stop();
        }

        [Fact]
        public void Settings_MusicAndSoundToggle_CreditsOpenAndClose()
        {
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            var sound = AppRun.Context.SoundManager;
            var panel = ui.MapPanelSettings;
            // An empty clip registered under "music" gives PlayMusic something to play.
            sound.AddSound("music", new AudioClip());
            sound.PlayMusic("music");
            AppRun.Seconds(0.5f);

            // Muted half way through the music's fade-in, it stays muted.
            panel.OnButtonSettingsClick();
            panel.OnButtonMusicClick();
            // The extra 1.5 seconds lets the fade-in run out, and the mute must still hold
            // afterwards.
            AppRun.Seconds(1.5f);
            Assert.True(sound.GetMusicMute());
            // Music and sound effects mute independently.
            Assert.False(sound.GetSfxMute());
            panel.OnButtonSoundClick();
            Assert.True(sound.GetSfxMute());
            // Clicking each button a second time unmutes it again.
            panel.OnButtonMusicClick();
            panel.OnButtonSoundClick();
            Assert.False(sound.GetMusicMute() || sound.GetSfxMute());

            panel.OnButtonCreditsClick();
            Assert.True(AppRun.Shows(ui.CreditsPopup));
            ui.CreditsPopup.OnButtonCloseClick();
            // Close hides the credits over time, hence the wait.
            AppRun.Until(() => !AppRun.Shows(ui.CreditsPopup), 120);

            // The round's own panel.
            ui.MapWindow.MapLevelNodesPath.GetLevelOfNumber(1).OnClick();
            ui.LevelTargetNormalPopup.OnButtonPlayClick();
            // The round's panel drives the same sound manager as the map's, so both mutes apply
            // from inside the round.
            AppRun.Until(() => ui.CurrentWindow == ui.InGameWindow && AppRun.Shows(ui.InGameWindow));
            ui.InGamePanelSettings.OnButtonSettingsClick();
            ui.InGamePanelSettings.OnButtonMusicClick();
            ui.InGamePanelSettings.OnButtonSoundClick();
            Assert.True(sound.GetMusicMute() && sound.GetSfxMute());
        }

        [Fact]
        public void RateUs_CloseSetsTheTimer_RateOpensTheStorePageAndIsSaved()
        {
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;

            // The Dream World button opens the rate popup.
            ui.MapWindow.OnButtonDreamWorldClick();
            Assert.True(AppRun.Shows(ui.RateUsPopup));
            ui.RateUsPopup.OnButtonCloseClick();
            // Closing without rating pushes the next rating prompt to a future time.
            Assert.True(AppRun.Player.TimeToNextRating > AppRun.Player.GetCurrentTime());
            AppRun.Until(() => !AppRun.Shows(ui.RateUsPopup), 120);

            ui.MapWindow.OnButtonDreamWorldClick();
            ui.RateUsPopup.OnButtonRateClick();
            // Rating opens exactly one URL and sets the rated flag both in memory and in the
            // stored player.
            Assert.Single(Application.OpenedUrls);
            Assert.True(AppRun.Player.IsRated);
            Assert.True(AppRun.Context.SQLGameService.GetPlayer().isRated);
        }

        [Fact]
        public void Escape_OnTheMenuOffersToQuit_PlayStays_QuitEndsTheGame()
        {
            AppRun.Start();
            var ui = AppRun.UI;

            Input.PressKey(KeyCode.Escape);
            AppRun.Until(() => AppRun.Shows(ui.PopupQuitGame), 10);
            // The key is released before the next press, so that press starts anew.
            Input.ReleaseKey(KeyCode.Escape);
            ui.PopupQuitGame.OnButtonPlayClick();
            AppRun.Until(() => !AppRun.Shows(ui.PopupQuitGame), 120);
            // Play only closes the popup; no quit is requested.
            Assert.False(Engine.QuitRequested);

            Input.PressKey(KeyCode.Escape);
            AppRun.Until(() => AppRun.Shows(ui.PopupQuitGame), 10);
            Input.ReleaseKey(KeyCode.Escape);
            ui.PopupQuitGame.OnButtonQuitClick();
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void Cheats_ShownOnlyWhenEnabled_EditCoinsLevelsLivesKeysAndPowerUps_BackToTheMap()
        {
            AppRun.Start();
            AppRun.ToMap();
            // Without the flag, no active object named _buttonCheats exists in the map window.
            Assert.False(AppRun.UI.MapWindow.transform.GetComponentsInChildren<Transform>(true).Any(t => t.name == "_buttonCheats" && t.gameObject.activeSelf));

            Host.Scenes.AppScenes.IsCheatsEnabled = true;
            // The app starts again after the flag is set, so the map is built with it on.
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            var player = AppRun.Player;
            Assert.Contains(ui.MapWindow.transform.GetComponentsInChildren<Transform>(true), t => t.name == "_buttonCheats" && t.gameObject.activeSelf);

            ui.MapWindow.OnButtonCheatsClick();
            AppRun.Until(() => ui.CurrentWindow == ui.CheatsWindow);
            var cheats = ui.CheatsWindow;
            cheats.OnButtonGet100CoinsClick();
            Assert.Equal(100, player.AmountCoins);
            cheats.OnButtonRemoveLifeClick();
            // Removing and then adding a life moves between 4 and 5, which confirms the fresh
            // start had 5.
            Assert.Equal(4, player.AmountLives);
            cheats.OnButtonAddLifeClick();
            Assert.Equal(5, player.AmountLives);
            // A key counts only while a chapter lock waits.
            player.TimeToOpenNewLocation = player.GetCurrentTime() + 1000;
            cheats.OnButtonAddKeyClick();
            Assert.Equal(1, player.AmountPhizzwizards);
            // Each power-up gets 10; the Net and Snozzcumber counts are checked.
            cheats.OnButtonAdd10PowerUpsClick();
            Assert.Equal(10, player.AmountPowerupNet);
            Assert.Equal(10, player.AmountPowerupSnozzcumber);
            cheats.OnButtonResetPowerUpsClick();
            Assert.Equal(0, player.AmountPowerupCase);
            cheats.OnButtonResetLivesClick();
            Assert.Equal(0, player.AmountLives);
            cheats.OnButtonResetCoinsClick();
            Assert.Equal(0, player.AmountCoins);

            // Unlocking the next level returns to the map and moves the last unlocked level from 1
            // to 2.
            cheats.OnButtonUnlockNextLevelClick();
            AppRun.Until(() => ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
            Assert.Equal(2, player.LastUnlockLevel);

            ui.MapWindow.OnButtonCheatsClick();
            AppRun.Until(() => ui.CurrentWindow == ui.CheatsWindow);
            ui.CheatsWindow.OnButtonCompleteLocationLevelsClick();
            AppRun.Until(() => ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
            // The expected value is the last level of the journey that contains level 1.
            Assert.Equal(AppRun.Context.JourneyModel.GetJourneyByNumLevel(1).Levels.Last(), player.LastUnlockLevel);

            ui.MapWindow.OnButtonCheatsClick();
            AppRun.Until(() => ui.CurrentWindow == ui.CheatsWindow);
            ui.CheatsWindow.OnButtonResetAllLevelsClick();
            AppRun.Until(() => ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
            // Resetting all levels brings the player back to level 1.
            Assert.Equal(1, player.LastUnlockLevel);

            ui.MapWindow.OnButtonCheatsClick();
            AppRun.Until(() => ui.CurrentWindow == ui.CheatsWindow);
            ui.CheatsWindow.OnButtonBackClick();
            AppRun.Until(() => ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
        }
    
        [Fact]
        public void FacebookLogin_TakesTheFurtherProgress_ShowsFriendsOnTheMapAndInTheLevelLeaderboard()
        {
            Backend.BackendServer.Start();
            Backend.BackendServer.AddFacebookUser("200", "Ann Friend");
            // Per the assertions below, the second argument is the friend's last unlocked level
            // and Scores[1] is her level 1 score.
            Backend.BackendServer.AddPlayer("200", 2).Scores[1] = 700;
            // The same user played further on another device.
            Backend.BackendServer.AddPlayer("100000000000001", 3);
            AppRun.Start();
            var ui = AppRun.UI;
            var temp = AppRun.Context.TempModel;

            ui.MenuWindow.OnButtonLoginClick();
            AppRun.Until(() => AppRun.Shows(ui.InformationPopup) && temp.PopupFacebookStateContext == Modules.UI.Popups.Information.PopupInformationContext.Connected);
            Assert.True(AppRun.Player.IsLoggedFb);
            // The backend's level 3 replaces local progress both in the model and in the SQLite
            // player row.
            Assert.Equal(3, AppRun.Player.LastUnlockLevel);
            Assert.Equal(3, AppRun.Context.SQLGameService.GetPlayer().lastUnlockLevel);

            AppRun.Until(() => !AppRun.Shows(ui.InformationPopup));
            AppRun.ToMap();
            Assert.Contains(AppRun.Context.GameLocationModel.GetFriendsOnTheMapForLevel(2), f => f.Name == "Ann Friend");
            // Level 2's node shows her in a slot of its own friends panel.
            var slots = ui.MapWindow.MapLevelNodesPath.GetLevelOfNumber(2).GetComponentsInChildren<Modules.UI.Controls.Map.Nodes.MapLevelNodeFriend>(true);
            // Level 2's node has five friend slots, and only the one holding her is active.
            Assert.Equal(5, slots.Length);
            Assert.Single(slots, slot => slot.gameObject.activeSelf);
            AppRun.Player.LastUnlockLevel = 3;
            ui.MapWindow.MapLevelNodesPath.GetLevelOfNumber(1).OnClick();
            Assert.True(AppRun.Shows(ui.LevelTargetNormalPopup));
            // Her 700 score for level 1 appears in the friend scores for that level.
            Assert.Contains(AppRun.Context.DataService.GetFriendsScoreForLevel(1), f => f.Name == "Ann Friend" && f.Score == 700);
        }
    
        [Fact]
        public void PlayGames_SignsInOnTheFirstLaunch_ShowsLeaderboardsAndAchievements_SignsOut()
        {
            GooglePlayGames.PlayGamesPlatform.Instance?.SignOut();
            GooglePlayGames.PlayGamesPlatform.ShownScreens.Clear();
            // With no sign-out session, no shown screens and no launch key, this start counts as a
            // first launch.
            PlayerPrefs.DeleteKey("game_launched_before");
            AppRun.Start();
            var social = AppRun.Context.SocialGameService;
            var ui = AppRun.UI;
            // The first launch signs in without any button press.
            Assert.True(social.IsLogin);

            ui.MenuWindow.OnButtonPlayServiceClick();
            Assert.True(AppRun.Shows(ui.PlayServicePopup));
            ui.PlayServicePopup.OnButtonLeaderboardClick();
            ui.PlayServicePopup.OnButtonAchievementsClick();
            // The screens are recorded in the order the buttons were pressed.
            Assert.Equal(new[] { "leaderboards", "achievements" }, GooglePlayGames.PlayGamesPlatform.ShownScreens);
            // While signed in, this button signs out.
            ui.PlayServicePopup.OnButtonSignInClick();
            Assert.False(social.IsLogin);

            // Later launches don't sign in again.
            AppRun.Start();
            Assert.False(AppRun.Context.SocialGameService.IsLogin);
        }

        [Fact]
        public void Achievements_PowerUpsAndTheLevelScoreAreCountedInSQLite_AndReported()
        {
            GooglePlayGames.PlayGamesPlatform.ReportedProgress.Clear();
            // Deleting the launch key makes the start a first launch, as in the Play Games test.
            PlayerPrefs.DeleteKey("game_launched_before");
            var round = AppRun.ToRound();
            // The data path is kept for the restart at the end.
            string data = Application.persistentDataPath;
            var ui = AppRun.UI;
            AppRun.Player.AmountPowerupNet = 2;
            // Two net uses, each followed by a wait for that turn number to begin on the player's
            // turn.
            for (int turn = 2; turn <= 3; turn++)
            {
                ui.InGameWindow.OnButtonPowerupNetClick();
                round.Tap(new m3core.v3.cmp.PVector2(3, 3));
                AppRun.Until(() => round.Turn == turn && round.IsPlayerTurn, 3000);
            }
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, double>("ACHIEVEMENT_ID_2", 20), GooglePlayGames.PlayGamesPlatform.ReportedProgress);

            // One move left and a score target of 1 make the next move finish the level.
            AppRun.Target.limitation.currentValue = 1;
            AppRun.Target.findSetting(m3core.v3.type.TypeTrSetting.SCORE).needToCollected = 1;
            AppRun.PlayAMove(round);
            AppRun.Until(() => AppRun.Shows(ui.LevelCelebrationPopup), 3000);
            // The user score at the celebration is the value the stored achievement progress must
            // hold.
            int score = AppRun.Target.findSetting(m3core.v3.type.TypeTrSetting.USER_SCORE).collected;

            // Restarting on the same data shows both counts were written to SQLite: 2 net actions
            // and the level's score.
            AppRun.Start(data);
            var progress = AppRun.Context.SQLGameService.GetProgressByAchievement();
            Assert.Equal(2, progress.numberOfActionTheNet);
            Assert.Equal(score, progress.numberScoreInALevel);
        }
    
        [Fact]
        public void LoadingScreen_ShowsATip_TheNextLoadAnother()
        {
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            var tips = AppRun.Context.TipsModel;

            ui.MapWindow.MapLevelNodesPath.GetLevelOfNumber(1).OnClick();
            ui.LevelTargetNormalPopup.OnButtonPlayClick();
            AppRun.Until(() => ui.CurrentWindow == ui.LoadingInGameWindow);
            // LastTip is read while the loading window is current, and it must be one of the
            // model's tips.
            var first = tips.LastTip;
            Assert.Contains(first, tips.Tips);

            AppRun.Until(() => ui.CurrentWindow == ui.InGameWindow && AppRun.Shows(ui.InGameWindow));
            // Leaving the round returns to the map, so the level can be loaded a second time.
            ui.InGameWindow.OnButtonExitGameClick();
            AppRun.Until(() => ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
            ui.MapWindow.MapLevelNodesPath.GetLevelOfNumber(1).OnClick();
            ui.LevelTargetNormalPopup.OnButtonPlayClick();
            AppRun.Until(() => ui.CurrentWindow == ui.LoadingInGameWindow);
            // A different tip object is expected on the second load.
            Assert.NotSame(first, tips.LastTip);
        }

        [Fact]
        public void Tutorial_OfLevel2_HintThenAFreeNetThenUseIt()
        {
            var round = AppRun.ToRound(2);
            var ui = AppRun.UI;
            var temp = AppRun.Context.TempModel;
            var player = AppRun.Player;
            // Level 2 opens with the HINT tutorial.
            AppRun.Until(() => temp.TypeTutorial == m3core.v3.type.TypeTutorial.HINT);
            Assert.True(temp.IsTutorialEnabled);

            // Skipping the hint moves the tutorial on to buying a power-up.
            ui.InGameWindow.OnButtonTutorialSkipClick();
            Assert.Equal(m3core.v3.type.TypeTutorial.POWER_UP_BUY, temp.TypeTutorial);
            ui.InGameWindow.OnButtonPowerupNetClick();
            Assert.True(AppRun.Shows(ui.BoosterPurchasePopup));
            ui.BoosterPurchasePopup.OnButtonBuyClick();
            // Coins stay at 0 while nets are gained, so the tutorial's purchase costs nothing.
            Assert.Equal(0, player.AmountCoins);
            int bought = player.AmountPowerupNet;
            Assert.True(bought > 0);
            Assert.Equal(m3core.v3.type.TypeTutorial.POWER_UP_ENABLE, temp.TypeTutorial);

            AppRun.Until(() => AppRun.Shows(ui.ResultPurchasePopup), 120);
            ui.ResultPurchasePopup.OnButtonContinueClick();
            // The net is armed only once no popups remain open.
            AppRun.Until(() => ui.CurrentWindowPopups.Count == 0, 120);
            ui.InGameWindow.OnButtonPowerupNetClick();
            // Arming the net ends the tutorial.
            Assert.False(temp.IsTutorialEnabled);
            round.Tap(new m3core.v3.cmp.PVector2(3, 3));
            AppRun.Until(() => round.Turn == 2 && round.IsPlayerTurn, 3000);
            // One turn later, one net has been used.
            Assert.Equal(bought - 1, player.AmountPowerupNet);
        }
    }
}
