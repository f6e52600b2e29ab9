/*
 * Shows the mail counter badge and hides it when there is no mail.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Map.Panels
{
    public class PanelMail : UIOrientationControlView
    {
        [SerializeField]
        private Text _textMailCount;

        #region Public methods

        /// <summary>
        /// The count text is always written, but for zero or less both the label and its parent
        /// object are hidden. For example, 3 shows "3", while 0 hides the badge.
        /// </summary>
        public void Setup(int count)
        {
            SetMailCount(count);
            SetMailCountVisible(count > 0);
        }

        #endregion

        #region Private methods

        private void SetMailCount(int count)
        {
            _textMailCount.text = count.ToString();
        }

        private void SetMailCountVisible(bool isVisible)
        {
            _textMailCount.transform.parent.gameObject.SetActive(isVisible);
            _textMailCount.gameObject.SetActive(isVisible);
        }

        #endregion
    }
}
