/*
 * Holds inspector references to a panel rect, a background image and a logo image, with no
 * behaviour beyond UIViewBase.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Preloader
{
    public class PanelLogo : UIViewBase
    {
        #region Fields

        [SerializeField]
        private RectTransform _panel;
        [SerializeField]
        private Image _backgroundImage;
        [SerializeField]
        private Image _logoImage;

        #endregion
    }
}
