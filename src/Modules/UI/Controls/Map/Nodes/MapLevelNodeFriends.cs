/*
 * Fills friend slots in list order, up to five. Extra friends are skipped, and slots past the
 * list's length keep whatever they showed before until Clear hides every slot.
 */
using System.Collections.Generic;
using Modules.App.Services.Facebook;
using Modules.UI.Base;
using UnityEngine;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapLevelNodeFriends : UIViewBase
    {
        #region Fields

        /// <summary>
        /// For example, seven friends fill slots 0 to 4. The serialized _nodeFriends list needs at
        /// least min(count, 5) entries, or indexing fails.
        /// </summary>
        private const int MaxFriends = 5;

        [SerializeField]
        private List<MapLevelNodeFriend> _nodeFriends;

        #endregion

        #region Public methods

        public void Setup(List<FBFriend> users)
        {
            if (users == null)
            {
                return;
            }

            for (int i = 0, iCount = users.Count; i < iCount; i++)
            {
                if (i >= MaxFriends) { break; }

                _nodeFriends[i].Setup(users[i]);
            }
        }

        public void Clear()
        {
            foreach (var friend in _nodeFriends)
            {
                friend.Clear();
            }
        }

        #endregion
    }
}
