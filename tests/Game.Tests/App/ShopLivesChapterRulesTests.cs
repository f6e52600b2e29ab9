/*
 * Checks the rules behind the shop, lives, messages and chapter locks, mostly on the game booted
 * through AppRun and once on a bare Player. Online tests start Backend.BackendServer, seed it with
 * Facebook users, players and gifts, and log in through the map's Facebook button. Store answers
 * are primed through Prime31.IAP, and pushes are read from RGPushNotification's list of scheduled
 * ones. Dispose drains the game's threads, stops the server and logs Facebook out, so whatever
 * runs next begins offline and logged out unless it calls Online.
 */
using System.Collections.Generic;
using System.Linq;
using Modules.App.Domain;
using Modules.App.Models.Types.Enums;
using Modules.App.Services.State.Types;
using Modules.UI.Controls.Common.Popups;
using Modules.UI.Popups.Information;
using RGPlugins.PushNotification;
using Xunit;

namespace Game.Tests.App
{
    // The rules the shop, lives, messages and chapters rest on: the purchase flow, the timers, message accept/send.
    public class ShopLivesChapterRulesTests : System.IDisposable
    {
        /// <summary>
        /// The player's own Facebook id. Gifts and the server's player record for this player are
        /// seeded and looked up under it.
        /// </summary>
        const string Me = "100000000000001";

        public void Dispose()
        {
            AppRun.Drain();
            Backend.BackendServer.Stop();
            Facebook.Unity.FB.LogOut();
        }

        static void Online()
        {
            Facebook.Unity.FB.LogOut();
            Backend.BackendServer.Start();
        }

        static void LogInFacebook()
        {
            AppRun.UI.MapWindow.OnButtonFacebookClicked();
            // Connected is the popup context the app stores on TempModel. The wait also needs the
            // information popup to be closed, so none is left open over the map.
            AppRun.Until(() => AppRun.Context.TempModel.PopupFacebookStateContext == PopupInformationContext.Connected
                && !AppRun.Shows(AppRun.UI.InformationPopup), 900);
        }

        // The last level of the first chapter done: its lock runs for the given time (ms) and the unlock popup shows on the map.
        static void AtTheFirstChaptersLock(long timeLeft)
        {
            AppRun.Start();
            var player = AppRun.Player;
            player.LastUnlockLevel = 3;
            AppRun.Context.DataService.SetLevelComplete(3, AppRun.Context.DataService.GetTarget(3));
            // Times are milliseconds on the player's clock: with 3 * 60 * 60 * 1000, the lock ends
            // 10,800,000 ms, or three hours, from now.
            player.TimeToOpenNewLocation = player.GetCurrentTime() + timeLeft;
            AppRun.ToMap();
            AppRun.Until(() => AppRun.Shows(AppRun.UI.UnlockLocationPopup));
        }

        // A coin pack the store answers paid, whose receipt passes, is credited once.
        [Fact]
        public void Purchase_PaidAndVerified_CreditsThePackOnce()
        {
            Online();
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            var results = new List<bool>();
            // Each completed purchase adds its success flag, so the list also shows how many times
            // the event fired.
            AppRun.Context.IAPPurchaseService.PurchaseCompleted += results.Add;
            var pack = AppRun.Context.PurchaseModel.PurchaseCoinsPack_2;
            AppRun.Player.AmountCoins = 10;

            // The store's answer is primed before the button is pressed: the next purchase comes
            // back paid.
            Prime31.IAP.TestApproveNextPurchase();
            ui.MapWindow.OnButtonResourceCoinsClick();
            ui.ShopPopup.PanelItemPack2.OnButtonBuyClick();
            AppRun.Until(() => results.Count == 1);
            // A further 0.2 s of frames lets whatever follows the event run before the checks.
            AppRun.Seconds(0.2f);

            Assert.Equal(new[] { true }, results);
            // The pack's amount is added exactly once: with ten coins, a pack of 50 gives 60.
            Assert.Equal(10 + pack.Amount, AppRun.Player.AmountCoins);
            Assert.True(AppRun.Shows(ui.ResultPurchasePopup));
            Assert.Equal("+" + pack.Amount, ui.ResultPurchasePopup.GetComponentsInChildren<UnityEngine.UI.Text>(true).First(t => t.name == "_textAmount").text);
            // A second boot on the same folder shows the credit was saved.
            AppRun.Start(UnityEngine.Application.persistentDataPath);
            Assert.Equal(10 + pack.Amount, AppRun.Player.AmountCoins);
        }

        // Too few coins for a booster: online the shop opens and, closed, returns to the booster; offline a notice shows.
        [Fact]
        public void Booster_TooFewCoins_OpensTheShopOnline_ANoticeOffline()
        {
            Online();
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            // The booster popup offers whichever purchase is current, here the booster case.
            AppRun.Context.PurchaseModel.CurrentPurchase = AppRun.Context.PurchaseModel.PurchaseBoosterCase;
            ui.Show(ui.BoosterPurchasePopup);

            // Online, a player without the coins is moved from the booster popup to the shop;
            // closing the shop brings the booster popup back.
            ui.BoosterPurchasePopup.OnButtonBuyClick();
            Assert.True(AppRun.Shows(ui.ShopPopup));
            Assert.False(AppRun.Shows(ui.BoosterPurchasePopup));
            ui.ShopPopup.OnButtonCloseClicked();
            Assert.True(AppRun.Shows(ui.BoosterPurchasePopup));

            // With the server stopped, the store counts as offline: no shop opens, a
            // NoInternetStore notice shows and no booster is given.
            Backend.BackendServer.Stop();
            ui.BoosterPurchasePopup.OnButtonBuyClick();
            Assert.False(AppRun.Shows(ui.ShopPopup));
            Assert.True(AppRun.Shows(ui.InformationPopup));
            Assert.Equal(PopupInformationContext.NoInternetStore, AppRun.Context.TempModel.PopupFacebookStateContext);
            Assert.Equal(0, AppRun.Player.AmountPowerupCase);
        }

        // In the tutorial a booster costs nothing and the balance becomes the pack's amount.
        [Fact]
        public void Booster_InTheTutorial_IsFree_AndSetsTheBalanceToThePack()
        {
            AppRun.Start();
            AppRun.ToMap();
            var ui = AppRun.UI;
            var purchase = AppRun.Context.PurchaseModel.PurchaseBoosterDreamTrumpet;
            // Starting from 7 shows that the balance is set, not added to: afterwards it equals
            // the pack's amount, not 7 plus it.
            AppRun.Player.AmountPowerupDreamTrumpet = 7;
            AppRun.Context.TempModel.IsTutorialEnabled = true;
            AppRun.Context.PurchaseModel.CurrentPurchase = purchase;
            ui.Show(ui.BoosterPurchasePopup);

            ui.BoosterPurchasePopup.OnButtonBuyClick();

            Assert.Equal(0, AppRun.Player.AmountCoins);
            Assert.Equal(purchase.Amount, AppRun.Player.AmountPowerupDreamTrumpet);
            Assert.True(AppRun.Context.PurchaseModel.IsPurchaseSuccessful);
        }

        [Fact]
        public void LivesTimer_EachLostLifeAddsAPeriod_PassedPeriodsGiveLivesBack_AddingCapsAtFive()
        {
            // A bare Player at full lives, on its own millisecond clock from GetCurrentTime.
            var player = new Player { AmountLives = Player.MaxLives };
            long start = player.GetCurrentTime();

            Assert.True(player.RemoveLife());
            Assert.True(player.RemoveLife());
            // Two losses from full put the full refill two periods after the start, with a second
            // of slack for the clock moving.
            Assert.InRange(player.TimeToFullRefillLives - start, 2 * Player.LifeRefillTime, 2 * Player.LifeRefillTime + 1000);
            // The returned DateTime carries the wait for the next life as its distance from
            // DateTime.MinValue, which is just under one period.
            Assert.InRange((player.UpdateTimerAndAmountLifes() - System.DateTime.MinValue).TotalMilliseconds, Player.LifeRefillTime - 1000, Player.LifeRefillTime);

            // Moving the full-refill time back by one period and a second lets one period pass:
            // one of the two lost lives returns, leaving 4.
            player.TimeToFullRefillLives -= Player.LifeRefillTime + 1000;
            player.UpdateTimerAndAmountLifes();
            Assert.Equal(4, player.AmountLives);
            player.TimeToFullRefillLives -= Player.LifeRefillTime;
            // After one more period back, both periods have passed: all five lives are restored,
            // the result is MinValue and the timer is cleared to 0.
            Assert.Equal(System.DateTime.MinValue, player.UpdateTimerAndAmountLifes());
            Assert.Equal(5, player.AmountLives);
            Assert.Equal(0, player.TimeToFullRefillLives);

            for (int i = 0; i < Player.MaxLives; i++) player.RemoveLife();
            Assert.False(player.RemoveLife());
            Assert.Equal(0, player.AmountLives);
            // At 0 lives (a sixth loss was refused), two lives back leave three missing, so the
            // full refill is three periods away. Adding 2 + 9 then caps at five and clears the
            // timer.
            player.AddLifes(2);
            Assert.Equal(2, player.AmountLives);
            Assert.InRange(player.TimeToFullRefillLives - player.GetCurrentTime(), 3 * Player.LifeRefillTime - 1000, 3 * Player.LifeRefillTime);
            player.AddLifes(9);
            Assert.Equal(5, player.AmountLives);
            Assert.Equal(0, player.TimeToFullRefillLives);
        }

        // Quitting a level costs a life; the pushes for the next life and for full lives wait the time left.
        [Fact]
        public void LostLife_PushesWaitTheTimeLeft()
        {
            var round = AppRun.ToRound();
            var ui = AppRun.UI;
            AppRun.GoalOutOfReach();
            // One life is taken first, so the quit leaves 3 of 5 lives and two timed pushes
            // follow.
            AppRun.Context.DataService.RemoveLife();
            AppRun.PlayAMove(round);
            AppRun.Until(() => round.IsPlayerTurn);
            int pushes = RGPushNotification.ScheduledNotifications.Count;

            ui.InGameWindow.OnButtonExitGameClick();
            ui.PopupQuitLevel.OnButtonQuitClick();

            Assert.Equal(3, AppRun.Player.AmountLives);
            // Of the pushes scheduled since the count, only the Message forms are read for their
            // delays in ms: the next life first, then full lives.
            var delays = RGPushNotification.ScheduledNotifications.Skip(pushes).Where(n => n.Kind == "Message").Select(n => n.Time).ToList();
            Assert.Equal(2, delays.Count);
            // The next life comes one period after the first loss, and full lives one period
            // later. The 5000 ms of slack covers the frames played since that loss.
            Assert.InRange(delays[0], Player.LifeRefillTime - 5000, Player.LifeRefillTime);
            Assert.InRange(delays[1], 2 * Player.LifeRefillTime - 5000, 2 * Player.LifeRefillTime);
            // Each push's URL, image and message forms share an id of their own.
            Assert.Equal(new[] { 3, 3 }, RGPushNotification.ScheduledNotifications.Skip(pushes).GroupBy(n => n.Id).Select(g => g.Count()));
        }

        // A friend's asks sent one by one: the sent one leaves the inbox; offline, nothing is sent and a notice shows.
        [Fact]
        public void Messages_SendingOneRemovesOnlyIt_OfflineNothingIsSent()
        {
            // Friend 200 is seeded as a Facebook user and a player, with a life gift and a key
            // gift between that friend and this player.
            Backend.BackendServer.AddFacebookUser("200", "Friend One");
            Backend.BackendServer.AddPlayer("200", 3);
            Backend.BackendServer.AddGift("life-gift", "200", Me);
            Backend.BackendServer.AddGift("key-gift", "200", Me);
            Online();
            AppRun.Start();
            AppRun.ToMap();
            LogInFacebook();
            var ui = AppRun.UI;
            ui.MapWindow.OnButtonMailClick();
            // Finds the single inbox item of one resource type among the messages popup's panels.
            PanelMessageItem Item(MessageResourceType type) => ui.MessagesPopup.RectMessagesContent.GetComponentsInChildren<PanelMessageItem>().Single(i => i.Message.ResourceType == type);

            Item(MessageResourceType.Life).OnSendRequest();
            // The inbox drops from the two seeded asks to one within 300 frames.
            AppRun.Until(() => AppRun.Context.MessageModel.Messages.Count == 1, 300);
            // FindGifts gives one flag per matching gift, and only the life gift's flag has turned
            // true.
            Assert.Equal(new[] { true }, Backend.BackendServer.FindGifts("life-gift", "200", Me));
            Assert.Equal(new[] { false }, Backend.BackendServer.FindGifts("key-gift", "200", Me));

            Backend.BackendServer.Stop();
            // The remaining ask is sent with the server stopped. It stays in the inbox and a
            // NoInternet notice shows.
            Item(MessageResourceType.Phizzwizard).OnSendRequest();
            AppRun.Seconds(0.5f);
            Assert.Single(AppRun.Context.MessageModel.Messages);
            Assert.True(AppRun.Shows(ui.InformationPopup));
            Assert.Equal(PopupInformationContext.NoInternet, AppRun.Context.TempModel.PopupFacebookStateContext);

            // Offline a request reports its failure once.
            var fails = new List<int>();
            // With the server stopped, SetCoins calls its fail handler with 0. The list would also
            // catch a repeated call.
            AppRun.Context.NetworkService.SetCoins(1, null, fails.Add);
            AppRun.Seconds(0.5f);
            Assert.Equal(new[] { 0 }, fails);
        }

        // While a chapter is locked the player asks friends for keys; the keys they sent come to the inbox, and accepting the third opens the next chapter.
        [Fact]
        public void Messages_AskedKeys_AcceptingTheThird_UnlocksTheChapter()
        {
            // Each friend is seeded as a user and a player, with a key gift flagged true between
            // this player and that friend.
            var friends = new[] { "201", "202", "203" };
            foreach (var id in friends)
            {
                Backend.BackendServer.AddFacebookUser(id, "Friend " + id);
                Backend.BackendServer.AddPlayer(id, 5);
                Backend.BackendServer.AddGift("key-gift", Me, id, true);
            }
            Online();
            AtTheFirstChaptersLock(3 * 60 * 60 * 1000);
            var ui = AppRun.UI;
            LogInFacebook();
            ui.UnlockLocationPopup.OnButtonAskFriendsClick();
            Assert.True(AppRun.Shows(ui.AskFriendsPopup));
            // Ticks friend 201's row, skipping any item placed directly under the popup itself.
            ui.AskFriendsPopup.GetComponentsInChildren<PanelFriendItem>(true).Single(i => i.transform.parent != ui.AskFriendsPopup.transform && i.GetPlayerID == "201").SetToggle(true);
            ui.AskFriendsPopup.OnButtonSendClick();
            // Sending the ask adds a second key gift record for 201 beside the seeded one.
            AppRun.Until(() => Backend.BackendServer.FindGifts("key-gift", Me, "201").Count == 2, 300);
            ui.AskFriendsPopup.OnButtonCloseClick();
            ui.UnlockLocationPopup.OnButtonCloseClick();

            ui.MapWindow.OnButtonMailClick();
            // The three keys arrive as one message to accept, listing all three friends.
            var message = AppRun.Context.MessageModel.Messages.Single();
            Assert.Equal(MessageActionType.Accept, message.ActionType);
            Assert.Equal(3, message.Friends.Count);
            ui.MessagesPopup.RectMessagesContent.GetComponentInChildren<PanelMessageItem>().OnSendRequest();
            AppRun.Until(() => AppRun.Shows(ui.LocationUnlockedPopup), 300);

            // Accepting opens the next chapter: level 4 unlocks, keys drop to 0 here and, after
            // 0.5 s, on the server, and the lock's timer is cleared.
            Assert.Equal(4, AppRun.Player.LastUnlockLevel);
            Assert.Equal(0, AppRun.Player.AmountPhizzwizards);
            AppRun.Seconds(0.5f);
            Assert.Equal(0, Backend.BackendServer.FindPlayer(Me).Phizzwizards);
            Assert.Equal(0, AppRun.Player.TimeToOpenNewLocation);
            // The seeded keys are gone from the server: 201 keeps only the gift its ask added,
            // with its flag false, and 202 has none.
            Assert.Equal(new[] { false }, Backend.BackendServer.FindGifts("key-gift", Me, "201"));
            Assert.Empty(Backend.BackendServer.FindGifts("key-gift", Me, "202"));
            ui.MessagesPopup.OnButtonCloseClick();
            ui.LocationUnlockedPopup.OnButtonContinueClick();
            AppRun.Until(() => AppRun.Context.JourneyModel.CurrentJourney.Type == JourneyType.London && AppRun.Shows(ui.MapWindow));
        }

        // The lock's timer: its push waits the time left; once the time has passed the map opens the next level.
        [Fact]
        public void ChapterTimer_ThePushWaitsTheTimeLeft_WhenItEndsTheNextLevelOpens()
        {
            int pushes = RGPushNotification.ScheduledNotifications.Count;
            AtTheFirstChaptersLock(60 * 60 * 1000);
            var ui = AppRun.UI;
            var push = RGPushNotification.ScheduledNotifications.Skip(pushes).Last(n => n.Kind == "Message");
            // 60 * 60 * 1000 is 3,600,000 ms. Up to 5 s less allows for the time between setting
            // the lock and scheduling the push.
            Assert.InRange(push.Time, 60 * 60 * 1000 - 5000, 60 * 60 * 1000);
            AppRun.Seconds(1.5f);
            // After 1.5 s of frames the lock still holds and the level stays at 3.
            Assert.Equal(3, AppRun.Player.LastUnlockLevel);

            // The hour passes.
            AppRun.Player.TimeToOpenNewLocation = AppRun.Player.GetCurrentTime() - 1;
            // Once the player's clock is past the lock's end, the map unlocks level 4 within 120
            // frames with no button pressed.
            AppRun.Until(() => AppRun.Player.LastUnlockLevel == 4, 120);

            Assert.Equal(0, AppRun.Player.TimeToOpenNewLocation);
            Assert.False(AppRun.Shows(ui.UnlockLocationPopup));
            // No popup is left open, so the map takes swipes again.
            Assert.Empty(ui.CurrentWindowPopups);
            Assert.False(AppRun.Context.InputManager.IsUIDetectionEnabled);
            Assert.True(AppRun.Context.GameLocationModel.Levels.Single(l => l.LevelNumber == 3).IsLevelCompleted);
        }

        // Too few coins to unlock: online the shop opens and, closed, returns to the unlock offer.
        [Fact]
        public void ChapterUnlock_TooFewCoins_OpensTheShop_AndTheLockStays()
        {
            Online();
            AtTheFirstChaptersLock(60 * 60 * 1000);
            var ui = AppRun.UI;
            AppRun.Player.AmountCoins = AppRun.Context.PurchaseModel.PurchaselLocationUnlock.Price - 1;

            ui.UnlockLocationPopup.OnButtonUnlockNowClick();
            Assert.True(AppRun.Shows(ui.ShopPopup));
            ui.ShopPopup.OnButtonCloseClicked();

            Assert.True(AppRun.Shows(ui.UnlockLocationPopup));
            Assert.False(AppRun.Shows(ui.LocationUnlockedPopup));
            Assert.Equal(3, AppRun.Player.LastUnlockLevel);
            // The offer returns, nothing is unlocked and no coin is taken.
            Assert.Equal(AppRun.Context.PurchaseModel.PurchaselLocationUnlock.Price - 1, AppRun.Player.AmountCoins);
        }
    }
}
