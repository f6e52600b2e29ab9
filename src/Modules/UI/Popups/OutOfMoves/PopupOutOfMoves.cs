/*
 * Drives the popup for buying extra moves. Setters write the move amount, price, title,
 * description, moves text and buy-button caption into serialized Text fields. The button handlers
 * raise BuyMovesClicked or CloseClicked, each only when a subscriber exists.
 */
using System;
using Modules.UI.Base;
using UnityEngine;
using UnityEngine.UI;

namespace Modules.UI.Popups.OutOfMoves
{
    public class PopupOutOfMoves : UIPopupView
    {
        #region Inspector

        [SerializeField] private Text _textAmountExtraMoves;
        [SerializeField] private Text _textPriceExtraMoves;
        [SerializeField] private Text _textDescription;
        [SerializeField] private Text _textButtonBuy;
        [SerializeField] private Text _textTitle;
        [SerializeField] private Text _textMoves;

        #endregion
        
        #region Events

        public event Action BuyMovesClicked;
        public event Action CloseClicked;

        #endregion
        
        #region View

        public void SetAmountExtraMoves(int amountExtraMoves)
        {
            // The amount is shown with a plus prepended, so 5 is displayed as "+5".
            _textAmountExtraMoves.text = "+" + amountExtraMoves.ToString();
        }

        public void SetPriceExtraMoves(int priceExtraMoves)
        {
            // The price is shown as the plain integer text, with no currency symbol, so 1200 is
            // displayed as "1200".
            _textPriceExtraMoves.text = priceExtraMoves.ToString();
        }
        
        public void SetDescription(string desciption)
        {
            _textDescription.text = desciption;
        }

        public void SetTitleText(string title)
        {
            _textTitle.text = title;
        }

        public void SetMovesText(string text)
        {
            _textMoves.text = text;
        }

        public void SetButtonBuyText(string text)
        {
            _textButtonBuy.text = text;
        }

        #endregion

        #region Methods:Private

        private void OnBuyMovesClicked()
        {
            if (BuyMovesClicked != null)
            {
                BuyMovesClicked();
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
        /// This handler is public so a button can call it; it only forwards to the private raiser.
        /// </summary>
        public void OnButtonBuyMovesClicked()
        {
            OnBuyMovesClicked();
        }

        public void OnButtonCloseClicked()
        {
            OnCloseClicked();
        }

        #endregion
    }
}
