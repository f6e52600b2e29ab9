/*
 * Holds one Facebook friend's profile fields and fills them from a deserialized response
 * dictionary: id, display name and whether the picture is a silhouette.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Modules.App.Services.Facebook
{
    public class FBFriend
    {
        public bool IsCurrent;
        public bool IsSilhouette;
        public string ID;
        public string Name;
        public string PictureURL;
        public bool IsInviteFriend;
        public bool IsGameFriend;
        public int LastUnlockLevel;
        public Sprite Sprite = null;

        public FBFriend()
        {
        }

        public FBFriend(object friend)
        {
            SetData(friend);
        }

        /// <summary>
        /// Any argument that is not a Dictionary&lt;string, object&gt; throws on the cast, and a
        /// missing "id" key throws.
        /// </summary>
        public void SetData(object friend)
        {
            var data = (Dictionary<string, object>) friend;

            ID = (string) data["id"];

            // A "name" key takes priority. With only first_name "Ann" and last_name "Lee", Name
            // becomes "Ann Lee". With neither key, Name keeps its previous value.
            if (data.ContainsKey("name"))
            {
                Name = (string) data["name"];
            }
            else if (data.ContainsKey("first_name"))
            {
                Name = (string) data["first_name"];
                if (data.ContainsKey("last_name"))
                {
                    Name = Name + " " + (string) data["last_name"];
                }
            }

            Dictionary<string, object> picture;
            // The picture entry is optional. When it is absent, IsSilhouette stays unchanged, and
            // PictureURL is never set here.
            var pictureFetched = Utilities.TryGetValue(data, "picture", out picture);
            if (pictureFetched)
            {
                var pictureData = (Dictionary<string, object>) picture["data"];
                IsSilhouette = (bool) pictureData["is_silhouette"];
            }
        }
    }
}
