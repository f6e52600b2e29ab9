/*
 * Drives a confirmation popup with a play button and a quit button. Setters fill the title,
 * description and both captions, and the button handlers raise PlayClicked or QuitClicked through
 * null-checked raisers. The class keeps no state beyond its serialized Text references, so these
 * calls may come in any order.
 */
using System;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.QuitLevel
{
    public class PopupQuitGame : UIPopupView
    {
        #region Inspector

        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textDescription;
        [SerializeField] private Text _textButtonPlay;
        [SerializeField] private Text _textButtonQuit;

        #endregion

        #region Events

        public event Action PlayClicked;
        public event Action QuitClicked;

        #endregion

        #region Methods:Private

        /// <summary>
        /// Raising is skipped when no handler is subscribed, so pressing the button before anyone
        /// listens does nothing.
        /// </summary>
        private void OnPlayClicked()
        {
            if (PlayClicked != null)
            {
                PlayClicked();
            }
        }

        private void OnQuitClicked()
        {
            if (QuitClicked != null)
            {
                QuitClicked();
            }
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// This is the public entry for the play button; the quit button uses OnButtonQuitClick.
        /// </summary>
        public void OnButtonPlayClick()
        {
            OnPlayClicked();
        }

        public void OnButtonQuitClick()
        {
            OnQuitClicked();
        }

        #endregion

        #region View

        public void SetTitleText(string text)
        {
            _textTitle.text = text;
        }

        public void SetDescriptionText(string text)
        {
            _textDescription.text = text;
        }

        public void SetButtonPlayText(string text)
        {
            _textButtonPlay.text = text;
        }

        public void SetButtonQuitText(string text)
        {
            _textButtonQuit.text = text;
        }

        #endregion
    }
}
