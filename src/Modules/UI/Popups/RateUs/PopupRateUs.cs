/*
 * Drives a rate-the-game popup with a title, a description and a rate-button caption, turning the
 * rate and close buttons into RateClicked and CloseClicked. What rating or closing does is left
 * entirely to the subscribers.
 */
using System;
using Modules.UI.Base;
using UnityEngine.UI;
using UnityEngine;

namespace Modules.UI.Popups.RateUs
{
    public class PopupRateUs : UIPopupView
    {
        #region Inspector

        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textDescription;
        [SerializeField] private Text _textButtonRate;

        #endregion

        #region Events

        public event Action RateClicked;
        public event Action CloseClicked;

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

        public void SetButtonRateText(string text)
        {
            _textButtonRate.text = text;
        }

        #endregion

        #region Methods:Private

        /// <summary>
        /// The null check lets the button be pressed with no subscriber without throwing.
        /// </summary>
        private void OnRateClicked()
        {
            if (RateClicked != null)
            {
                RateClicked();
            }
        }

        private void OnCloseClicked()
        {
            if (CloseClicked != null)
            {
                CloseClicked();
            }
        }

        #endregion

        #region Events handlers

        /// <summary>
        /// Each public handler forwards to one private raiser, keeping each event's invocation in a
        /// single place.
        /// </summary>
        public void OnButtonRateClick()
        {
            OnRateClicked();
        }

        public void OnButtonCloseClick()
        {
            OnCloseClicked();
        }

        #endregion
    }
}
