/*
 * Runs the main menu screen. Setup wires the menu window's events and the information popup's
 * events to handlers, and Clear removes exactly those subscriptions and drops the cached
 * references, so the two must stay in step. Activation seeds mock data, starts lobby music, runs
 * the data and purchase service initializers, shows the menu window and lays it out for the
 * current orientation. The connect button toggles Facebook login or logout and reports progress
 * through the information popup, which closes itself after a fixed delay. Play picks the journey
 * for the last unlocked level and moves to the map loading state.
 */
#region Using Directives

using DG.Tweening;
using System.Collections;
using Modules.App.Domain;
using Modules.App.Models.Types.Const;
using Modules.App.Services.State.Types;
using Modules.States.Base;
using Modules.UI.Popups.Information;
using Modules.UI.Popups.Synchronization;
using Modules.UI.Windows.Menu;
using UnityEngine;

#endregion

namespace Modules.States.Menu
{
    public class MenuState : StateBase
    {

#region Constants

        //==================================================
        private const float DelayToShowPopup = 1f;
        //==================================================

#endregion

#region Fields

        //==================================================
        private MenuWindow _menuWindow;

        /// <summary>
        /// Shared status popup: its message is chosen by setting PopupFacebookStateContext on the
        /// temp model before each Show, for the connected, connecting, disconnected and failed
        /// cases.
        /// </summary>
        private PopupInformation _popupInformation;
        /// <summary>
        /// Only shown or hidden inside the login callbacks; none of its events are subscribed here.
        /// </summary>
        private PopupSynchronization _popupSynchronization;

        //==================================================

#endregion

#region Properties

        //==================================================
        public override AppStateType StateType
        {
            get
            {
                return AppStateType.Menu;
            }
        }
        //==================================================

#endregion

#region Methods

        //==================================================
        protected override void Setup()
        {
            _popupInformation = _uiManager.InformationPopup;
            // Both OK and Continue simply hide the popup, the same result as the timed hide.
            _popupInformation.OkClicked += PopupFacebook_Hide;
            _popupInformation.ContinueClicked += PopupFacebook_Hide;

            _popupSynchronization = _uiManager.SynchronizationPopup;

            _menuWindow = _uiManager.MenuWindow;
            // The window's login event goes to MenuWindow_FbClicked, which picks login or logout
            // from the player's current Facebook flag; MenuWindow_LoginClicked is never subscribed
            // directly.
            _menuWindow.LoginClicked += MenuWindow_FbClicked;
            _menuWindow.PlayClicked += MenuWindow_PlayClicked;
            _menuWindow.PlayServiceClicked += MenuWindow_PlayServiceClicked;
        }

        protected override void Clear()
        {
            // Each removal must use the same handler Setup added; a handler added in Setup without
            // a matching removal here would stay attached to the shared window after this state is
            // cleared.
            _menuWindow.LoginClicked -= MenuWindow_FbClicked;
            _menuWindow.PlayClicked -= MenuWindow_PlayClicked;
            _menuWindow.PlayServiceClicked -= MenuWindow_PlayServiceClicked;
            _menuWindow = null;

            _popupInformation.OkClicked -= PopupFacebook_Hide;
            _popupInformation.ContinueClicked -= PopupFacebook_Hide;
            _popupInformation = null;

            _popupSynchronization = null;
        }

        protected override void Activation(AppStateType fromState)
        {
            MockInitialization();
            _soundManager.PlayMusic(AppSounds.LobbyMusic, true);
            _dataService.LoginDevice();
            _dataService.InitializeAssetConfigs(false, true);
            _itemPurchaseService.InitPlayer();
            _purchaseService.InitPlayer();
            _iapPurchase.InitPlayer();
            _uiManager.ShowWindow(_menuWindow);
            UpdateOrientation(_screenManager.OrientationType);
            // The key reads as 0 when missing, only a stored 0 triggers social login, and every
            // activation adds one: 0 logs in and stores 1, the next activation reads 1, skips
            // login and stores 2.
            int lastLaunched = PlayerPrefs.GetInt("game_launched_before", 0);

            Debug.Log("game_launched_before: " + lastLaunched);
            if (lastLaunched == 0)
            {
                _socialGameService.Login();
            }

            PlayerPrefs.SetInt("game_launched_before", lastLaunched + 1);
        }

        protected override void UpdateOrientation(Modules.App.Services.Display.Types.ScreenOrientationType type)
        {
            _menuWindow.UpdateOrientation(type);
        }

        private void MockInitialization()
        {
            _mockService.InitializePurchases();
            _mockService.InitializeJourneys();
            _mockService.InitializeFriends();
            _mockService.InitializeTips();
        }

        private void MenuWindow_PlayClicked()
        {
            // Both LevelNumber and LevelConfigNumber take the last unlocked level.
            int lvl = _playerModel.CurrentPlayer.LastUnlockLevel;
            _tempModel.LevelNumber = lvl;
            _tempModel.LevelConfigNumber = lvl;

            Journey journey = null;
            // Walks down from the last unlocked level to 1 and keeps the first level that has a
            // journey: with lvl 7, where levels 7 and 6 return null and 5 returns one, the journey
            // comes from level 5. If none is found, or lvl is below 1, journey stays null and null
            // is passed on.
            for (int i = lvl; i >= 1; --i)
            {
                if (_journeyModel.GetJourneyByNumLevel(i) != null)
                {
                    journey = _journeyModel.GetJourneyByNumLevel(i);
                    break;
                }
            }
            Debug.Log("currentJourney = " + journey + " ");

            _journeyModel.SetJourney(journey);
            _journeyModel.SelectedJourney = journey;
            _stateManager.Activate(_stateManager.LoadingMapState);
        }

        private void MenuWindow_LoginClicked()
        {
            // Already logged in: no login call is made, the popup reports Connected and hides
            // after DelayToShowPopup seconds.
            if (_playerModel.CurrentPlayer.IsLoggedFb)
            {
                _tempModel.PopupFacebookStateContext = PopupInformationContext.Connected;
                _uiManager.Show(_popupInformation);
                StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
            }
            else
            {
                _tempModel.PopupFacebookStateContext = PopupInformationContext.Connecting;
                _uiManager.Show(_popupInformation);
                // Three callbacks: success swaps any open popup for a Connected message, relabels
                // the button to Logout and auto-hides; the second swaps the information popup for
                // the synchronization popup; the error one reports CouldntConnectFB and
                // auto-hides, ignoring the code.
                _dataService.LoginFacebook(() =>
                {
                    _uiManager.Hide(_popupInformation);
                    _uiManager.Hide(_popupSynchronization);
                    _tempModel.PopupFacebookStateContext = PopupInformationContext.Connected;
                    _uiManager.Show(_popupInformation);
                    _menuWindow.SetConnectButtonText(_localizationManager.GetLocalizateText(AppLocalisation.MenuWindowLogout));
                    StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                }, () =>
                {
                    _uiManager.Hide(_popupInformation);
                    _uiManager.Show(_popupSynchronization);
                }, (int errorCode) =>
                {
                    _uiManager.Hide(_popupInformation);
                    _uiManager.Hide(_popupSynchronization);
					_tempModel.PopupFacebookStateContext = PopupInformationContext.CouldntConnectFB;							
                    _uiManager.Show(_popupInformation);
                    StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                });
                // Recorded once per login attempt, whatever its outcome.
                _rgAnalyticsService.TrackFB(RgAnalyticsEvents.FConnect, RgAnalyticsEvents.Click);
            }
        }

        /// <summary>
        /// Logs out and shows Disconnected with the timed hide; the caller sets the button label.
        /// </summary>
        private void MenuWindow_LogoutClicked()
        {
            _dataService.LogoutFacebook();
            _tempModel.PopupFacebookStateContext = PopupInformationContext.Disconnected;
            _uiManager.Show(_popupInformation);
            StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
        }

        private void MenuWindow_FbClicked()
        {
            // Toggle for the single connect button: when logged in, logout and then the label
            // becomes Connect; otherwise the login flow runs, and its success callback sets the
            // label to Logout.
            Player playerVO = _playerModel.CurrentPlayer;
            if (playerVO.IsLoggedFb)
            {
                MenuWindow_LogoutClicked();
                _menuWindow.SetConnectButtonText(_localizationManager.GetLocalizateText(AppLocalisation.MenuWindowConnect));
            }
            else
            {
                MenuWindow_LoginClicked();
            }
        }

        /// <summary>
        /// Each running coroutine hides the information popup when its own delay ends, even if the
        /// popup was shown again in the meantime.
        /// </summary>
        private IEnumerator ShowDelayPopUp(float delay)
        {
            yield return new WaitForSeconds(delay);
            _uiManager.Hide(_popupInformation);
        }

        private void PopupFacebook_Hide()
        {
            _uiManager.Hide(_popupInformation);
        }

        private void MenuWindow_PlayServiceClicked()
        {
            _uiManager.Show(_uiManager.PlayServicePopup);
        }
        //==================================================

#endregion

    }
}
