/*
 * Drives a popup that shows a title, a description, two pictures and a button caption, and turns
 * button presses into events. Callers fill the text and sprites through the setters.
 * OnButtonOkClick and OnButtonContinueClick forward to private raisers. Those raisers invoke
 * OkClicked or ContinueClicked only when a subscriber exists.
 */
using System;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.Information
{
    public class PopupInformation : UIPopupView
    {
        #region Inspector

        [SerializeField] private Image _imageStatePicture;
        [SerializeField] private Image _imageDescriptionPicture;
        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textDescription;
        [SerializeField] private Text _textButton;

        #endregion

        #region Events

        public event Action OkClicked;
        public event Action ContinueClicked;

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

        public void SetStatePicture(Sprite picture)
        {
            _imageStatePicture.sprite = picture;
            // SetNativeSize resizes the Image rect to the sprite's own pixel size, so pictures of
            // different sizes are not stretched into the previous layout box.
            _imageStatePicture.SetNativeSize();
        }

        public void SetDescriptionPicture(Sprite picture)
        {
            _imageDescriptionPicture.sprite = picture;
            _imageDescriptionPicture.SetNativeSize();
        }

        public void SetButtonText(string text)
        {
            _textButton.text = text;
        }

        #endregion

        #region Methods:Private

        private void OnOkClicked()
        {
            // The null check skips raising when nothing is subscribed, because invoking a null
            // delegate would throw.
            if (OkClicked != null)
            {
                OkClicked();
            }
        }

        private void OnContinueClicked()
        {
            if (ContinueClicked != null)
            {
                ContinueClicked();
            }
        }

        #endregion

        #region Events handlers

        public void OnButtonOkClick()
        {
            OnOkClicked();
        }

        public void OnButtonContinueClick()
        {
            OnContinueClicked();
        }

        #endregion
    }
}
