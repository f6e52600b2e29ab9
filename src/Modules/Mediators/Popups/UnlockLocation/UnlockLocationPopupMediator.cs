/*
 * Mediator for the popup that offers to unlock the next location. It works with the
 * location-unlocked, ask-friends, information and shop popups and the map window, all borrowed
 * from the UI manager on activation. Showing builds the texts from the unlock price and the
 * player's phizzwizard count. Unlock now asks the purchase service to buy the unlock. Success
 * saves the player, hides this popup and shows the unlocked popup, whose continue button then
 * loads the map for the next journey. Failure leads to the shop when online, or to a timed
 * information popup when offline.
 */
using System;
using Modules.Mediators.Base;
using Modules.App.Context;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Network;
using Modules.UI.Popups.UnlockLocation;
using UnityEngine;
using Modules.App.Domain;
using Common.Tools.Singleton;
using Modules.UI.Popups.LocationUnlocked;
using Modules.UI.Popups.Information;
using Modules.UI.Popups.Shop;
using Modules.UI.Windows.Map;

namespace Modules.Mediators.Popups.UnlockLocation
{
    public class UnlockLocationPopupMediator : PopupViewMediator
    {
        private PopupUnlockLocation _popupUnlockLocation;
        private PopupLocationUnlocked _popupLocationUnlocked;
        private PopupAskFriends _popupAskFriends;
        private PopupInformation _popupInformation;
        private PopupShop _popupShop;
        private MapWindow _mapWindow;

        public UnlockLocationPopupMediator()
        {
        }

        protected override void Activation()
        {
            _mapWindow = _uiManager.MapWindow;
            _popupAskFriends = _uiManager.AskFriendsPopup;
            _popupInformation = _uiManager.InformationPopup;
            _popupShop = _uiManager.ShopPopup;

            _popupLocationUnlocked = _uiManager.LocationUnlockedPopup;
            // The continue button of the unlocked popup is handled here, so it is subscribed in
            // Activation and removed in Deactivation together with the others.
            _popupLocationUnlocked.ContinueClicked += UnlockLocationPopup_NextLocation;

            _popupUnlockLocation = _uiManager.UnlockLocationPopup;
            _popupUnlockLocation.Showing              += UnlockLocationPopup_Showing;
            _popupUnlockLocation.Hiding               += UnlockLocationPopup_Hiding;
            _popupUnlockLocation.AskFriendsClicked    += UnlockLocationPopup_AskFriendsClicked;
            _popupUnlockLocation.UnlockNowClicked     += UnlockLocationPopup_UnlockNowClicked;
            _popupUnlockLocation.CloseClicked         += UnlockLocationPopup_CloseClicked;
        }

        protected override void Deactivation()
        {
            _popupUnlockLocation.Showing              -= UnlockLocationPopup_Showing;
            _popupUnlockLocation.Hiding               -= UnlockLocationPopup_Hiding;
            _popupUnlockLocation.AskFriendsClicked    -= UnlockLocationPopup_AskFriendsClicked;
            _popupUnlockLocation.UnlockNowClicked     -= UnlockLocationPopup_UnlockNowClicked;
            _popupUnlockLocation.CloseClicked         -= UnlockLocationPopup_CloseClicked;
            _popupUnlockLocation = null;

            _popupLocationUnlocked.ContinueClicked -= UnlockLocationPopup_NextLocation;

            _popupAskFriends = null;
            _popupInformation = null;
            _popupShop = null;
            _popupLocationUnlocked = null;
            _mapWindow = null;
        }

        #region UnlockLocationPopup Event Handlers

        private void UnlockLocationPopup_Showing()
        {
            _soundManager.PlaySfx(AppSounds.WindowOpen);

            // These values come from the AppContext singleton rather than the mediator's fields,
            // and are read again each time the popup shows.
            int coinsUnclockPrice = MonoSingleton<AppContext>.Instance.PurchaseModel.PurchaselLocationUnlock.Price;
            int phizwizardsAmount = MonoSingleton<AppContext>.Instance.PlayerModel.CurrentPlayer.AmountPhizzwizards;

            string phizzTitle = _localizationManager.GetLocalizateText(AppLocalisation.UnlockLocationPopupInfo1);
            // The number shown is what remains out of three. For example, with 1 phizzwizard
            // collected the title reads the first info text, then 2, then the second info text.
            phizzTitle = phizzTitle + " " + (3 - phizwizardsAmount).ToString();
            phizzTitle = phizzTitle + " " + _localizationManager.GetLocalizateText(AppLocalisation.UnlockLocationPopupInfo2);

            string desc = _localizationManager.GetLocalizateText(AppLocalisation.UnlockLocationPopupHelp1);
            desc = desc + " " + coinsUnclockPrice.ToString();
            desc = desc + " " + _localizationManager.GetLocalizateText(AppLocalisation.UnlockLocationPopupHelp2);

            _popupUnlockLocation.SetPopupTitle(_localizationManager.GetLocalizateText(AppLocalisation.UnlockLocationPopupTitle));
            _popupUnlockLocation.SetTimerTitle(_localizationManager.GetLocalizateText(AppLocalisation.UnlockLocationPopupAfter));
            _popupUnlockLocation.SetPhizzTitle(phizzTitle);
            _popupUnlockLocation.SetDescription(desc);
            _popupUnlockLocation.SetPrice(coinsUnclockPrice);
            _popupUnlockLocation.SetButtonUnlockNowText(_localizationManager.GetLocalizateText(AppLocalisation.UnlockLocationPopupUnlockNow));
            // This button text is a fixed string, unlike the localized texts above.
            _popupUnlockLocation.SetButtonAskFriendsText("Ask Friends");
            _popupUnlockLocation.Setup(phizwizardsAmount);
        }

        private void UnlockLocationPopup_Hiding()
        {
            _soundManager.PlaySfx(AppSounds.WindowClose);
        }

        private void UnlockLocationPopup_AskFriendsClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);

            // Players logged in to Facebook get the ask-friends popup in the phizzwizard context;
            // others are sent through the map window's Facebook button handler.
            if ( _playerModel.CurrentPlayer.IsLoggedFb )
            {

                _tempModel.PopupAskFriendsContext = PopupAskFriendsContext.AskPhizzwizard;
                _uiManager.Show(_popupAskFriends);
            }
            else
            {
                _mapWindow.OnButtonFacebookClicked();
            }
        }

        private void UnlockLocationPopup_UnlockNowClicked()
        {
            _soundManager.PlaySfx(AppSounds.ClickButton);

            // The outcome is handled in the callback: success runs OnBuySucess and then reports
            // the unlock price to analytics, and failure runs OnBuyFail.
            _purchaseService.BuyUnlockLocation(isSucess =>
            {
                if ( isSucess )
                {
                    OnBuySucess();

                    // The price is read from the purchase model again after OnBuySucess, this time
                    // through the mediator's field rather than the singleton used when showing.
                    int coinsUnclockPrice = _purchaseModel.PurchaselLocationUnlock.Price;

                    //Analytics
                    _rgAnalyticsService.TrackUnlockChapter(RgAnalyticsEvents.UnlockChapterCoins
                                                       , 0
                                                       , coinsUnclockPrice
                                                       );
                }
                else
                {
                    OnBuyFail();
                }
            });
        }

        private void UnlockLocationPopup_CloseClicked()
        {
            _soundManager.PlaySfx(AppSounds.CrossButtonClickSfx);
            _uiManager.Hide(_popupUnlockLocation);
        }

        #endregion

        #region UnlockLocationPopupMediator

        private void UnlockLocationPopup_NextLocation()
        {
            Journey journey = _journeyModel.GetJourneyByNumLevel(_playerModel.CurrentPlayer.LastUnlockLevel);

            // Loading proceeds when the journey is not bundled, or when it is bundled and the
            // network is connected; a bundled journey while offline does nothing.
            if ( ( journey.IsBundled && NetworkService.IsConnect() )
              || ( journey.IsBundled == false ) )
            {
                _journeyModel.SelectedJourney = journey;
                _stateManager.Activate(_stateManager.LoadingMapState);
            }
        }

        private void OnBuySucess()
        {
            Player player = _playerModel.CurrentPlayer;
            // The unlock time is set to the current time, and the player is then saved with two
            // null arguments.
            player.TimeToOpenNewLocation = player.GetCurrentTime();
            _dataService.UpdatePlayer(null, null);

            // Both popups receive 3, the full phizzwizard count that the showing text counts down
            // from.
            _popupUnlockLocation.Setup(3);
            _popupLocationUnlocked.Setup(3);

            _uiManager.Hide(_popupUnlockLocation);
            _uiManager.Show(_popupLocationUnlocked);
        }

        private void ShowInformPopup(PopupInformationContext type)
        {
            _tempModel.PopupFacebookStateContext = type;
            _uiManager.Show(_popupInformation);

            // The information popup is shown first, given the unlock popup as its previous popup,
            // and hidden after three seconds.
            float hideTime = 3.0f;
            _popupInformation.SetPrevPopup(_popupUnlockLocation);
            _uiManager.HidePopupDelay(_popupInformation, hideTime);
        }

        private void OnBuyFail()
        {
            // This popup is hidden before either follow-up popup is shown.
            _uiManager.Hide(_popupUnlockLocation);

            if ( NetworkService.IsConnect() )
            {
                // The shop gets this popup as its previous popup, which the shop mediator passes
                // on to the result popup after a purchase completes.
                _popupShop.SetPrevPopup(_popupUnlockLocation);
                _uiManager.Show(_popupShop);
            }
            else
            {
                ShowInformPopup(PopupInformationContext.NoInternetStore);
            }
        }
        #endregion UnlockLocationPopupMediator
    }
}
