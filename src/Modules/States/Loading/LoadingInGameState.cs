/*
 * Shows the in-game loading window, releases the current journey's map location when arriving from
 * the map, and then loads that journey's environment. Once the environment controller is stored,
 * it builds a core configurator from the level data, decides whether the tutorial is on, sets up
 * the game controller and subscribes to its game-initialized signal. When that signal fires, the
 * listener is removed and the in-game state is activated after a short delay. The signal scope
 * field is shared by InitializeGame, GameInitialized and Clear, so the listener is removed whether
 * initialization finishes or the state is cleared first.
 */
using System.Collections;
using Modules.App.Domain;
using Modules.App.Services.State.Types;
using Modules.Environments;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.States.Base;
using Modules.UI.Windows.LoadingInGame;
using m3core.v3.impl;
using m3core.v3.game;

namespace Modules.States.Loading {
    public class LoadingInGameState : StateBase {
        #region Constants

        private const float ActivationInGameStateDelay = 0.5f;

        #endregion // Constants

        #region Fields

        private LoadingInGameWindow _loadingInGameWindow;
        private EventSignalScope _gameEventSignalScope;
        
        #endregion // Fields

        #region Properties

        public override AppStateType StateType {
            get { return AppStateType.LoadingInGame; }
        }

        #endregion // Properties

        #region Methods

        protected override void Setup() {
            _loadingInGameWindow = _uiManager.LoadingInGameWindow;
        }

        protected override void Clear() {
            _loadingInGameWindow = null;

            // The scope is null if Clear runs before InitializeGame assigned it or after
            // GameInitialized already cleared it.
            if (_gameEventSignalScope != null) {
                _gameEventSignalScope.GameInitializedSignal.RemoveListener(GameInitialized);
            }
            _gameEventSignalScope = null;
        }

        protected override void Activation(AppStateType fromState) {
            StartCoroutine(ActivationWithDelay(fromState));
        }

        private IEnumerator ActivationWithDelay(AppStateType fromState) {
            _uiManager.Show(_loadingInGameWindow);

            // The coroutine resumes on the next frame, so loading work starts one frame after the
            // Show call.
            yield return null;

            Journey journey = _journeyModel.CurrentJourney;

            switch (fromState) {
                case AppStateType.Map:
                    // Loading starts only from the unload callback, so the map location is
                    // released before the environment is loaded.
                    UnloadMapState(journey, () => {
                        LoadInGameState(journey);
                    });
                    break;
                default:
                    LoadInGameState(journey);
                    break;
            }
        }

        private void UnloadMapState(Journey journey, System.Action unloadedCallback) {
            _tempModel.LocationController = null;
            StartCoroutine(_journeyService.UnloadLocation(journey, unloadedCallback));
        }

        private void LoadInGameState(Journey journey) {
            LoadEnvironment(journey);
        }

        private void LoadEnvironment(Journey journey) {
            StartCoroutine(_journeyService.LoadEnvironment(journey, true, EnvironmentLoaded));
        }

        private void EnvironmentLoaded(EnvironmentController environmentController) {
            _tempModel.EnvironmentController = environmentController;

            InitializeGame();
        }

        private void InitializeGame() {

			// True only when the level being played is the player's last unlocked level, e.g.
			// level 12 with LastUnlockLevel 12.
			bool isLowActivatedLevel = _tempModel.LevelNumber == _playerModel.CurrentPlayer.LastUnlockLevel;


			LevelConfig levelConfig = LoaderLevelDataFromResource.LoadLevel( _tempModel.LevelNumber, 0 );

			CoreConfigurator coreConfigurator = new CoreConfigurator();
			coreConfigurator.loadPointerToConfig("GameData/configPath");
			coreConfigurator.loadLevelConfig(levelConfig, isLowActivatedLevel);

			bool isHaveTutorialConfigCurrentLevel = coreConfigurator.isHaveTutorialConfigCurrentLevel;
			// Because isLowActivatedLevel must already be true, the equality reduces to the
			// tutorial flag also being true: level 12 of 12 with a tutorial config gives true,
			// while level 5 of 12 gives false whatever the config says.
			_tempModel.IsTutorialEnabled = (isLowActivatedLevel && isLowActivatedLevel == isHaveTutorialConfigCurrentLevel);


            _gameController.Setup( coreConfigurator );
            // The scope is kept in a field so GameInitialized and Clear can remove this listener,
            // and it is subscribed before InitializeGame so a signal raised during that call still
            // reaches it.
            _gameEventSignalScope = _gameController.GameEventSignalScope;
            _gameEventSignalScope.GameInitializedSignal.AddListener(GameInitialized);
            _gameController.InitializeGame();
            
        }

        private void GameInitialized() {
            // The listener removes itself and clears the field, so a later Clear has nothing left
            // to remove.
            _gameEventSignalScope.GameInitializedSignal.RemoveListener(GameInitialized);

            _gameEventSignalScope = null;

            StartCoroutine( _stateManager.ActivateWithDelay(_stateManager.InGameState, ActivationInGameStateDelay));

        }

        #endregion // Methods
    }
}
