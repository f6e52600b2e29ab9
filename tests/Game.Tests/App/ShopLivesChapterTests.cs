/*
 * Drives the app end to end through the views' button handlers, then checks the player model, the
 * backend's gift records and Facebook's sent requests. Most tests begin with OnlineOnTheMap or
 * AppRun.ToRound. Purchases, logins and transitions finish over later updates, so AppRun.Until
 * polls between steps and assertions follow once it returns. Dispose resets the static app,
 * backend and Facebook state that every test shares. LogInFacebook presses a map window button, so
 * it can only follow OnlineOnTheMap.
 */
using System.Linq;
using Modules.App.Domain;
using Modules.App.Models.Types.Enums;
using Modules.UI.Controls.Common.Popups;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests.App
{
    // The shop, boosters, lives, messages and chapters from the app's start, through the views' button methods.
    public class ShopLivesChapterTests : System.IDisposable
    {
        // The local Facebook user of the stand-in and a friend who plays the game.
        const string Me = "100000000000001";
        const string Friend = "200";

        /// <summary>
        /// xUnit builds a new instance for each test and calls this after it, so the teardown runs
        /// once per test, whatever that test started.
        /// </summary>
        public void Dispose()
        {
            AppRun.Drain();
            Backend.BackendServer.Stop();
            Facebook.Unity.FB.LogOut();
        }

        // Online (the backend stand-in serves), on the map; logged out of Facebook, as on a new device.
        static void OnlineOnTheMap()
        {
            Facebook.Unity.FB.LogOut();
            // The backend is started before AppRun.Start, so the app starts online.
            Backend.BackendServer.Start();
            AppRun.Start();
            AppRun.ToMap();
        }

        // The map's Facebook button: logged in, friends loaded, inbox checked.
        static void LogInFacebook()
        {
            AppRun.UI.MapWindow.OnButtonFacebookClicked();
            // Both conditions are needed: the state can already read Connected while the
            // information popup is still shown. 900 is the limit handed to Until.
            AppRun.Until(() => AppRun.Context.TempModel.PopupFacebookStateContext == Modules.UI.Popups.Information.PopupInformationContext.Connected
                && !AppRun.Shows(AppRun.UI.InformationPopup), 900);
        }

        /// <summary>
        /// Inactive children are searched too. First throws when no Text has that object name,
        /// which fails the calling test.
        /// </summary>
        static string TextOf(UnityEngine.Component view, string name) => view.GetComponentsInChildren<Text>(true).First(t => t.name == name).text;

        /// <summary>
        /// Tests compare this sprite by reference with the SpriteProvider's success or failure
        /// sprite.
        /// </summary>
        static UnityEngine.Sprite ResultState => AppRun.UI.ResultPurchasePopup.GetComponentsInChildren<Image>(true).First(i => i.name == "_imageDescriptionState").sprite;

        [Fact]
        public void Shop_BuyingACoinPack_TheStoreAnswersUnpaid_TheResultSaysSo_CoinsStay()
        {
            OnlineOnTheMap();
            var ui = AppRun.UI;
            // A balance of 7 rather than 0 lets the final assertion tell an untouched balance
            // apart from a spent one.
            AppRun.Player.AmountCoins = 7;

            ui.MapWindow.OnButtonResourceCoinsClick();
            Assert.True(AppRun.Shows(ui.ShopPopup));
            ui.ShopPopup.PanelItemPack1.OnButtonBuyClick();
            // The result popup opens only after the store answers, so the test waits instead of
            // asserting at once.
            AppRun.Until(() => AppRun.Shows(ui.ResultPurchasePopup));

            // The shop closes once the result popup takes over.
            Assert.False(AppRun.Shows(ui.ShopPopup));
            Assert.False(AppRun.Context.PurchaseModel.IsPurchaseSuccessful);
            Assert.Same(AppRun.Context.SpriteProvider.PurchaseUnsuccessful, ResultState);
            Assert.Equal(7, AppRun.Player.AmountCoins);
            ui.ResultPurchasePopup.OnButtonContinueClick();
            Assert.False(AppRun.Shows(ui.ResultPurchasePopup));
        }

        [Fact]
        public void Booster_BoughtWithCoins_IsUsedInTheRound()
        {
            var round = AppRun.ToRound();
            var ui = AppRun.UI;
            AppRun.GoalOutOfReach();
            var net = AppRun.Context.PurchaseModel.PurchaseBoosterNet;
            // With coins exactly equal to the price, a successful buy leaves 0, as asserted below.
            AppRun.Player.AmountCoins = net.Price;
            // The remaining moves are recorded to show later that using the net costs no move.
            int moves = AppRun.Target.limitation.currentValue;

            ui.InGameWindow.OnButtonPowerupNetClick();
            Assert.True(AppRun.Shows(ui.BoosterPurchasePopup));
            ui.BoosterPurchasePopup.OnButtonBuyClick();
            Assert.Equal(0, AppRun.Player.AmountCoins);
            Assert.Equal(net.Amount, AppRun.Player.AmountPowerupNet);
            Assert.True(AppRun.Shows(ui.ResultPurchasePopup));
            ui.ResultPurchasePopup.OnButtonContinueClick();

            // Now that the player owns nets, the same button arms one instead of opening the
            // purchase popup.
            ui.InGameWindow.OnButtonPowerupNetClick();
            round.Tap(new m3core.v3.cmp.PVector2(3, 3));
            // Waiting for both the count to drop by one and the turn to return to the player means
            // the net was applied and the board settled.
            AppRun.Until(() => AppRun.Player.AmountPowerupNet == net.Amount - 1 && round.IsPlayerTurn);
            Assert.Equal(moves, AppRun.Target.limitation.currentValue);
            Assert.Equal(m3core.v3.type.TypePower.NO_POWER, round.Context.ModelScope.PowerUpModel.ActivePowerUp);
        }

        [Fact]
        public void Lives_TheTimerRefillsThem_AndCoinsRefillThemAll()
        {
            // No backend is started in this test.
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            var player = AppRun.Player;
            AppRun.Context.DataService.RemoveLife();
            AppRun.Context.DataService.RemoveLife();
            // Two removals leaving 3 shows the start count is 5.
            Assert.Equal(3, player.AmountLives);

            // Twenty minutes pass: the map's resources panel gives one life back.
            player.TimeToFullRefillLives -= Player.LifeRefillTime;
            // Moving the full-refill time back by one refill period lets the timer return exactly
            // one life, taking 3 to 4.
            AppRun.Until(() => player.AmountLives == 4, 5);
            ui.MapWindow.OnButtonResourceLivesClick();
            Assert.True(AppRun.Shows(ui.GetMoreLivesPopup));
            // The deadline is 5 × 60 × 1000 + 30 × 1000 = 330000 ms ahead. The regex accepts 05:20
            // to 05:39, which allows for time passing before the text is read.
            player.TimeToFullRefillLives = player.GetCurrentTime() + 5 * 60 * 1000 + 30 * 1000;
            AppRun.Until(() => System.Text.RegularExpressions.Regex.IsMatch(TextOf(ui.GetMoreLivesPopup, "_textTimer"), "^05:[23][0-9]$"), 5);

            // Coins equal to the refill price should leave 0 coins, a full 5 lives and a cleared
            // refill time.
            player.AmountCoins = AppRun.Context.PurchaseModel.PurchaseLivesRefill.Price;
            ui.GetMoreLivesPopup.OnButtonRefillLivesClick();
            Assert.Equal(5, player.AmountLives);
            Assert.Equal(0, player.AmountCoins);
            Assert.Equal(0, player.TimeToFullRefillLives);
            Assert.False(AppRun.Shows(ui.GetMoreLivesPopup));
            // Restarting on the same persistent data path shows the refilled lives were saved, not
            // only held in memory.
            AppRun.Start(UnityEngine.Application.persistentDataPath);
            Assert.Equal(5, AppRun.Player.AmountLives);
        }

        [Fact]
        public void Lives_AskFriends_SendsTheRequestThroughTheBackendAndFacebook()
        {
            // The friend exists on Facebook and on the backend before the app starts, so friend
            // loading during login can find them.
            Backend.BackendServer.AddFacebookUser(Friend, "Friend One");
            Backend.BackendServer.AddPlayer(Friend, 3);
            OnlineOnTheMap();
            LogInFacebook();
            var ui = AppRun.UI;
            // The count before the test's own request lets Skip isolate the request sent here.
            int requests = Facebook.Unity.FB.SentRequests.Count;

            ui.MapWindow.OnButtonResourceLivesClick();
            ui.GetMoreLivesPopup.OnButtonAskFriendsClick();
            Assert.True(AppRun.Shows(ui.AskFriendsPopup));
            // Friends only, not the player; "select all" asks them.
            Assert.Equal(new[] { Friend }, ui.AskFriendsPopup.GetComponentsInChildren<PanelFriendItem>(true).Where(i => i.transform.parent != ui.AskFriendsPopup.transform).Select(i => i.GetPlayerID));
            ui.AskFriendsPopup.OnToggleAllSelectClick(true);
            ui.AskFriendsPopup.OnButtonSendClick();
            // The gift from Me to Friend shows the backend recorded the request. The Facebook
            // request is checked afterwards.
            AppRun.Until(() => Backend.BackendServer.FindGifts("life-gift", Me, Friend).Count == 1, 300);

            Assert.Equal(new[] { Friend }, Facebook.Unity.FB.SentRequests.Skip(requests).Single().To);
        }

        [Fact]
        public void Messages_TheInboxAcceptsALifeAndSendsALifeAndAKey()
        {
            Backend.BackendServer.AddFacebookUser(Friend, "Friend One");
            Backend.BackendServer.AddPlayer(Friend, 3);
            // The friend asks for a life and a key, and answered the life the player asked for.
            Backend.BackendServer.AddGift("life-gift", Friend, Me);
            Backend.BackendServer.AddGift("key-gift", Friend, Me);
            Backend.BackendServer.AddGift("life-gift", Me, Friend, true);
            OnlineOnTheMap();
            LogInFacebook();
            var ui = AppRun.UI;
            // Starting from 2 lives, accepting the friend's life should give the 3 asserted below.
            AppRun.Player.AmountLives = 2;

            ui.MapWindow.OnButtonMailClick();
            Assert.True(AppRun.Shows(ui.MessagesPopup));
            // Each of the three gifts appears as one message.
            Assert.Equal(3, AppRun.Context.MessageModel.Messages.Count);
            ui.MessagesPopup.OnButtonAcceptSendClick();
            // The inbox is done once every message has been handled and the list is empty.
            AppRun.Until(() => AppRun.Context.MessageModel.Messages.Count == 0, 300);

            Assert.Equal(3, AppRun.Player.AmountLives);
            // Me's answered request is gone, and both of Friend's requests are now flagged true.
            Assert.Empty(Backend.BackendServer.FindGifts("life-gift", Me, Friend));
            Assert.Equal(new[] { true }, Backend.BackendServer.FindGifts("life-gift", Friend, Me));
            Assert.Equal(new[] { true }, Backend.BackendServer.FindGifts("key-gift", Friend, Me));
        }

        [Fact]
        public void Chapter_FinishedItsLastLevel_UnlockedWithCoins_TheUnlockedPopupMovesOnToTheNextChapter()
        {
            var round = AppRun.ToRound(3);
            var ui = AppRun.UI;
            // One move left and a score target of 1 make the next move win level 3.
            AppRun.Target.limitation.currentValue = 1;
            AppRun.Target.findSetting(m3core.v3.type.TypeTrSetting.SCORE).needToCollected = 1;
            AppRun.PlayAMove(round);
            AppRun.Until(() => AppRun.Shows(ui.LevelTargetNormalPopup), 4000);
            // Level 3 stays the last unlocked level and a chapter lock timer has started, so level
            // 3 ends a chapter.
            Assert.Equal(3, AppRun.Player.LastUnlockLevel);
            Assert.NotEqual(0, AppRun.Player.TimeToOpenNewLocation);
            // Nothing was unlocked, so the map stays on the level.
            Assert.Equal(Modules.States.Map.MapStateContext.LevelComplete, AppRun.Context.TempModel.MapStateContext);

            ui.LevelTargetNormalPopup.OnButtonNextClick();
            AppRun.Until(() => AppRun.Shows(ui.UnlockLocationPopup));
            // The journey is still Orphanage before the unlock.
            Assert.Equal(JourneyType.Orphanage, AppRun.Context.JourneyModel.CurrentJourney.Type);
            // Coins equal to the unlock price go to 0 when the unlock succeeds.
            AppRun.Player.AmountCoins = AppRun.Context.PurchaseModel.PurchaselLocationUnlock.Price;
            ui.UnlockLocationPopup.OnButtonUnlockNowClick();
            Assert.Equal(0, AppRun.Player.AmountCoins);
            Assert.True(AppRun.Shows(ui.LocationUnlockedPopup));

            // The chapter's timer, running on the map, sees the lock open.
            AppRun.Until(() => AppRun.Player.LastUnlockLevel == 4, 120);
            ui.LocationUnlockedPopup.OnButtonContinueClick();
            // Continue should switch the journey to London and return to the map, with level 4's
            // node selected.
            AppRun.Until(() => AppRun.Context.JourneyModel.CurrentJourney.Type == JourneyType.London && ui.CurrentWindow == ui.MapWindow && AppRun.Shows(ui.MapWindow));
            Assert.True(AppRun.Context.GameLocationModel.Levels.Single(l => l.LevelNumber == 4).IsLevelSelected);
        }

        [Fact]
        public void FreeStartCoins_AreGivenOnceAtLevelSix()
        {
            AppRun.Start();
            // Level 6 is set before reaching the map, so the gift shows on arrival.
            AppRun.Player.LastUnlockLevel = 6;
            int amount = AppRun.Context.PurchaseModel.StartCoins.Amount;

            AppRun.ToMap();
            AppRun.Until(() => AppRun.Shows(AppRun.UI.ResultPurchasePopup));
            Assert.Equal(amount, AppRun.Player.AmountCoins);
            Assert.Same(AppRun.Context.SpriteProvider.PurchaseSuccessful, ResultState);
            AppRun.UI.ResultPurchasePopup.OnButtonContinueClick();

            // After a restart on the saved data, neither the popup nor extra coins appear within
            // half a second, so the gift counts as given.
            AppRun.Start(UnityEngine.Application.persistentDataPath);
            AppRun.ToMap();
            AppRun.Seconds(0.5f);
            Assert.False(AppRun.Shows(AppRun.UI.ResultPurchasePopup));
            Assert.Equal(amount, AppRun.Player.AmountCoins);
        }
    }
}
