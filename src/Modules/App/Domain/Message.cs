/*
 * A message entry grouping message IDs and the friends involved, typed by resource and action.
 */
using Modules.App.Services.Facebook;
using Modules.App.Services.State.Types;
using System.Collections.Generic;

namespace Modules.App.Domain
{
    public class Message
    {
        public MessageResourceType ResourceType;
        public MessageActionType ActionType;
        public List<string> MessagesID;
        public List<FBFriend> Friends;

        public Message()
        {
            MessagesID = new List<string>();
            Friends = new List<FBFriend>();
        }

        /// <summary>
        /// Returns true as soon as one friend has no sprite yet and is not marked as a silhouette;
        /// an empty Friends list gives false.
        /// </summary>
        public bool HasFirendsWithoutAvatar()
        {
            for (int i = 0; i < Friends.Count; i++)
            {
                if (Friends[i].Sprite == null && !Friends[i].IsSilhouette)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
