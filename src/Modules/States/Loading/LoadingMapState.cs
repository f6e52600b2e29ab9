/*
 * Shows the map loading window, releases whatever the previous state left loaded (the in-game
 * environment or the current map location), and then loads the selected journey's location. A
 * bundled journey whose asset is not loaded yet goes through the asset bundle provider first, with
 * the window text switched to downloading when the bundle is not cached. If loading the bundle
 * fails, the nearest earlier unbundled journey is loaded instead. After invites are checked, the
 * location is loaded, the journey model is updated, and the map state is activated once a minimum
 * loading time has passed. _loadedJourney, _loadingStartTime and _downloadingRequired carry state
 * from LoadJourney to JourneyLoaded.
 */
using System.Collections;
using Modules.App.Domain;
using Modules.App.Services.Bundle;
using Modules.App.Services.State.Types;
using Modules.UI.Windows.LoadingMap;
using UnityEngine;

namespace Modules.States.Loading {
    public class LoadingMapState : Modules.States.Base.StateBase {
        #region Contstants

        /// <summary>
        /// Minimum seconds between the start of LoadJourney and activating the map: the shorter
        /// applies when a download was needed, the longer otherwise.
        /// </summary>
        private const float LoadingAfterDownloadMinDuration = 0.5f;
        private const float LoadingAfterCheckingMinDuration = 1.5f;

        #endregion // Contstants

        #region Fields

        private LoadingMapWindow _loadingMapWindow;
        private string _loadingText = string.Empty;
        private string _downloadingText = string.Empty;
        private bool _downloadingRequired = false;
        private float _loadingStartTime = 0;
        private Journey _loadedJourney;

        #endregion // Fields

        #region Properties

        public override AppStateType StateType {
            get { return AppStateType.LoadingMap; }
        }

        #endregion // Properties

        #region Methods

        protected override void Setup() {
            _loadingMapWindow = _uiManager.LoadingMapWindow;
            _downloadingRequired = false;
            _loadingStartTime = 0;
            _loadingText = _localizationManager.GetLocalizateText(Modules.App.Models.Types.Const.AppLocalisation.Loading);
            _downloadingText = _localizationManager.GetLocalizateText(Modules.App.Models.Types.Const.AppLocalisation.Downloading);
        }

        protected override void Clear() {
            _loadingMapWindow = null;
            _downloadingRequired = false;
            _loadingStartTime = 0;

            // Clear also asks Unity to release assets that are no longer referenced.
            Resources.UnloadUnusedAssets();
        }

        protected override void Activation(AppStateType fromState) {
            StartCoroutine(ActivationWithDelay(fromState));
        }

        private IEnumerator ActivationWithDelay(AppStateType fromState) {
            _uiManager.Show(_loadingMapWindow);

            yield return null;

            Journey selectedJourney = _journeyModel.SelectedJourney;
            Journey currentJourney = _journeyModel.CurrentJourney;

            // The three named source states pass false to SetLoadingType and load only from the
            // unload callback; from any other state nothing is unloaded and true is passed.
            switch (fromState) {
                case AppStateType.CheatsState:
                    _loadingMapWindow.SetLoadingType(false);
                    UnloadMapState(currentJourney, () => {
                        LoadMapState(selectedJourney);
                    });
                    break;
                case AppStateType.InGame:
                    _loadingMapWindow.SetLoadingType(false);
                    UnloadInGameState(currentJourney, () => {
                        LoadMapState(selectedJourney);
                    });
                    break;
                case AppStateType.Map:
                    _loadingMapWindow.SetLoadingType(false);
                    UnloadMapState(currentJourney, () => {
                        LoadMapState(selectedJourney);
                    });
                    break;
                default:
                    _loadingMapWindow.SetLoadingType(true);
                    LoadMapState(selectedJourney);
                    break;
            }
        }

        private void UnloadInGameState(Journey journey, System.Action unloadedCallback) {
            _tempModel.EnvironmentController = null;
            StartCoroutine(_journeyService.UnloadEnvironment(journey, unloadedCallback));
        }

        private void UnloadMapState(Journey journey, System.Action unloadedCallback) {
            _tempModel.LocationController = null;
            StartCoroutine(_journeyService.UnloadLocation(journey, unloadedCallback));
        }
        
        private void LoadMapState(Journey journey) {
	        // Unbundled journeys, and journeys whose bundle is already loaded, skip the bundle
	        // provider.
	        if (!journey.IsBundled || _assetModel.IsLoadedJourney(journey.Type)) {
                LoadJourney(journey);
            }
            else {
                JourneyAsset journeyAsset = _assetModel.GetJourneyAsset(journey.Type);
                bool cached = _assetBundleProvider.CheckAssetBundleCaching(journeyAsset);
                string text = cached ? _loadingText : _downloadingText;
                _loadingMapWindow.SetLoadingText(text);
                // Set true only when the bundle is not cached; JourneyLoaded uses it to choose the
                // minimum duration.
                _downloadingRequired = !cached; // update requirenment
                _assetBundleProvider.LoadAssetBundle(journeyAsset, () => {
                    // The asset model is refreshed from the provider before the journey loads.
                    _assetModel.LoadedAssets = _assetBundleProvider.LoadedAssets;
                    LoadJourney(journey);
                },
                () => {
                    // fallback                   
                    while (true) {
                        // Steps back through the journey order until it reaches a journey that is
                        // not bundled, which is then loaded in place of the failed one.
                        journey = _journeyModel.GetPrevJourneyByOrder(journey);
                        if (!journey.IsBundled) break;
                    }
                    LoadJourney(journey);
                });
            }
        }

        private void LoadJourney(Journey journey) {
            _loadedJourney = journey;
            // Timing starts here, so any download time does not count toward the minimum duration.
            _loadingStartTime = Time.time;
            _loadingMapWindow.SetLoadingText(_loadingText);

            // The success and error callbacks both load the location, so a failed invite check
            // does not stop the map from loading.
            _dataService.CheckInvites(() => {
                StartCoroutine(_journeyService.LoadLocation(journey, true, JourneyLoaded)); // succeed
            },
            (errorCode) => {
                StartCoroutine(_journeyService.LoadLocation(journey, true, JourneyLoaded)); // worst case but still loading
            });
        }

        private void JourneyLoaded(Locations.LocationController locationController) {
            _journeyModel.SetJourney(_loadedJourney);
            // The selection is cleared once the loaded journey has been made current.
            _journeyModel.SelectedJourney = null;
            _tempModel.LocationController = locationController;

            float currentTime = Time.time;
            float loadingTime = currentTime - _loadingStartTime;
            float loadingAdditionalTime = 0;
            // Example: with a download the minimum is 0.5, so a 0.2 second load waits 0.3 more;
            // without a download a 2 second load exceeds 1.5 and waits 0.
            float minDuration = _downloadingRequired ? LoadingAfterDownloadMinDuration : LoadingAfterCheckingMinDuration;
            if (loadingTime < minDuration) {
                loadingAdditionalTime = minDuration - loadingTime;
            }

            _dataService.UpdateLocationModel(locationController, _loadedJourney, () => {
                // Activation waits for the location model update, then for the remaining delay.
                StartCoroutine(_stateManager.ActivateWithDelay(_stateManager.MapState, loadingAdditionalTime));
            });
        }

        #endregion // Methods
    }
}
