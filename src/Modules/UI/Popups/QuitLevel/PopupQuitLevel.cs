/*
 * Drives the popup asking whether to leave a level, with the same shape as the quit-game popup.
 * The title, description and two button captions are set from outside, and play and quit presses
 * become PlayClicked and QuitClicked.
 */
using System;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.QuitLevel
{
    public class PopupQuitLevel : UIPopupView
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
        
        #region View

        public void SetTitle(string title)
        {
            _textTitle.text = title;
        }

        public void SetDescription(string description)
        {
            _textDescription.text = description;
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

        #region Methods:Private

        /// <summary>
        /// Each raiser invokes its event only if it has subscribers; with none, the press is
        /// silently ignored.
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
        /// These parameterless public handlers are the entry points for the buttons. The events
        /// carry no data, so listeners only learn which of the two buttons was pressed.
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
    }
}
