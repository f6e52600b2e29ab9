/*
 * Fills in avatar sprites for friends in the friend model, one friend at a time, by asking the
 * Facebook service for each picture. Initialize takes the model and service from the AppContext
 * singleton and must run before any other call; Release drops them. A load pass picks the next
 * friend without an avatar and waits for that picture request to return. It then raises
 * EventLoadingComplete for that friend and looks for the next, until none remain or the connection
 * or login is lost.
 */
using System;
using System.Collections.Generic;
using Modules.App.Models;
using Modules.App.Context;
using Modules.App.Services.Network;
using UnityEngine;

namespace Modules.App.Services.Facebook
{
    public class AvatarsLoaderService
    {
        public event Action<FBFriend> EventLoadingComplete;

        public FriendModel _friendModel;
        public FacebookService _facebookService;

        private Queue<string> _queueForLoadAvatar;

        public void Initialize()
        {
            this._queueForLoadAvatar = new Queue<string>();
            this._friendModel = Common.Tools.Singleton.MonoSingleton<AppContext>.Instance.FriendModel;
            this._facebookService = Common.Tools.Singleton.MonoSingleton<AppContext>.Instance.FacebookService;
        }

        public void Release()
        {
            this._queueForLoadAvatar.Clear();
            this._friendModel = null;
            this._facebookService = null;
            this._queueForLoadAvatar = null;
        }

        public void OnActionLoadingFriendsAvatars()
        {
            if (!NetworkService.IsConnect() || !this._facebookService.IsLoggedIn())
            {
                return;
            }

            RetrieveProfilePhoto(() =>
            {
            });
        }

        /// <summary>
        /// Each completed request calls back into this overload, so requests run strictly one after
        /// another. The callback runs only when no friend is left to load; losing the network or
        /// login stops the chain without calling it.
        /// </summary>
        private void RetrieveProfilePhoto(Action callback)
        {
	        if (!NetworkService.IsConnect() || !this._facebookService.IsLoggedIn())
            {
                return;
            }

            var friend = FindFriendWithoutAvatar();
            if (friend == null)
            {
                callback();
                return;
            }

            RetrieveProfilePhoto(friend.ID, () =>
            {
                if (this.EventLoadingComplete != null)
                {
                    this.EventLoadingComplete(friend);
                }

	            this.RetrieveProfilePhoto(callback);
            });
        }

        private void RetrieveProfilePhoto(string fbID, Action callback)
        {
            this._facebookService.RetrieveProfilePhoto(fbID, (FBResult responce, Texture2D image) =>
            {
	            FBFriend friend = this._friendModel.FindFriendByID(fbID);
                if (friend == null)
                {
	                callback();
                    return;
                }

                // A missing image marks the friend as a silhouette, so FindFriendWithoutAvatar's
                // scan skips it and the chain does not request it again.
                if (image == null )
                {
                    friend.IsSilhouette = true;
	                callback();
                    return;
                }

                // The sprite covers the whole texture, with its pivot at the centre.
                friend.Sprite = Sprite.Create(
                    image,
                    new Rect(0.0f, 0.0f, image.width, image.height),
                    new Vector2(0.5f, 0.5f)
                );

	            callback();
            });
        }

        private FBFriend FindFriendWithoutAvatar()
        {
            // IDs placed in the queue are served first, before the model is scanned.
            if (this._queueForLoadAvatar.Count > 0)
            {
                return this._friendModel.FBFriends[this._queueForLoadAvatar.Dequeue()];
            }

            foreach (var item in this._friendModel.FBFriends)
            {
                // The scan skips the current player and friends already marked as silhouettes.
                if (item.Value.IsCurrent || item.Value.IsSilhouette)
                {
                    continue;
                }

                // A friend qualifies only while it has neither a sprite nor a picture URL. Once
                // its request completes, it gets a sprite or the silhouette flag and is no longer
                // picked.
                if (item.Value.Sprite == null && string.IsNullOrEmpty(item.Value.PictureURL))
                {
                    item.Value.PictureURL = string.Empty;
                    return item.Value;
                }
            }

            return null;
        }
    }
}
