/*
 * Runs the booster purchase popup for _purchaseModel.CurrentPurchase, which must be set before the
 * popup shows. Showing maps the purchase type to an icon and a localized name and description.
 * While a tutorial is active it swaps in a free label with an empty price, and it shows the
 * in-game coins panel, which Hiding turns off again. Buy runs any tutorial action, then asks
 * _purchaseService to buy: success hides this popup and opens the result popup, and failure hides
 * it and routes to the shop or a timed no-internet notice. Activation caches four views and
 * subscribes four events; Deactivation undoes both.
 */
using Modules.App.Models.Types.Const;
using Modules.App.Services.Network;
using Modules.App.Services.State.Types;
using Modules.Mediators.Base;
using Modules.UI;
using Modules.UI.Windows.InGame;
using Modules.UI.Popups.BoosterPurchase;
using System;
using UnityEngine;
using Modules.UI.Popups.Shop;
using Modules.UI.Popups.Information;
using Modules.App.Domain.Base;

namespace Modules.Mediators.Popups.BoosterPurchase
{
    public class BoosterPurchasePopupMediator : PopupViewMediator
    {
        private PopupBoosterPurchase _popupBoosterPurchase;
        private InGameWindow _inGameWindow;
        private PopupInformation _popupInformation;        
        private PopupShop _popupShop;

        public BoosterPurchasePopupMediator()
        {
        }

        protected override void Activation()
        {
            _inGameWindow = _uiManager.InGameWindow;
            _popupInformation = _uiManager.InformationPopup;
            _popupShop = _uiManager.ShopPopup;
            _popupBoosterPurchase = _uiManager.BoosterPurchasePopup;
            _popupBoosterPurchase.Showing += BoosterPurchasePopup_Showing;
            _popupBoosterPurchase.Hiding += BoosterPurchasePopup_Hiding;
            _popupBoosterPurchase.BuyBoosterClicked += BoosterPurchasePopup_BuyClicked;
            _popupBoosterPurchase.CloseClicked += BoosterPurchasePopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _popupBoosterPurchase.Showing -= BoosterPurchasePopup_Showing;
            _popupBoosterPurchase.Hiding -= BoosterPurchasePopup_Hiding;
            _popupBoosterPurchase.BuyBoosterClicked -= BoosterPurchasePopup_BuyClicked;
            _popupBoosterPurchase.CloseClicked -= BoosterPurchasePopup_CloseClicked;
            // Nothing in this class assigns TutorialAction. Clearing it on deactivation stops a
            // leftover callback from running on a later buy click.
            _popupBoosterPurchase.TutorialAction = null;
            _popupBoosterPurchase = null;
            _popupInformation = null;
            _popupShop = null;
            _inGameWindow = null;
        }

        private void BoosterPurchasePopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);
            var purchase = _purchaseModel.CurrentPurchase;

            // These defaults cover a purchase type with no case below: a null icon and an empty
            // name and description. The title, buy text and price are still shown.
            Sprite boosterSprite = null;
            var titleText = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupTitle);
            var boosterName = string.Empty;
            var boosterDescription = string.Empty;
            var buyText = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupBuy);
            // The price is formatted here and may be blanked below in tutorial mode.
            var purchasePrice = purchase.Price.ToString();

            switch (purchase.Type)
            {
                case PurchaseType.Powerup_Net:
                    boosterSprite = _spriteProvider.BoosterPurchaseNet;
                    boosterName = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupNetPack);
                    boosterDescription = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupNetDescription);
                    break;
                case PurchaseType.Powerup_Case:
                    boosterSprite = _spriteProvider.BoosterPurchaseCase;
                    boosterName = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupCasePack);
                    boosterDescription = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupCaseDescription);
                    break;
                case PurchaseType.Powerup_DreamTrumpet:
                    boosterSprite = _spriteProvider.BoosterPurchaseDreamTrumpet;
                    boosterName = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupTrumpetPack);
                    boosterDescription = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupTrumpetDescription);
                    break;
                case PurchaseType.Powerup_Frobscottle:
                    boosterSprite = _spriteProvider.BoosterPurchaseFrobscottle;
                    boosterName = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupFrobscottlePack);
                    boosterDescription = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupFrobscottleDescription);
                    break;
                case PurchaseType.Powerup_Snozzcumber:
                    boosterSprite = _spriteProvider.BoosterPurchaseSnozzcumber;
                    boosterName = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupSnozzcumberPack);
                    boosterDescription = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupSnozzcumberDescription);
                    break;
            }

            // In tutorial mode only the displayed texts change: the button shows the free label
            // and the price field is empty.
            if (_tempModel.IsTutorialEnabled)
            {
                buyText = _localizationManager.GetLocalizateText(AppLocalisation.BoosterPurchasePopupFree);
                purchasePrice = string.Empty;
            }

            _popupBoosterPurchase.SetPopupTitle(titleText);
            _popupBoosterPurchase.SetPowerupName(boosterName);
            _popupBoosterPurchase.SetPowerupDescription(boosterDescription);
            _popupBoosterPurchase.SetPowerupAmount(purchase.Amount);
            _popupBoosterPurchase.SetPowerupPrice(purchasePrice);
            _popupBoosterPurchase.SetPowerupIcon(boosterSprite);
            _popupBoosterPurchase.SetButtonBuyText(buyText);
            // Coins stay visible while this popup is open and are hidden again in the Hiding
            // handler.
            _inGameWindow.SetCoinsPanelVisible(true);
        }

        private void BoosterPurchasePopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
            _inGameWindow.SetCoinsPanelVisible(false);
        }

        private void BoosterPurchasePopup_BuyClicked()
        {
            _soundManager.PlaySfx(AppSounds.BuyCoins);

            // The tutorial hook runs before the purchase call, so it fires on the click even if
            // the buy then fails.
            if (_popupBoosterPurchase.TutorialAction != null)
                _popupBoosterPurchase.TutorialAction();


            var purchase = _purchaseModel.CurrentPurchase;
            // The callback stores the outcome in IsPurchaseSuccessful before touching any popup,
            // so the flag is already set when the result popup opens.
            _purchaseService.BuyBooster(purchase.Type, purchase.Price, purchase.Amount, (isSuccess) =>
            {
                _purchaseModel.IsPurchaseSuccessful = isSuccess;
                if (isSuccess)
                {
                    _uiManager.Hide(_popupBoosterPurchase);
                    _uiManager.Show(_uiManager.ResultPurchasePopup);
                }
                else
                {
                    _uiManager.Hide(_popupBoosterPurchase);
                    OnBuyBoosterFail();
                }
                    
            });
          
        }

        private void BoosterPurchasePopup_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);

            // During a tutorial the close button only plays its sound, and the popup stays open.
            if (_tempModel.IsTutorialEnabled)
                return;

            _uiManager.Hide(_popupBoosterPurchase);
        }

        #region FAIL

        private void OnBuyBoosterFail()
        {
            // With a connection, a failed buy goes to the shop with this popup set as its previous
            // popup. Without one, the no-internet-store notice is shown instead.
            if (NetworkService.IsConnect())
            {
                _popupShop.SetPrevPopup(_popupBoosterPurchase);
                _uiManager.Show(_popupShop);
            }
            else
            {
                ShowInformPopup(PopupInformationContext.NoInternetStore);
            }
        }


        private void ShowInformPopup(PopupInformationContext type)
        {
            // The information context is written to _tempModel before Show, so it is already in
            // place when the popup is shown.
            _tempModel.PopupFacebookStateContext = type;
            _uiManager.Show(_popupInformation);

            // The notice is shown and then handed to HidePopupDelay with a delay of 3, so it is
            // scheduled to close without user input.
            var timerPopupInform = 3f;

            _popupInformation.SetPrevPopup(_popupBoosterPurchase);
            _uiManager.HidePopupDelay(_popupInformation, timerPopupInform);
        }
        #endregion
    }
}
