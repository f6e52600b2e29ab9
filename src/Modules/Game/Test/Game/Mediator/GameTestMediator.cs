/*
 * Drives a test scene for the game core: UI buttons call the public Click methods, which forward
 * to GameTestController, and game events come back through EventSignalScope signals whose handlers
 * update GameTestView and optionally log. Start takes the debug settings and the game proxy's
 * signal scope from GameTestContext and registers the handlers, so signals raised before Start are
 * not seen here. Tutorial mode is tracked locally: the tutorial start and end signals set and
 * clear a flag that Update checks before letting the C key advance the tutorial step. The first
 * player turn starts the tutorial.
 */
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.cmp;
using m3core.v3.type;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.Proxy;
using Modules.Game.Core.Setup;
using Modules.Game.Test.Game.Controller;
using Modules.Game.Test.Game.View;
using UnityEngine;

namespace Modules.Game.Test.Game.Mediator
{
    public class GameTestMediator : MonoBehaviour
    {
        [SerializeField]
        private GameTestContext _context;
        [SerializeField]
        private GameTestController _controller;
        [SerializeField]
        private GameTestView _view;
        
        private DebugSettings _debugSettings;
        private EventSignalScope _eventSignalScope;
        /// <summary>
        /// Set by TutorialStarted and cleared by TutorialEnded; while it is false, pressing C in
        /// Update does nothing.
        /// </summary>
        private bool _isTutorialMode;

        private void Update()
        {
            // GetKeyDown is true only in the frame the key goes down, so holding C advances the
            // tutorial at most one step per press.
            if (Input.GetKeyDown(KeyCode.C) && _isTutorialMode)
            {
                _controller.ChangeTutorialStep();
            }
        }

        private void Start()
        {
            Debug.Log("GameTestMediator Start");
            
            // Cached once here; the signal handlers read LogEnabled from it, so they rely on Start
            // having run before any signal arrives.
            _debugSettings = _context.DebugSettings;
            
            GameBootstrap gameBootstrap = _context.GameBootstrap;
            GameProxy gameProxy = gameBootstrap.GameProxy;
            _eventSignalScope = gameProxy.EventSignalScope;
            // Each handler must match its signal's parameter list; for example, GameStarted
            // receives the target and a continue flag.
            _eventSignalScope.GameInitializedSignal.AddListener(GameInitialized);
            _eventSignalScope.GameStartedSignal.AddListener(GameStarted);
            _eventSignalScope.GameFinishedSignal.AddListener(GameFinished);
            _eventSignalScope.GameReleasedSignal.AddListener(GameReleased);
            _eventSignalScope.GameTargetStateCheckedSignal.AddListener(GameTargetStateChecked);
            _eventSignalScope.GameTargetCompletedSignal.AddListener(GameTargetCompleted);
            _eventSignalScope.GameTargetFailedSignal.AddListener(GameTargetFailed);
            _eventSignalScope.PowerUpActivationSuccessSignal.AddListener(PowerUpActivationSuccess);
            _eventSignalScope.InputApprovingAwaitingSignal.AddListener(InputApprovingAwaiting);
            _eventSignalScope.InputSelectionResetSuccessSignal.AddListener(InputSelectionResetSuccess);
            _eventSignalScope.PlayerInactivityOccurredSignal.AddListener(PlayerInactivityOccurred);
            _eventSignalScope.TutorialStartedSignal.AddListener(TutorialStarted);
            _eventSignalScope.TutorialEndedSignal.AddListener(TutorialEnded);
            _eventSignalScope.TutorialStepStartedSignal.AddListener(TutorialStepStarted);
            _eventSignalScope.TutorialStepEndedSignal.AddListener(TutorialStepEnded);
            _eventSignalScope.TutorialStepChangedSignal.AddListener(TutorialStepChanged);
            _eventSignalScope.PlayerTurnStartedSignal.AddListener(PlayerTurnStarted);
            _eventSignalScope.PlayerTurnEndedSignal.AddListener(PlayerTurnEnded);
        }

        public void InitializeGameClick()
        {
            // Releasing first means a second press of the initialize button tears down the current
            // game before building a new one, instead of initializing on top of it.
            _controller.ReleaseGame();
            _controller.InitializeGame();
        }

        public void StartGameClick()
        {
            _controller.StartGame(0.25f);
        }

        public void RestartGameClick()
        {
            _controller.RestartGame();
        }

        public void ContinueGameClick()
        {
            // The continue button is shown by GameTargetFailed; hiding it here after continuing
            // keeps it visible only after a failure.
            _controller.ContinueGame();
            
            _view.SetContinueGameButtonVisible(false);
        }

        public void ReleaseGameClick()
        {
            _controller.ReleaseGame();
        }

        public void SnozzcumberPowerUpClick()
        {
            // Each power-up button maps to one TypePower value; the outcome comes back through
            // PowerUpActivationSuccess, which only logs it.
            _controller.ActivatePowerUp(TypePower.POWER_UP_SNOZZCUMBER);
        }

        public void NetPowerUpClick()
        {
            _controller.ActivatePowerUp(TypePower.POWER_UP_NET);
        }

        public void FrobscottlePowerUpClick()
        {
            _controller.ActivatePowerUp(TypePower.POWER_UP_FROBSCOTTLE);
        }

        public void DreamTrumpetPowerUpClick()
        {
            _controller.ActivatePowerUp(TypePower.POWER_UP_TRUMPET);
        }

        public void CasePowerUpClick()
        {
            _controller.ActivatePowerUp(TypePower.POWER_UP_CASE);
        }

        public void ApproveInputClick()
        {
            _controller.ApproveInput();
        }

        public void CancelInputClick()
        {
            _controller.CancelInput();
        }

        public void Test1Click()
        {
            _controller.Test1();
        }

        public void Test2Click()
        {
            // Test2 gets the view's first panel RectTransform and Test3 gets the second one.
            _controller.Test2(_view.GetRectPanel1());
        }

        public void Test3Click()
        {
            _controller.Test3(_view.GetRectPanel2());
        }

        private void GameInitialized()
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log("GameInitialized");
            }
        }

        private void GameStarted(ITarget target, bool isContinue)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log("GameStarted");
            }
            // A new or continued game shows the target goal and its current progress, and clears
            // the result lines left over from the previous run.
            _view.SetTargetText(target);
            _view.SetTargetProgressText(target);
            _view.ClearGameResultText();
            _view.ClearTargetResultText();
        }

        private void GameTargetStateChecked(ITarget target)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log("GameTargetStateChecked");
            }
            // Only the progress text is refreshed on each state check; the goal text set in
            // GameStarted stays as it was.
            _view.SetTargetProgressText(target);
        }

        private void GameTargetCompleted(ITarget target, LevelState state)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log("GameTargetCompleted");
            }
            _view.SetTargetResultText(true);
        }
        
        private void GameTargetFailed(ITarget target, LevelState state)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log("GameTargetFailed");
            }
            _view.SetTargetResultText(false);
            // A failed target offers a continue, which ContinueGameClick hides again once it is
            // used.
            _view.SetContinueGameButtonVisible(true);
        }

        private void GameFinished(ITarget target)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log("GameFinished");
            }
            // The handler always passes true, so the game line reads as finished whenever this
            // signal arrives.
            _view.SetGameResultText(true);
        }

        private void GameReleased()
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log("GameReleased");
            }
        }

        private void PowerUpActivationSuccess(TypePower typePower, bool isActivated, bool needValidate)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log($"PowerUpActivationSuccess, typePower = {typePower}, isActivated = {isActivated}");
            }
        }

        private void InputApprovingAwaiting(CoreInputType inputType)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log($"InputApprovingAwaiting, inputType = {inputType}");
            }
            // The approve and cancel buttons appear while the core waits for the player to confirm
            // an input, and InputSelectionResetSuccess hides them again.
            _view.SetApproveInputButtonVisible(true);
            _view.SetCancelInputButtonVisible(true);
        }

        private void InputSelectionResetSuccess()
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log($"InputSelectionResetSuccess");
            }
            _view.SetApproveInputButtonVisible(false);
            _view.SetCancelInputButtonVisible(false);
        }

        private void PlayerInactivityOccurred(float delay)
        {
            if (_debugSettings.LogEnabled)
            {
                Debug.Log($"PlayerInactivityOccurred, delay = {delay}");
            }
        }

        private void TutorialStarted(int turnNumber)
        {
            _isTutorialMode = true;
        }

        private void TutorialEnded(int turnNumber)
        {
            _isTutorialMode = false;
        }

        private void TutorialStepStarted(int turnNumber, SGTutorial tutorialStep, bool isFirstTutorialStep)
        {
        }

        private void TutorialStepEnded(int turnNumber, SGTutorial tutorialStep, bool isLastTutorialStep)
        {
        }

        private void TutorialStepChanged(int turnNumber, bool needContinueTutorial, SGTutorial tutorialStep)
        {
        }
        
        private void PlayerTurnStarted(int turnNumber, bool isTutorial)
        {
            // Only the turn number is checked, so the tutorial starts at turn 1 whether or not
            // isTutorial is set.
            if (turnNumber == 1)
            {
                _controller.StartTutorial();
            }
        }

        private void PlayerTurnEnded(int turnNumber, bool isTutorial)
        {
        }
    }
}
