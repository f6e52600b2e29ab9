/*
 * Handles the get-more-lives popup, which offers asking friends for lives or buying a lives
 * refill. Showing fills the popup from the current player and the refill price, sets its localized
 * texts, shows the coins panel only when the in-game window is current, and calls _upsightService
 * for the lives section. Ask-friends sets the AskLives context and hides this popup, then opens
 * the ask popup, the map's Facebook button handler or a timed no-internet notice, depending on
 * connection and login. Any refill outcome closes this popup: success may open the level target
 * popup, and failure routes to the shop or the notice.
 */
using Common.Tools;
using Modules.App.Context;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Network;
using Modules.Mediators.Base;
using Modules.UI;
using Modules.UI.Popups.GetMoreLives;
using Modules.UI.Popups.UnlockLocation;
using Modules.UI.Popups.Shop;
using Modules.UI.Windows.Map;
using Modules.UI.Popups.Information;
using Modules.UI.Windows.InGame;
using Modules.App.Domain;
using Modules.App.Domain.Base;
using UnityEngine;

namespace Modules.Mediators.Popups.GetMoreLives
{
    public class GetMoreLivesPopupMediator : PopupViewMediator
    {
        private PopupGetMoreLives _popupGetMoreLives;
        private PopupAskFriends _popupAskFriends;
        private PopupInformation _popupInformation;
        private PopupShop _popupShop;
        private InGameWindow _inGameWindow;
        private MapWindow _mapWindow;

        public GetMoreLivesPopupMediator()
        {
        }

        protected override void Activation()
        {
            _popupAskFriends = _uiManager.AskFriendsPopup;
            _inGameWindow = _uiManager.InGameWindow;
            _mapWindow = _uiManager.MapWindow;
            _popupInformation = _uiManager.InformationPopup;
            _popupShop = _uiManager.ShopPopup;
            _popupGetMoreLives = _uiManager.GetMoreLivesPopup;
            _popupGetMoreLives.Showing += GetMoreLivesPopup_Showing;
            _popupGetMoreLives.Hiding += GetMoreLivesPopup_Hiding;
            _popupGetMoreLives.CloseClicked += GetMoreLivesPopup_CloseClicked;
            _popupGetMoreLives.AskFriendsClicked += GetMoreLivesPopup_AskFriendsClicked;
            _popupGetMoreLives.RefillLivesClicked += GetMoreLivesPopup_RefillLivesClicked;
        }

        protected override void Deactivation()
        {
            _popupGetMoreLives.Showing -= GetMoreLivesPopup_Showing;
            _popupGetMoreLives.Hiding -= GetMoreLivesPopup_Hiding;
            _popupGetMoreLives.CloseClicked -= GetMoreLivesPopup_CloseClicked;
            _popupGetMoreLives.AskFriendsClicked -= GetMoreLivesPopup_AskFriendsClicked;
            _popupGetMoreLives.RefillLivesClicked -= GetMoreLivesPopup_RefillLivesClicked;
            _popupGetMoreLives = null;
            _popupAskFriends = null;
            _popupInformation = null;
            _popupShop = null;
            _inGameWindow = null;
            _mapWindow = null;
        }

        private void GetMoreLivesPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);

            var player = _playerModel.CurrentPlayer;
            var refillPurchase = _purchaseModel.PurchaseLivesRefill;

            // Only the price of PurchaseLivesRefill is passed to the popup. The purchase itself is
            // made through _purchaseService when refill is clicked.
            _popupGetMoreLives.Setup(player, refillPurchase.Price);
            SetPopupTexts();


            // Comparing against CurrentWindow shows coins only in-game. When the popup is opened
            // over the map window, this passes false and the panel stays hidden.
            _inGameWindow.SetCoinsPanelVisible(_uiManager.CurrentWindow == _inGameWindow);
            _upsightService.ShowBillboard(UpsightEvents.LivesSection);
        }

        private void GetMoreLivesPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
            _inGameWindow.SetCoinsPanelVisible(false);
        }

        private void GetMoreLivesPopup_AskFriendsClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            // The context is set first because the ask popup's Showing handler reads it to pick
            // the lives texts, icon and send request.
            _tempModel.PopupAskFriendsContext = PopupAskFriendsContext.AskLives;
            // This popup is hidden before the branches, so every path below leaves it closed. It
            // is still passed as the previous popup to the ask and information popups.
            _uiManager.Hide(_popupGetMoreLives);

            if (NetworkService.IsConnect())
            {
                if (_playerModel.CurrentPlayer.IsLoggedFb)
                {
                    _popupAskFriends.SetPrevPopup(_popupGetMoreLives);
                    _uiManager.Show(_popupAskFriends);
                }
                else
                {
                    // When the player is connected but not logged in, the map window's Facebook
                    // button handler is called directly instead of opening the ask popup.
                    _mapWindow.OnButtonFacebookClicked();
                }
            }
            else
            {
                ShowInformPopup();
            }


        }

        private void GetMoreLivesPopup_RefillLivesClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);
            // The result of the refill purchase arrives in OnRefillLifeComplete as a success flag.
            _purchaseService.BuyRefillLife(OnRefillLifeComplete); 
        }

        private void GetMoreLivesPopup_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);
            _uiManager.Hide(_popupGetMoreLives);
        }

        private void SetPopupTexts()
        {
            _popupGetMoreLives.SetTitleText(_localizationManager.GetLocalizateText(AppLocalisation.LivesPopupTitle));
            _popupGetMoreLives.SetTimerTitleText(_localizationManager.GetLocalizateText(AppLocalisation.LivesPopupTimer));
            _popupGetMoreLives.SetButtonAskFriendsText(_localizationManager.GetLocalizateText(AppLocalisation.LivesPopupAskFriends));
            _popupGetMoreLives.SetButtonRefilLivesText(_localizationManager.GetLocalizateText(AppLocalisation.LivesPopupRefillLives));
            _popupGetMoreLives.SetDescriptionText(_localizationManager.GetLocalizateText(AppLocalisation.LivesPopupDescriptionAsk1));
        }

        private void OnRefillLifeComplete(bool isSuccess)
        {
            if (isSuccess)
            {
                _uiManager.Hide(_popupGetMoreLives);
                // On success, the level target popup opens only when the analytics service reports
                // the in-game screen. On other screens this popup simply closes.
                if (_rgAnalyticsService.currentScreen == RgAnalyticsEvents.InGameScreen)
                {
                    _uiManager.Show(_uiManager.LevelTargetNormalPopup);
                }
            }
            else
            {
                _uiManager.Hide(_popupGetMoreLives);
                OnRefillLifeFail();
            }
        }

        #region FAIL

        private void ShowInformPopup()
        {
            // This always uses the NoInternet context, whether it is reached from ask-friends
            // offline or from a failed refill offline.
            _tempModel.PopupFacebookStateContext = PopupInformationContext.NoInternet;
            _uiManager.Show(_popupInformation);

            // The notice is shown first and then handed to HidePopupDelay with a delay of 3, so it
            // is scheduled to close by itself.
            var timerPopupInform = 3f;

            _popupInformation.SetPrevPopup(_popupGetMoreLives);
            _uiManager.HidePopupDelay(_popupInformation, timerPopupInform);
        }


        private void OnRefillLifeFail()
        {
            // A failed refill with a connection goes to the shop with this popup as its previous
            // popup. Offline, it falls back to the same no-internet notice as ask-friends.
            if (NetworkService.IsConnect())
            {
                _popupShop.SetPrevPopup(_popupGetMoreLives);
                _uiManager.Show(_popupShop);
            }
            else
            {
                ShowInformPopup();
            }
        }
        #endregion
    }
}
