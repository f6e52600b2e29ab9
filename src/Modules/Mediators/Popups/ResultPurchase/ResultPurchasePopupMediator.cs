/*
 * Mediator for the popup shown after a purchase attempt. On showing, it reads the current purchase
 * and the success flag from the purchase model. It shows the purchase amount and a picture chosen
 * by purchase type, then picks one of three text sets: the free-coins context, a successful
 * purchase, or a failed one. The free-coins context is used once: it is reset to None as soon as
 * it is read. Continue only hides the popup, and show and hide play the window sounds.
 */
using Modules.Mediators.Base;
using Modules.App.Models.Types.Const;
using UnityEngine;
using Modules.App.Domain.Base;
using Modules.App.Services.State.Types;
using Modules.UI.Popups.ResultPurchase;

namespace Modules.Mediators.Popups.ResultPurchase
{
    public class ResultPurchasePopupMediator : PopupViewMediator
    {
        private PopupResultPurchase _popupResultPurchase;

        public ResultPurchasePopupMediator()
        {
        }

        protected override void Activation()
        {
            _popupResultPurchase = _uiManager.ResultPurchasePopup;
            _popupResultPurchase.Showing           += ResultPurchasePopup_Showing;
            _popupResultPurchase.Hiding            += ResultPurchasePopup_Hiding;
            _popupResultPurchase.ContinueClicked   += ResultPurchasePopup_ContinueClicked;
        }

        protected override void Deactivation()
        {
            _popupResultPurchase.Showing           -= ResultPurchasePopup_Showing;
            _popupResultPurchase.Hiding            -= ResultPurchasePopup_Hiding;
            _popupResultPurchase.ContinueClicked   -= ResultPurchasePopup_ContinueClicked;
            _popupResultPurchase                    = null;
        }

        private void ResultPurchasePopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);

            // Both values are read at show time, so they must already be set by whoever shows this
            // popup; a null CurrentPurchase would throw on the Amount access below.
            PurchaseBase currentPurchase = _purchaseModel.CurrentPurchase;
            bool isSuccessPurchase = _purchaseModel.IsPurchaseSuccessful;

            _popupResultPurchase.SetAmount(currentPurchase.Amount);
            _popupResultPurchase.SetPurchasePicture(GetPurchasePicture(currentPurchase.Type));

            // The free-coins check comes first and ignores IsPurchaseSuccessful entirely, so that
            // branch always uses the successful-state sprite.
            if (_purchaseModel.ResultPurchaseContext == ResultPurchaseContext.FreeCoins)
            {
                // The context is reset before the texts are set, so the next showing falls back to
                // the success/failure branch unless it is set again.
                _purchaseModel.ResultPurchaseContext = ResultPurchaseContext.None;
                _popupResultPurchase.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupFreeCoinsDescription));
                _popupResultPurchase.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupFreeCoinsTitle));
                _popupResultPurchase.SetButtonText(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupContinue));
                _popupResultPurchase.SetPurchaseState(_spriteProvider.PurchaseSuccessful);
            }
            else
            {
                // If IsPurchaseSuccessful is true, the popup shows the fun description, the
                // success title and the successful sprite. If false, it shows the no-money
                // description, the unsuccess title and the unsuccessful sprite. The button text is
                // the same continue text in all three branches.
                if (isSuccessPurchase)
                {
                    _popupResultPurchase.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupFun));
                    _popupResultPurchase.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupSuccess));
                    _popupResultPurchase.SetButtonText(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupContinue));
                    _popupResultPurchase.SetPurchaseState(_spriteProvider.PurchaseSuccessful);
                }
                else
                {
                    _popupResultPurchase.SetDescription(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupNoMoney));
                    _popupResultPurchase.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupUnsuccess));
                    _popupResultPurchase.SetButtonText(_localizationManager.GetLocalizateText(AppLocalisation.ResultPurchasePopupContinue));
                    _popupResultPurchase.SetPurchaseState(_spriteProvider.PurchaseUnsuccessful);
                }
            }
            
        }

        private void ResultPurchasePopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
        }

        private void ResultPurchasePopup_ContinueClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            // Continue only hides this popup; the purchase model is not changed here.
            _uiManager.Hide(_popupResultPurchase);
        }

        /// <summary>
        /// Maps a purchase type to its sprite. Types not listed fall through and return null, which
        /// is passed straight to SetPurchasePicture.
        /// </summary>
        private Sprite GetPurchasePicture(PurchaseType type)
        {
            Sprite sprite = null;

            switch (type)
            {
                case PurchaseType.Powerup_Net:
                    sprite = _spriteProvider.BoosterPurchaseNet;
                    break;
                case PurchaseType.Powerup_Case:
                    sprite = _spriteProvider.BoosterPurchaseCase;
                    break;
                case PurchaseType.Powerup_DreamTrumpet:
                    sprite = _spriteProvider.BoosterPurchaseDreamTrumpet;
                    break;
                case PurchaseType.Powerup_Frobscottle:
                    sprite = _spriteProvider.BoosterPurchaseFrobscottle;
                    break;
                case PurchaseType.Powerup_Snozzcumber:
                    sprite = _spriteProvider.BoosterPurchaseSnozzcumber;
                    break;
                case PurchaseType.CoinsPack_1:
                    sprite = _spriteProvider.CoinsPack_1;
                    break;
                case PurchaseType.CoinsPack_2:
                    sprite = _spriteProvider.CoinsPack_2;
                    break;
                case PurchaseType.CoinsPack_3:
                    sprite = _spriteProvider.CoinsPack_3;
                    break;
                case PurchaseType.CoinsPack_4:
                    sprite = _spriteProvider.CoinsPack_4;
                    break;
                case PurchaseType.CoinsPack_5:
                    sprite = _spriteProvider.CoinsPack_5;
                    break;
                // The starting coins pack reuses the third coins pack's sprite rather than having
                // its own.
                case PurchaseType.StartCoinsPack:
                    sprite = _spriteProvider.CoinsPack_3;
                    break;
            }

            return sprite;
        }


    }
}
