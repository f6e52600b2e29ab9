/*
 * Sets the labels of the play and connect buttons from strings supplied by the caller. The class
 * does no localization or button wiring itself.
 */
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Controls.Menu.Panels
{
    public class PanelButtons : UIOrientationControlView
    {
        [SerializeField]
        private Text _textButtonPlay;
        [SerializeField]
        private Text _textButtonConnect;

        #region Public methods

        public void SetButtonPlayText(string text)
        {
            _textButtonPlay.text = text;
        }

        public void SetButtonConnectText(string text)
        {
            _textButtonConnect.text = text;
        }

        #endregion
    }
}
