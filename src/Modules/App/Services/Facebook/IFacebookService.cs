/*
 * Declares a Facebook contract in which most results come back through Action callbacks rather
 * than return values. IsLogged and GetPlayerFBInfo are the only members that answer directly.
 * Failure or success for each call arrives in the FBResult-typed argument passed to the callback.
 */
using System;
using System.Collections.Generic;
using Modules.App.Services.SDK.Analytics;
using UnityEngine;

namespace Modules.App.Services.Facebook
{
    public interface IFacebookService
    {
        bool IsLogged { get; }

        void Initialize(Action OnInitComplete, Action OnUnityHide);
     
        void Login(Action<FBResult> OnFinish);
        void LoginForPublish(Action<FBResult> OnFinish);
        void Logout();

        void RetrieveProfileMePhoto(Action<FBResult, Texture2D> OnFinish);
        /// <summary>
        /// Unlike RetrieveProfileMePhoto, this overload takes the ID of the profile whose photo is
        /// fetched.
        /// </summary>
        void RetrieveProfilePhoto(string ID, Action<FBResult, Texture2D> OnFinish);

        void RetrieveFacebookID(Action<FBResult, string> OnFinish);
        void RetrieveFacebookFriends(Action<FBResult, List<FBFriend>> OnFinish);

        void RetrieveFacebookFriendsList(Action<FBResult, List<FBFriend>> OnFinish);

        /// <summary>
        /// Every parameter has a default, so ShareLink() compiles with no arguments, and OnFinish
        /// may be left null.
        /// </summary>
        void ShareLink(Uri contentURL = null, string contentTitle = "", string contentDescription = "", Uri photoURL = null, Action<FBResult> OnFinish = null);

        /// <summary>
        /// Only message is required. The friend list, filters and callback default to null.
        /// </summary>
        void SendRequest(string message, List<string> friendsIds = null, string title = "",
            List<object> filters = null, Action<FBRequestResult> OnFinish = null);

        FBFriend GetPlayerFBInfo();
    }
}
