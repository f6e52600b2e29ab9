using System.Linq;
using Host;
using Modules.App.Services.Facebook.Test;
using UnityEngine;
using Xunit;

namespace Game.Tests.Tools
{
    // The backend test screen, started as the host starts it, its handlers called as its buttons call them.
    public class FacebookTestScreenTests : System.IDisposable
    {
        // The local Facebook user of the stand-in.
        const string Me = "100000000000001";

        public void Dispose()
        {
            Facebook.Unity.FB.LogOut();
            Backend.BackendServer.Stop();
        }

        [Fact]
        public void Login_ShowsTheServersData_ItsRowsAndSetters_ChangeThePlayersDataThere_ShareAndInviteReachFacebook()
        {
            Backend.BackendServer.Start();
            Backend.BackendServer.AddPlayer(Me, 4).Coins = 250;
            Backend.BackendServer.AddFacebookUser("200", "Ann Friend");
            Backend.BackendServer.AddGift("life-gift", "200", Me);
            Boot.Start("TestFacebookService");
            var screen = Object.FindObjectOfType<TestFacebookService>();

            screen.Login();
            App.AppRun.Until(() => screen.coins.text == "250" && screen.AskLivePanel.childCount == 2);
            Assert.True(screen.LoggedInUI.activeSelf);

            screen.coins.text = "900";
            screen.SetCoints();
            App.AppRun.Until(() => Backend.BackendServer.FindPlayer(Me).Coins == 900);

            // The asked life is sent back from its row.
            screen.SendLive(screen.AskLivePanel.GetChild(1));
            App.AppRun.Until(() => Backend.BackendServer.FindGifts("life-gift", "200", Me).SequenceEqual(new[] { true }));

            // Share and Invite reach Facebook.
            int shared = Facebook.Unity.FB.SharedLinks.Count, invites = Facebook.Unity.FB.SentInvites.Count;
            screen.Share();
            screen.Invite();
            Assert.Equal(shared + 1, Facebook.Unity.FB.SharedLinks.Count);
            Assert.Equal(invites + 1, Facebook.Unity.FB.SentInvites.Count);
        }
    }
}
