
/*
 * Prepares the out-of-moves popup. On show, it displays the extra-moves amount from the current
 * target's limitation and the price of the extra-moves purchase, localizes its texts, and reveals
 * the in-game coins panel, which is hidden again on hide. A buy click only plays a sound and sets
 * _tempModel.IsBuySteps; the purchase itself is not carried out here. Activation and Deactivation
 * add and remove the same four handlers.
 */
using Modules.Mediators.Base;
using Const = Modules.App.Models.Types.Const;

using Modules.App.Domain;
using Modules.App.Domain.Base;

using Modules.UI.Popups.OutOfMoves;
using Modules.UI.Windows.InGame;

namespace Modules.Mediators.Popups.OutOfMoves
{
    public class OutOfMovesPopupMediator : PopupViewMediator
    {
        private PopupOutOfMoves _popupOutOfMoves;
        private InGameWindow _inGameWindow;

        protected override void Activation()
        {
            _inGameWindow = _uiManager.InGameWindow;

            _popupOutOfMoves = _uiManager.OutOfMovesPopup;
            _popupOutOfMoves.Showing += OutOfMovesPopup_Showing;
            _popupOutOfMoves.Hiding += OutOfMovesPopup_Hiding;
            _popupOutOfMoves.BuyMovesClicked += OutOfMovesPopup_BuyMovesClicked;
            _popupOutOfMoves.CloseClicked += OutOfMovesPopup_CloseClicked;
            
        }

        protected override void Deactivation()
        {
            _popupOutOfMoves.Showing -= OutOfMovesPopup_Showing;
            _popupOutOfMoves.Hiding -= OutOfMovesPopup_Hiding;
            _popupOutOfMoves.BuyMovesClicked -= OutOfMovesPopup_BuyMovesClicked;
            _popupOutOfMoves.CloseClicked -= OutOfMovesPopup_CloseClicked;

            _popupOutOfMoves = null;
            _inGameWindow = null;
        }

        private void OutOfMovesPopup_Showing()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowOpen);
            #endregion

            #region Text

            PurchaseBase purchaseBase = _purchaseModel.PurchaseExtraMoves;
            // The amount comes from _tempModel.Target.limitation.extraValue, so a target must be
            // set on _tempModel before the popup shows.
            int amountExtraMoves = _tempModel.Target.limitation.extraValue;
            int price = purchaseBase.Price;

            _popupOutOfMoves.SetAmountExtraMoves(amountExtraMoves);
            _popupOutOfMoves.SetPriceExtraMoves(price);
            _popupOutOfMoves.SetTitleText(_localizationManager.GetLocalizateText(Const.AppLocalisation.OutOfMovesPopupTitle));
            _popupOutOfMoves.SetMovesText(_localizationManager.GetLocalizateText(Const.AppLocalisation.OutOfMovesPopupMoves));
            _popupOutOfMoves.SetDescription(_localizationManager.GetLocalizateText(Const.AppLocalisation.OutOfMovesPopupDescription));
            _popupOutOfMoves.SetButtonBuyText(_localizationManager.GetLocalizateText(Const.AppLocalisation.OutOfMovesPopupPlayOn));
            #endregion

            // Coins panel visibility is tied to this popup: it is set to true here and to false in
            // Hiding, so every hide undoes this show.
            _inGameWindow.SetCoinsPanelVisible(true);
            
        }

        private void OutOfMovesPopup_Hiding()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.WindowClose);
            #endregion

            _inGameWindow.SetCoinsPanelVisible(false);
        }

        private void OutOfMovesPopup_BuyMovesClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.ClickButton);
            #endregion
            // Only sets the flag; nothing in this mediator resets it to false.
            _tempModel.IsBuySteps = true;
        }

        /// <summary>
        /// Plays the cross sound only; this handler does not hide the popup.
        /// </summary>
        private void OutOfMovesPopup_CloseClicked()
        {
            #region Sound
            _soundManager.PlaySfx(Const.AppSounds.CrossButtonClickSfx);
            #endregion
            
        }
    }
}
