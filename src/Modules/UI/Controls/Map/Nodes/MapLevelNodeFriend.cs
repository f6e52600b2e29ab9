/*
 * Shows one friend avatar on a level node. Setup activates the object and shows the friend's
 * sprite, or the profile-empty sprite when that is null. Clear hides the object and releases the
 * sprite and the provider.
 */
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Services.Facebook;
using Modules.App.Services.Resource;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapLevelNodeFriend : UIViewBase
    {
        #region Fields

        [SerializeField]
        private Image _imageFriendPicture;

        private SpriteProvider _spriteProvider;

        #endregion

        #region Public methods

        /// <summary>
        /// The provider is fetched again on each Setup because Clear nulls it, and SetFriendPicture
        /// needs it whenever the friend has no sprite.
        /// </summary>
        public void Setup(FBFriend user)
        {
            _spriteProvider = MonoSingleton<AppContext>.Instance.SpriteProvider;

            SetFriendPicture(user.Sprite);
            SetFriendVisible(true);
        }

        public void Clear()
        {
            SetFriendVisible(false);
            _imageFriendPicture.sprite = null;
            _spriteProvider = null;
        }

        #endregion

        #region Private methods

        private void SetFriendPicture(Sprite image)
        {
            if (image != null)
            {
                _imageFriendPicture.sprite = image;
            }
            else
            {
                _imageFriendPicture.sprite = _spriteProvider.ProfileEmpty;
            }
        }

        private void SetFriendVisible(bool isVisible)
        {
            // Toggles this whole GameObject, so a cleared slot is hidden entirely rather than left
            // blank.
            gameObject.SetActive(isVisible);
        }

        #endregion
    }
}
