/*
 * Mediator for the coin shop popup and its link to in-app purchasing. On showing, it fills five
 * coin-pack panels and a special-offer panel from the purchase model and remembers the model's
 * current purchase. It shows the in-game window's coins panel only when that window is current.
 * Buying sets the chosen pack as current, starts a consumable purchase and disables the pack
 * buttons. The purchase service's completion event records the result, swaps this popup for the
 * result popup and restores the remembered purchase; closing restores it too.
 */
using Modules.Mediators.Base;
using Modules.App.Domain.Base;
using Modules.App.Domain;
using Modules.App.Models.Types.Const;
using Modules.App.Services.State.Types;
using UnityEngine;
using Modules.UI.Base;
using Modules.UI.Windows.InGame;
using Modules.UI.Controls.Common.Popups;
using Modules.UI.Popups.Shop;

namespace Modules.Mediators.Popups.Shop
{
    public class ShopPopupMediator : PopupViewMediator
    {
        PopupShop _popupShop;

        private InGameWindow _inGameWindow;
        /// <summary>
        /// Holds the current purchase captured when the shop opens; it is written back to the
        /// purchase model on close and on purchase completion.
        /// </summary>
        private PurchaseBase _prevPurchase;

        public ShopPopupMediator()
        {
        }

        protected override void Activation()
        {
            _popupShop     = _uiManager.ShopPopup;
            _inGameWindow  = _uiManager.InGameWindow;

            _popupShop.Showing                  += ShopPopup_Showing;
            _popupShop.Hiding                   += ShopPopup_Hiding;
            _popupShop.CloseClicked             += ShopPopup_CloseClicked;
            _popupShop.BuyClicked               += ShopPopup_BuyClicked;

            // Purchase-service events stay subscribed for the whole activation period, not only
            // while the shop is visible, so a completion that arrives after the shop is hidden
            // still runs the handler below.
            _IAPPurchaseService.PurchaseCompleted += IapPurchase_PurchaseCompleted;
            _IAPPurchaseService.IapInitFinish     += IapPurchase_IapInitFinish;
        }

        protected override void Deactivation()
        {
            _popupShop.Showing                  -= ShopPopup_Showing;
            _popupShop.Hiding                   -= ShopPopup_Hiding;
            _popupShop.CloseClicked             -= ShopPopup_CloseClicked;
            _popupShop.BuyClicked               -= ShopPopup_BuyClicked;
            _IAPPurchaseService.PurchaseCompleted -= IapPurchase_PurchaseCompleted;
            _IAPPurchaseService.IapInitFinish     -= IapPurchase_IapInitFinish;

            _popupShop      = null;
            _inGameWindow   = null;
            _prevPurchase   = null;
        }
        #region ShopPopup Event Handlers

        private void ShopPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);

            CoinsPurchase purchase1 = _purchaseModel.PurchaseCoinsPack_1;
            CoinsPurchase purchase2 = _purchaseModel.PurchaseCoinsPack_2;
            CoinsPurchase purchase3 = _purchaseModel.PurchaseCoinsPack_3;
            CoinsPurchase purchase4 = _purchaseModel.PurchaseCoinsPack_4;
            CoinsPurchase purchase5 = _purchaseModel.PurchaseCoinsPack_5;

            CoinsPurchase purchase6 = _purchaseModel.PurchaseCoinsPack_SpecialOffer;

            _popupShop.SetTitle(_localizationManager.GetLocalizateText(AppLocalisation.ShopPopupTitle));

            SetupPanelItemPack(purchase1, _popupShop.PanelItemPack1);
            SetupPanelItemPack(purchase2, _popupShop.PanelItemPack2);
            SetupPanelItemPack(purchase3, _popupShop.PanelItemPack3);
            SetupPanelItemPack(purchase4, _popupShop.PanelItemPack4);
            SetupPanelItemPack(purchase5, _popupShop.PanelItemPack5);


            // Special Offer
            string specialOfferTitle = _localizationManager.GetLocalizateText(AppLocalisation.ShopPopupSpecialOffer);
            // The special offer goes through the same price rule as the packs: a price of zero or
            // less shows the bonus text instead of a currency string.
            string specialOfferPrice = GetPackPrice(purchase6.Price, purchase6.CurrencyPrice);

            _popupShop.SetupPanelOffer(specialOfferTitle,
                specialOfferPrice,
                purchase6);
            // !Special Offer


            _popupShop.Setup();

            // Saved after the panels are set up; ShopPopup_CloseClicked and
            // IapPurchase_PurchaseCompleted put this value back.
            _prevPurchase = _purchaseModel.CurrentPurchase;

            // The coins panel is visible only when the in-game window is the current window;
            // ShopPopup_Hiding turns it off again in every case.
            _inGameWindow.SetCoinsPanelVisible(_uiManager.CurrentWindow == _inGameWindow);

            _upsightService.ShowBillboard(UpsightEvents.Store);
        }

        private void ShopPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
            _popupShop.Clear();
            _inGameWindow.SetCoinsPanelVisible(false);
        }

        private void ShopPopup_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);
            _uiManager.Hide(_popupShop);
            _purchaseModel.CurrentPurchase = _prevPurchase;
        }

        private void ShopPopup_BuyClicked(PurchaseBase purchase)
        {
            _soundManager.PlaySfx(AppSounds.BuyCoins);

            // Set before the store call, so the purchase model holds this pack while the purchase
            // is in progress.
            _purchaseModel.CurrentPurchase = purchase;

            _IAPPurchaseService.PurchaseConsumable(purchase.Name);
            // The buttons stay disabled until PurchaseCompleted or IapInitFinish re-enables them,
            // which blocks a second buy during the first.
            IsInteractable(false);
        }

        private void SetupPanelItemPack(CoinsPurchase purchase, PanelShopItem panelItem)
        {
            string amount   = GetPackAmount(purchase.Amount);
            string price    = GetPackPrice(purchase.Price, purchase.CurrencyPrice);
            string discount = GetPackDiscount(purchase);
            Sprite picture  = GetPackPicture(purchase.Type);
            bool isDiscount = IsDiscountVisible(purchase);

            panelItem.Setup(amount,
                            price,
                            discount,
                            picture,
                            isDiscount,
                            purchase);
        }

        private Sprite GetPackPicture(PurchaseType type)
        {
            Sprite sprite = null;

            switch (type)
            {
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
                case PurchaseType.CoinsPack_SpecialOffer:
                    sprite = _spriteProvider.CoinsPack_SpecialOffer;
                    break;
            }

            return sprite;
        }

        private string GetPackAmount(int amount)
        {
            return amount.ToString();
        }

        /// <summary>
        /// For example, a price of 0 returns the localized bonus text, while a price of 99 returns
        /// currencyPrice unchanged; the numeric price itself is never shown.
        /// </summary>
        private string GetPackPrice(int price, string currencyPrice)
        {
            string result = string.Empty;

            // Pach for free puchase
            if ( price <= 0 )
            {
                result = _localizationManager.GetLocalizateText(AppLocalisation.ShopPopupOfferBonus);
                return result;
            }
            result = currencyPrice;

            return result;
        }

        /// <summary>
        /// The checks run in order and each later match overwrites the earlier text, so New wins
        /// over Hurry and Hurry wins over the discount. For example, IsDiscount with Discount 20
        /// plus IsHotSell yields only the hurry text, not the percentage.
        /// </summary>
        private string GetPackDiscount(CoinsPurchase purchase)
        {
            string discount = string.Empty;

            if ( purchase.IsDiscount )
                discount = purchase.Discount + "% " + _localizationManager.GetLocalizateText(AppLocalisation.ShopPopupDiscount);

            if ( purchase.IsHotSell )
                discount = _localizationManager.GetLocalizateText(AppLocalisation.ShopPopupHurry);

            if ( purchase.IsNewSell )
                discount = _localizationManager.GetLocalizateText(AppLocalisation.ShopPopupNew);

            return discount;
        }

        private bool IsDiscountVisible(PurchaseBase purchase)
        {
            // True when any of the three labels applies, matching the three cases GetPackDiscount
            // fills a label for.
            bool isDiscount = purchase.IsDiscount || purchase.IsHotSell || purchase.IsNewSell;
            return isDiscount;
        }

        #endregion

        #region IAPPurchase Event Handlers

        /// <summary>
        /// This runs for both success and failure; the flag is stored first so the result popup
        /// shown below can read it.
        /// </summary>
        private void IapPurchase_PurchaseCompleted(bool isSucess)
        {
            _purchaseModel.IsPurchaseSuccessful = isSucess;

            // The popup that opened the shop is moved from the shop to the result popup, and the
            // shop's link is cleared before the shop is hidden.
            UIPopupView prevPopup = _popupShop.GetPrevPopup();
            _popupShop.SetPrevPopup(null);

            _uiManager.Hide(_popupShop);
            _uiManager.ResultPurchasePopup.SetPrevPopup(prevPopup);
            // The coins-fly animation on the map window starts whether or not the purchase
            // succeeded.
            _uiManager.MapWindow.PlayCoinsFly(_screenManager.OrientationType);
            _uiManager.Show(_uiManager.ResultPurchasePopup);

            _purchaseModel.CurrentPurchase = _prevPurchase;

            IsInteractable(true);
        }

        private void IapPurchase_IapInitFinish()
        {
            IsInteractable(true);
        }

        /// <summary>
        /// Only the five pack panels are toggled; the special-offer panel is left as it is.
        /// </summary>
        private void IsInteractable(bool isInteractable)
        {
            _popupShop.PanelItemPack1.BtnTouchable(isInteractable);
            _popupShop.PanelItemPack2.BtnTouchable(isInteractable);
            _popupShop.PanelItemPack3.BtnTouchable(isInteractable);
            _popupShop.PanelItemPack4.BtnTouchable(isInteractable);
            _popupShop.PanelItemPack5.BtnTouchable(isInteractable);
        }
       
        #endregion
    }
}
