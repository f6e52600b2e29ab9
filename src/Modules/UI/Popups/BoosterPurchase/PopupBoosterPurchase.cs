/*
 * Shows a single booster offer: a caller fills in the title, name, amount, price, description,
 * icon and buy-button label through the setters, and the view passes button presses on to the
 * delegates the caller assigned. The public button handlers take no parameters, so they can be
 * wired to UI button clicks. Each one forwards to a private method that calls the delegate only
 * when one is set, so a click with no delegate assigned does nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Modules.UI.Base;

namespace Modules.UI.Popups.BoosterPurchase
{
    public class PopupBoosterPurchase : UIPopupView
    {
        [SerializeField]
        private Text _textTitle;
        [SerializeField]
        private Text _textName;
        [SerializeField]
        private Text _textAmount;
        [SerializeField]
        private Text _textPrice;
        [SerializeField]
        private Text _textDescription;
        [SerializeField]
        private Text _textButtonBuy;
        [SerializeField]
        private Image _imageIcon;

        /// <summary>
        /// These are public delegate fields rather than events, so a caller can replace or clear a
        /// handler with plain assignment, not only add to it.
        /// </summary>
        public System.Action BuyBoosterClicked;
        public System.Action CloseClicked;
        public System.Action TutorialAction;

        public void SetPopupTitle(string title) { _textTitle.text = title; }

        public void SetPowerupName(string name) { _textName.text = name; }

        /// <summary>
        /// The amount is shown with an "x" prefix: 3 becomes "x3". Nothing clamps the value, so 0
        /// shows "x0".
        /// </summary>
        public void SetPowerupAmount (int amount) { _textAmount.text="x"+amount.ToString(); }

        public void SetPowerupPrice(string price) { _textPrice.text = price; }

        public void SetPowerupDescription(string description) { _textDescription.text = description; }

        public void SetPowerupIcon(Sprite sprite) { _imageIcon.sprite = sprite; }
        
        public void SetButtonBuyText(string text) { _textButtonBuy.text = text; }

        private void OnBuyClicked() { if (BuyBoosterClicked != null) BuyBoosterClicked(); }
        
        private void OnCloseClicked() { if (CloseClicked != null) CloseClicked(); }

        public void OnButtonBuyClick() { OnBuyClicked(); }

        public void OnButtonCloseClick() { OnCloseClicked(); }

        public void SetTutorialAction(System.Action action) { TutorialAction = action; }

    }
}
