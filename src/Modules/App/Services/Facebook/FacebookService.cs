/*
 * Wraps the Facebook Unity SDK's static FB calls for start-up, login, Graph API reads, sharing and
 * app requests, and turns most SDK results into plain FBResult objects for the caller's action.
 * Start-up while logged in, or a successful read-permission login, triggers a background fetch of
 * the player's own profile. That profile is kept in _currentUser and handed out by
 * GetPlayerFBInfo. The public Graph reads and ShareLink check FB.IsLoggedIn first. When logged
 * out, they either report null results or return without calling back.
 */
using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.App.Services.Facebook
{
    /// <summary>
    /// Copies an SDK result's cancel flag, error text, raw response and parsed dictionary, so
    /// callers need no SDK types.
    /// </summary>
    public class FBResult
    {
        public FBResult() { }

        public FBResult(IResult result)
        {
            Cancelled = result.Cancelled;
            Error = result.Error;
            RawResult = result.RawResult;
            ResultDictionary = result.ResultDictionary;
        }

        public bool Cancelled { get; private set; }
        public string Error { get; private set; }
        public string RawResult { get; private set; }
        public IDictionary<string, object> ResultDictionary { get; private set; }
    }

    public class FBGameFriend
    {
        public string ID;
        public string Name;
        public string PictureURL;
        public int Score;
        public int Lives;
        public int Coins;
        public int LastUnlockedLevel;
    }

    public class FBRequestResult : FBResult
    {
        /// <summary>
        /// Only the request ID and recipient IDs are copied. The parameterless base constructor
        /// runs, so the inherited members keep their defaults.
        /// </summary>
        public FBRequestResult(IAppRequestResult result)
        {
            RequestID = result.RequestID;
            To = result.To;
        }

        public string RequestID { get; private set; }
        public IEnumerable<string> To { get; private set; }
    }

    public class FacebookService : IFacebookService
    {
        public const string IMG_LINK = "http://bfgfb.example/gameurls/LORVOZA_GP_GL_F/other/LORVOZA.png";

        /// <summary>
        /// Reads the same SDK flag as IsLoggedIn().
        /// </summary>
        public bool IsLogged => FB.IsLoggedIn;

        public void Initialize(Action OnInitComplete = null, Action OnUnityHide = null)
        {
            // If the SDK is already initialized, the completion callback and profile fetch run at
            // once, before FB.Init is called.
            if (FB.IsInitialized)
            {
                OnInitComplete?.Invoke();
                if (FB.IsLoggedIn)
                    GetCurrentProfile();
            }

            // The hide callback ignores the SDK's isHide value and only signals the caller.
            FB.Init(() =>
            {
                OnInitComplete?.Invoke();
                if (FB.IsLoggedIn)
                    GetCurrentProfile();
            }, isHide => OnUnityHide?.Invoke());
        }

        public bool IsLoggedIn()
        {
            return FB.IsLoggedIn;
        }

        public void Login(Action<FBResult> OnFinish)
        {
            List<string> permissionsPublicProfile = new List<string>();
            permissionsPublicProfile.Add("public_profile");
            permissionsPublicProfile.Add("email");
            permissionsPublicProfile.Add("user_friends");

            FB.LogInWithReadPermissions(permissionsPublicProfile, result =>
            {
                FBResult fbResult = new FBResult(result);

                // The profile fetch is asynchronous, so OnFinish can run before _currentUser is
                // set.
                if (string.IsNullOrEmpty(fbResult.Error) && !fbResult.Cancelled)
                    GetCurrentProfile();

                OnFinish?.Invoke(fbResult);
            });
        }

        public void LoginForPublish(Action<FBResult> OnFinish)
        {
            List<string> permissionsPublishActions = new List<string>();
            permissionsPublishActions.Add("publish_actions");
            FB.LogInWithPublishPermissions(permissionsPublishActions, result =>
            {
                FBResult fbResult = new FBResult(result);

                OnFinish?.Invoke(fbResult);
            });
        }

        public void Logout()
        {
            FB.LogOut();
        }

        public void RetrieveProfileMePhoto(Action<FBResult, Texture2D> OnFinish)
        {
            // When logged out, the caller gets two nulls instead of a request.
            if (!FB.IsLoggedIn)
            {
                OnFinish?.Invoke(null, null);
                return;
            }

            RetrieveProfilePhoto("/me", OnFinish);
        }

        public void RetrieveProfilePhoto(string ID, Action<FBResult, Texture2D> OnFinish)
        {
            if (!FB.IsLoggedIn)
                return;

            // Builds a Graph path from the given ID, such as "/me/picture". The texture passed on
            // is the SDK's decoded image, which AvatarsLoaderService treats as absent when it is
            // null.
            FB.API(ID + "/picture", HttpMethod.GET, result =>
            {
                FBResult fbResult = new FBResult(result);
                OnFinish?.Invoke(fbResult, result.Texture);
            });
        }

        public void RetrieveFacebookID(Action<FBResult, string> OnFinish)
        {
            if (!FB.IsLoggedIn)
                return;

            FB.API("/me", HttpMethod.GET, result =>
            {
                FBResult fbResult = new FBResult(result);
                // Reads the "id" entry of the /me response and casts it to a string.
                OnFinish?.Invoke(fbResult, (string)result.ResultDictionary["id"]);
            });
        }

        public void RetrieveFacebookFriends(Action<FBResult, List<FBFriend>> OnFinish)
        {
            if (!FB.IsLoggedIn)
            {
                OnFinish?.Invoke(null, null);
                return;
            }

            FB.API("/me/invitable_friends", HttpMethod.GET, result =>
            {
                List<FBFriend> friends = new List<FBFriend>();
                // Each item of the response's "data" list becomes one FBFriend through its object
                // constructor.
                List<object> data = (List<object>)result.ResultDictionary["data"];
                for (int i = 0; i < data.Count; i++)
                    friends.Add(new FBFriend(data[i]));

                FBResult fbResult = new FBResult(result);
                OnFinish?.Invoke(fbResult, friends);
            });
        }

        public void RetrieveFacebookFriendsList(Action<FBResult, List<FBFriend>> OnFinish)
        {
            if (!FB.IsLoggedIn)
            {
                OnFinish?.Invoke(null, null);
                return;
            }

            // Asks for the user's id and first name, plus up to 100 friends, each with first and
            // last name, id and picture.
            FB.API("/me?fields=id,first_name,friends.limit(100).fields(first_name,last_name,id,picture)",
                HttpMethod.GET, result =>
                {
                    List<FBFriend> friends = new List<FBFriend>();
                    // Without a "friends" entry the caller receives an empty list, whereas a
                    // logged-out call passes null.
                    if (result.ResultDictionary.ContainsKey("friends"))
                    {
                        var frindsData = (Dictionary<string, object>)result.ResultDictionary["friends"];
                        List<object> data = (List<object>)frindsData["data"];
                        for (int i = 0; i < data.Count; i++)
                            friends.Add(new FBFriend(data[i]));
                    }

                    FBResult fbResult = new FBResult(result);
                    OnFinish?.Invoke(fbResult, friends);
                });
        }

        public void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "",
            Uri photoURL = null, Action<FBResult> OnFinish = null)
        {
            if (!FB.IsLoggedIn)
            {
                return;
            }

            FB.ShareLink(
                contentURL,
                contentTitle,
                contentDescription,
                photoURL,
                result =>
                {
                    FBResult fbResult = new FBResult(result);
                    OnFinish?.Invoke(fbResult);
                });
        }

        public void SendRequest(string message, List<string> friendsIds = null, string title = "",
            List<object> filters = null, Action<FBRequestResult> OnFinish = null)
        {
            // Passes no excluded IDs, no recipient cap and empty data, then wraps the SDK result
            // as FBRequestResult.
            FB.AppRequest(message, friendsIds, filters, null, null, string.Empty, title, result =>
            {
                FBRequestResult fbResult = new FBRequestResult(result);
                OnFinish?.Invoke(fbResult);
            });
        }

        public void SendMobileRequest(string friendsId = null, Action OnFinish = null)
        {
            // Sends an app invite with the IMG_LINK image as its preview. OnFinish receives
            // nothing from the result.
            FB.Mobile.AppInvite(new Uri("https://fb.me/YOUR_APP_LINK_ID"), new Uri(IMG_LINK), result =>
            {
                OnFinish?.Invoke();
            });
        }

        public FBFriend GetPlayerFBInfo()
        {
            // Marking the stored profile as current lets avatar loading skip it. Returns null
            // until the profile fetch has completed.
            if (_currentUser != null)
                _currentUser.IsCurrent = true;

            return _currentUser;
        }

        private FBFriend _currentUser;

        private void GetCurrentProfile()
        {
            FB.API("me?fields=name,id,picture", HttpMethod.GET, OnProfileSuccess);
        }

        private void OnProfileSuccess(IGraphResult result)
        {
            FBResult fbResult = new FBResult(result);
            IDictionary<string, object> data = fbResult.ResultDictionary;

            // Each successful profile response replaces the stored player with a new FBFriend
            // built from the name, id and picture fields.
            _currentUser = new FBFriend(data);
        }
    }
}
