/*
 * Shows the player's avatar on a level node. Setup only ever turns the panel on and sets its
 * picture; hiding it is left to Clear, which also drops the sprite.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Map.Nodes
{
    public class MapLevelNodePlayer : UIViewBase
    {
        #region Fields

        [SerializeField]
        private Image _imagePlayerPicture;

        #endregion

        #region Public methods

        /// <summary>
        /// With isVisible false this returns without hiding anything, so a panel shown earlier
        /// stays visible until Clear.
        /// </summary>
        public void Setup(bool isVisible, Sprite image)
        {
            if (!isVisible)
            {
                return;
            }

            SetPlayerVisible(isVisible);
            SetPlayerPicture(image);
        }

        public void Clear()
        {
            SetPlayerVisible(false);
            _imagePlayerPicture.sprite = null;
        }

        #endregion

        #region Private methods

        private void SetPlayerVisible(bool isVisible)
        {
            gameObject.SetActive(isVisible);
        }

        private void SetPlayerPicture(Sprite image)
        {
            _imagePlayerPicture.sprite = image;
        }

        #endregion
    }
}
