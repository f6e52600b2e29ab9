/*
 * Drives a level's tutorial from game signals. Setup takes the game controller, temp model,
 * analytics, localization and UI from the AppContext singleton and subscribes nine handlers. Clear
 * must come after Setup, because it unsubscribes without a null check. The first player turn
 * starts the tutorial, and each started step writes its power-up and step type into the temp model
 * and updates the hint panels. It then waits for a matching power-up action or purchase, or
 * advances at once. GetTutorialBooster and ShowTutorialBoosterPurchase read the same temp model
 * fields, so they reflect only the current step.
 */
using System;
using Common.Tools.Singleton;
using Modules.App.Context;
using Modules.App.Models;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Game;
using Modules.App.Services.Localization;
using Modules.App.Services.SDK.Analytics;
using Modules.App.Services.UI;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.UI.Popups.BoosterPurchase;
using Modules.UI.Windows.InGame;
using m3core.v3.game.cmp;
using m3core.v3.type;

namespace Modules.States.InGame.Game
{
    public class GameTutorialController
    {
        /// <summary>
        /// Used to start the tutorial and to advance steps, including from the purchase popup
        /// callback.
        /// </summary>
        private GameController _gameController;

        private EventSignalScope _gameEventSignalScope;

        /// <summary>
        /// Shared state: IsTutorialEnabled, TutorialPowerup and TypeTutorial are written by the
        /// tutorial handlers and read by the power-up handlers and the public methods.
        /// </summary>
        private TempModel _tempModel;

        private LocalizationManager _localizationManager;

        private RgAnalyticsService _rgAnalyticsService;

        private InGameWindow _inGameWindow;

        private UIManager _uiManager;

        /// <summary>
        /// Receives the step-advance callback on purchase steps; Clear resets that callback to
        /// null.
        /// </summary>
        private PopupBoosterPurchase _popupBoosterPurchase;

        //==============================================================================================================
        // Constructors
        //==============================================================================================================

        public GameTutorialController()
        {
        }

        //==============================================================================================================
        // Setup & Clear methods
        //==============================================================================================================

        public void Setup()
        {
            AppContext appContext = MonoSingleton<AppContext>.Instance;

            _gameController = MonoSingleton<AppContext>.Instance.GameController;
            _gameEventSignalScope = _gameController.GameEventSignalScope;

            _tempModel = appContext.TempModel;
            _rgAnalyticsService = appContext.RgAnalyticsService;
            _localizationManager = appContext.LocalizationManager;
            _inGameWindow = appContext.UIManager.InGameWindow;
            _uiManager = appContext.UIManager;
            _popupBoosterPurchase = _uiManager.BoosterPurchasePopup;

            _gameEventSignalScope.TutorialStartedSignal.AddListener(Game_TutorialStarted);
            _gameEventSignalScope.TutorialEndedSignal.AddListener(Game_TutorialEnded);
            _gameEventSignalScope.TutorialStepStartedSignal.AddListener(Game_TutorialStepStarted);
            _gameEventSignalScope.TutorialStepEndedSignal.AddListener(Game_TutorialStepEnded);
            _gameEventSignalScope.TutorialStepChangedSignal.AddListener(Game_TutorialStepChanged);

            _gameEventSignalScope.PlayerTurnStartedSignal.AddListener(Game_PlayerTurnStarted);
            _gameEventSignalScope.PlayerTurnEndedSignal.AddListener(Game_PlayerTurnEnded);

            _gameEventSignalScope.PowerUpActivationSuccessSignal.AddListener(Game_PowerUpActivationSuccess);
            _gameEventSignalScope.PowerUpDeactivationSuccessSignal.AddListener(Game_PowerUpDeactivationSuccess);
        }

        public void Clear()
        {
            _gameEventSignalScope.TutorialStartedSignal.RemoveListener(Game_TutorialStarted);
            _gameEventSignalScope.TutorialEndedSignal.RemoveListener(Game_TutorialEnded);
            _gameEventSignalScope.TutorialStepStartedSignal.RemoveListener(Game_TutorialStepStarted);
            _gameEventSignalScope.TutorialStepEndedSignal.RemoveListener(Game_TutorialStepEnded);
            _gameEventSignalScope.TutorialStepChangedSignal.RemoveListener(Game_TutorialStepChanged);

            _gameEventSignalScope.PlayerTurnStartedSignal.RemoveListener(Game_PlayerTurnStarted);
            _gameEventSignalScope.PlayerTurnEndedSignal.RemoveListener(Game_PlayerTurnEnded);

            _gameEventSignalScope.PowerUpActivationSuccessSignal.RemoveListener(Game_PowerUpActivationSuccess);
            _gameEventSignalScope.PowerUpDeactivationSuccessSignal.RemoveListener(Game_PowerUpDeactivationSuccess);

            // Drops the callback set on a POWER_UP_BUY step, so the popup no longer calls into the
            // game controller after cleanup.
            _popupBoosterPurchase.TutorialAction = null;

            _gameController = null;
            _gameEventSignalScope = null;
            _tempModel = null;
            _localizationManager = null;
            _inGameWindow = null;
            _rgAnalyticsService = null;
            _uiManager = null;
        }

        //==============================================================================================================
        // Event handlers
        //==============================================================================================================

        private void Game_TutorialStarted(int turnNumber)
        {
            // The flag is set before the panel call, so the panels receive true.
            _tempModel.IsTutorialEnabled = true;

            _inGameWindow.SetPowerupsHintPanelsVisible(_tempModel.IsTutorialEnabled);
            
            // The tutorial start is tracked with a step value of 0.
            _rgAnalyticsService.TrackFTUE(_tempModel.LevelNumber, RgAnalyticsEvents.FTUEStart, 0);
        }

        private void Game_TutorialEnded(int turnNumber)
        {
            // Resets the step fields to their empty values, so GetTutorialBooster and the power-up
            // comparisons stop matching the last step's power-up.
            _tempModel.IsTutorialEnabled = false;
            _tempModel.TutorialPowerup = TypePower.NO_POWER;
            _tempModel.TypeTutorial = TypeTutorial.NO_TYPE;

            // The flag is already false here, so both panels are hidden.
            _inGameWindow.SetPowerupsHintPanelsVisible(_tempModel.IsTutorialEnabled);
            _inGameWindow.SetPanelTutorialSkipVisible(_tempModel.IsTutorialEnabled);

            _rgAnalyticsService.TrackFTUE(_tempModel.LevelNumber, RgAnalyticsEvents.FTUEComlpete, 0);
        }

        private void Game_TutorialStepStarted(int turnNumber, SGTutorial tutorialStep, bool isFirstTutorialStep)
        {
            // Step numbers are zero-based, so the localization id uses numberStep + 1. On level 3,
            // step 0 fills the template with 3 and 1.
            string id = string.Format(AppLocalisation.TutorialHintTemplate, _tempModel.LevelNumber, tutorialStep.numberStep + 1);
            string hintText = _localizationManager.GetLocalizateText(id);

            _inGameWindow.SetHintsPanelsText(hintText);
            // The skip panel is shown only for HINT steps.
            _inGameWindow.SetPanelTutorialSkipVisible(tutorialStep.type == TypeTutorial.HINT);
            
            _tempModel.TutorialPowerup = tutorialStep.activePowerUp;
            _tempModel.TypeTutorial = tutorialStep.type;

            // POWER_UP_SET hides the hand hint, and POWER_UP_ENABLE and POWER_UP_BUY point it at
            // the step's power-up. BACKLIGHT advances at once without waiting for input. Only the
            // remaining step types send the FTUE step event.
            if (tutorialStep.type == TypeTutorial.POWER_UP_SET)
            {
                _inGameWindow.SetPowerupHandHint(TypePower.NO_POWER);
            }
            else if (tutorialStep.type == TypeTutorial.POWER_UP_ENABLE)
            {
                _inGameWindow.SetPowerupHandHint(tutorialStep.activePowerUp);
            }
            else if (tutorialStep.type == TypeTutorial.POWER_UP_BUY)
            {
                _inGameWindow.SetPowerupHandHint(tutorialStep.activePowerUp);
                // The popup runs this callback to advance the step, so a buy step ends through the
                // purchase flow rather than through a power-up signal.
                _popupBoosterPurchase.SetTutorialAction(() => { _gameController.ChangeTutorialStep(); });
            }
            else if (tutorialStep.type == TypeTutorial.BACKLIGHT)
            {
                _gameController.ChangeTutorialStep();
            }
            else
            {
                _rgAnalyticsService.TrackFTUE(_tempModel.LevelNumber, RgAnalyticsEvents.FTUEStep, tutorialStep.numberStep);
            }
        }

        private void Game_TutorialStepEnded(int turnNumber, SGTutorial tutorialStep, bool isLastTutorialStep)
        {
        }

        private void Game_TutorialStepChanged(int turnNumber, bool needContinueTutorial, SGTutorial tutorialStep)
        {
        }

        private void Game_PlayerTurnStarted(int turnNumber, bool isTutorial)
        {
            // Only turn 1 starts the tutorial, at step 0; later turns do nothing here.
            if (turnNumber == 1)
            {
                _gameController.StartTutorial(0);
            }
        }

        private void Game_PlayerTurnEnded(int turnNumber, bool isTutorial)
        {

        }

        private void Game_PowerUpActivationSuccess(TypePower typePower, bool isActivated, bool needValidate)
        {
            // The step advances only when the power-up matches the step's power-up and was
            // actually activated. The tutorial flag is not checked here, so the match depends on
            // TutorialPowerup, which the tutorial end resets to NO_POWER.
            if (typePower == _tempModel.TutorialPowerup)
            {
                if (isActivated)
                {
                    _gameController.ChangeTutorialStep();
                }
            }
        }

        private void Game_PowerUpDeactivationSuccess(TypePower typePower)
        {
            // Only deactivating the power-up that the current step expects, while a tutorial is
            // running, moves the step forward.
            if (_tempModel.IsTutorialEnabled && typePower == _tempModel.TutorialPowerup)
            {
                _gameController.ChangeTutorialStep();
            }
        }

        //==============================================================================================================
        // Methods
        //==============================================================================================================

        public bool GetTutorialBooster(TypePower typePower)
        {
            // Outside a tutorial, no booster counts as the tutorial booster; inside one, only the
            // current step's power-up does.
            if (!_tempModel.IsTutorialEnabled)
            {
                return false;
            }

            return typePower == _tempModel.TutorialPowerup;
        }

        public void ShowTutorialBoosterPurchase(Modules.App.Domain.Base.PurchaseBase purchase)
        {
            PurchaseModel purchaseModel = MonoSingleton<AppContext>.Instance.PurchaseModel;

            // The popup opens only on a POWER_UP_BUY step, after the purchase it should show has
            // been stored. The hand hint is cleared for every step type.
            if (_tempModel.TypeTutorial == TypeTutorial.POWER_UP_BUY)
            {
                purchaseModel.CurrentPurchase = purchase;
                _uiManager.Show(_uiManager.BoosterPurchasePopup);
            }

            _inGameWindow.SetPowerupHandHint(TypePower.NO_POWER);
        }
    }
}
