/*
 * Runs one level session as an app state. Setup connects the current player, the popups, the
 * in-game window and the game core's event signals. Activation shows the window and the goal
 * popup, then starts the game. After that, core signals feed moves, scores, goal progress and
 * booster input back into the window. When a game ends, timed coroutines chain the celebration,
 * out-of-moves or no-more-moves popups into the level result popup. Its buttons either replay
 * through the goal popup or leave through LoadingMap, which reads the map context and
 * _isChangeLocation set along the way. Clear stops the coroutines and removes each subscription
 * Setup adds.
 */
using Modules.App.Domain;
using Modules.App.Domain.Base;
using Modules.App.Models.Types.Const;
using Modules.App.Services.Display.Types;
using Modules.App.Services.Network;
using Modules.App.Services.State.Types;
using Modules. Characters.Impl.Friendly;
using Modules.Environments;
using Modules.Game.Core.Context.Scope.Signals;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.Data.Types.Enum.Player;
using Modules.States.Base;
using Modules.States.InGame.Game;
using Modules.States.Map;
using Modules.UI.Controls.InGame.Panels;
using Modules.UI.Popups.BoosterPurchase;
using Modules.UI.Popups.Information;
using Modules.UI.Popups.LevelCelebration;
using Modules.UI.Popups.LevelTarget;
using Modules.UI.Popups.NoMoreMoves;
using Modules.UI.Popups.OutOfMoves;
using Modules.UI.Popups.QuitLevel;
using Modules.UI.Popups.Reinforcement;
using Modules.UI.Popups.Synchronization;
using Modules.UI.Popups.Shop;
using Modules.UI.Windows.InGame;
using System;
using System.Collections;
using System.Collections.Generic;
using Modules.UI.Popups.GetMoreLives;
using UnityEngine;
using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game;
using m3core.v3.game.api;
using m3core.v3.type;

namespace Modules.States.InGame
{
	public class InGameState : StateBase
	{
		/// <summary>
		/// Seconds, passed to WaitForSeconds. DelayToShowPopup is also how long the information
		/// popup stays up, and DelayToHidePopup is how long the no-more-moves popup stays up.
		/// </summary>
		private const float DelayToShowPopup = 1f;
		private const float DelayToHidePopup = 1.5f;
		/// <summary>
		/// Also used as how long the goal popup stays up before StartGame, both on activation and
		/// on retry.
		/// </summary>
		private const float ShowLevelCelebrationPopupDelay = 2f;
		private const float ShowLevelCelebrationPopupDuration = 5f;
		private const float ShowLevelCompletePopupDelay = 1.5f;

		/// <summary>
		/// World camera of the game field. Its viewport coordinates are remapped into the HUD
		/// camera for goal trails, and it is handed to the stage controller.
		/// </summary>
		[SerializeField]
		private Camera _camera;

		[SerializeField]
		private FriendlyGiantCharacter _friendlyGiantCharacter;

		/// <summary>
		/// Must carry a GoalTrailSystem component, which is looked up with GetComponent on every
		/// element-progress event.
		/// </summary>
		[SerializeField]
		private GameObject _goalTrailSystem;

		private InGameWindow _inGameWindow;
		private PopupLevelTargetNormal _popupLevelTargetNormal;
		private PopupOutOfMoves _popupOutOfMoves;
		private PopupBoosterPurchase _popupBoosterPurchase;
		private PopupQuitLevel _popupQuitLevel;
		private PopupLevelCelebration _popupLevelCelebration;
		private PopupSynchronization _popupSynchronization;
		private PopupGetMoreLives _popupGetMoreLives;
		private PopupShop _popupShop;
		private PopupInformation _popupInformation;

		private EnvironmentController _environmentController;
		private CoreConfigurator _coreConfigurator;
		private EventSignalScope _gameEventSignalScope;
		private GameTutorialController _gameTutorialController;
		private GameCharacterController _gameCharacterController;
		private GameEmotionalController _gameEmotionalController;
		private GameSoundController _gameSoundController;
		private GameStageController _gameStageController;
		private GameAchievementController _gameAchievementController;

		/// <summary>
		/// Last LevelState reported by the target-completed or target-failed signal. On a loss,
		/// Game_GameFinished uses it to choose the popup: FAIL shows out-of-moves, NO_MORE_MOVES
		/// shows no-more-moves, and any other value shows neither.
		/// </summary>
		private LevelState _targetState;

		private Player _currentPlayer;
		/// <summary>
		/// True after a win only when the newly unlocked level is in another journey. It is reset
		/// on every activation and read by LoadingMap.
		/// </summary>
		private bool _isChangeLocation;
		/// <summary>
		/// Set once the out-of-moves popup is actually shown. The next hide of that popup takes one
		/// life and clears the flag, unless _tempModel.IsBuySteps is set.
		/// </summary>
		private bool _isRemoveLifes;

		public override AppStateType StateType
		{
			get
			{
				return AppStateType.InGame;
			}
		}

		/// <summary>
		/// Order matters. _inGameWindow must be assigned before the controllers that take it or its
		/// HUD camera. The final coin refresh also reads it.
		/// </summary>
		protected override void Setup()
		{
			#region States
			{
				_currentPlayer = _playerModel.CurrentPlayer;
				_currentPlayer.ResourcesUpdated += CurrentPlayer_ResourcesUpdated;

				_popupGetMoreLives = _uiManager.GetMoreLivesPopup;
				_popupGetMoreLives.CloseClicked += PopupGetLives_CloseClicked;

				_popupLevelTargetNormal = _uiManager.LevelTargetNormalPopup;
				_popupLevelTargetNormal.RetryClicked += PopupLevelTarget_RetryClicked;
				_popupLevelTargetNormal.NextClicked += PopupLevelTarget_NextClicked;
				_popupLevelTargetNormal.CloseClicked += PopupLevelTarget_CloseClicked;
				_popupLevelTargetNormal.FacebookClicked += OnLevelFBClicked;
				_popupLevelTargetNormal.Hiding += PopupLevelTarget_Hiding;

                // The synchronization, booster purchase, celebration, information and shop popups
                // are only stored here. This state shows and hides them but listens to none of
                // their events.
                _popupSynchronization = _uiManager.SynchronizationPopup;

                _popupOutOfMoves = _uiManager.OutOfMovesPopup;
				_popupOutOfMoves.BuyMovesClicked += PopupOutOfMoves_BuyMovesClicked;
				_popupOutOfMoves.CloseClicked += PopupOutOfMoves_CloseClicked;
				_popupOutOfMoves.Hided += PopupOutOfMoves_Hided;

				_popupBoosterPurchase = _uiManager.BoosterPurchasePopup;

				_popupQuitLevel = _uiManager.PopupQuitLevel;
				_popupQuitLevel.QuitClicked += PopupQuitLevel_QuitClicked;

				_popupLevelCelebration = _uiManager.LevelCelebrationPopup;

		        _popupInformation = _uiManager.InformationPopup;

				_popupShop = _uiManager.ShopPopup;
			}
			#endregion

			#region InGameWindow
			{
				_inGameWindow = _uiManager.InGameWindow;
				_inGameWindow.PowerupNetClicked += InGameWindow_PowerupNetClicked;
				_inGameWindow.PowerupCaseClicked += InGameWindow_PowerupCaseClicked;
				_inGameWindow.PowerupDreamTrumpetClicked += InGameWindow_PowerupDreamTrumpetClicked;
				_inGameWindow.PowerupFrobscottleClicked += InGameWindow_PowerupFrobscottleClicked;
				_inGameWindow.PowerupSnozzcumberClicked += InGameWindow_PowerupSnozzcumberClicked;
				_inGameWindow.RestartClicked += InGameWindow_RestartClicked;
				_inGameWindow.ExitClicked += InGameWindow_ExitClicked;
				_inGameWindow.TutorialSkipClicked += InGameWindow_TutorialSkipClicked;
			}
			#endregion

			#region Levels
			{
				_environmentController = _tempModel.EnvironmentController;

				_coreConfigurator = _gameController.CoreConfigurator;
				CoreLogic core = _coreConfigurator.core;
				// SetupView and the goal popup in activation read the level target from
				// _tempModel, so it is copied from the core before activation.
				_tempModel.Target = core.target;

                _gameEventSignalScope = _gameController.GameEventSignalScope;
				_gameEventSignalScope.GameStartedSignal.AddListener(Game_GameStarted);
				_gameEventSignalScope.GameFinishedSignal.AddListener(Game_GameFinished);
				_gameEventSignalScope.GameTargetCompletedSignal.AddListener(Game_GameTargetCompleted);
				_gameEventSignalScope.GameTargetFailedSignal.AddListener(Game_GameTargetFailed);
				_gameEventSignalScope.PlayerMovesCountChangedSignal.AddListener(Game_PlayerMovesCountChanged);
				_gameEventSignalScope.PlayerScoresCountChangedSignal.AddListener(Game_PlayerScoresCountChanged);
				_gameEventSignalScope.TargetScoresProgressChangedSignal.AddListener(Game_TargetScoresProgressChanged);
				_gameEventSignalScope.TargetFloorsProgressChangedSignal.AddListener(Game_TargetFloorsProgressChanged);
				_gameEventSignalScope.TargetElementsProgressChangedSignal.AddListener(Game_TargetElementsProgressChanged);
				_gameEventSignalScope.InputApprovingAwaitingSignal.AddListener(Game_InputApprovingAwaiting);
				_gameEventSignalScope.PowerUpActivationSuccessSignal.AddListener(Game_PowerUpActivationSuccess);
				_gameEventSignalScope.PowerUpDeactivationSuccessSignal.AddListener(Game_PowerUpDeactivationSuccess);

				_gameEmotionalController = new GameEmotionalController();
				_gameEmotionalController.Setup(_inGameWindow, _gameController);

				_gameSoundController = new GameSoundController();
				_gameSoundController.Setup(_soundManager, _gameController);

				_gameCharacterController = new GameCharacterController();
				_gameCharacterController.Setup(_friendlyGiantCharacter, _gameController);

				_gameStageController = new GameStageController();
				_gameStageController.Setup(_camera, _inGameWindow.GetCameraHUD(), _gameController.GameStage);

				_gameAchievementController = new GameAchievementController();
				_gameAchievementController.Setup(_gameController);

				_gameTutorialController = new GameTutorialController();
				_gameTutorialController.Setup();

				// Each session starts with the booster hint panels hidden, no active hint and no
				// hand hint.
				_inGameWindow.SetPowerupsHintPanelsVisible(false);
				_inGameWindow.SetPowerupsHintDeactivation();
				_inGameWindow.SetPowerupHandHint(TypePower.NO_POWER);
			}
			#endregion

			// Fills the coin panel now, so the balance is shown before any ResourcesUpdated event.
			CurrentPlayer_ResourcesUpdated();
		}

		/// <summary>
		/// Tears down the session. Coroutines are stopped first, so no pending popup chain runs
		/// against the fields nulled below.
		/// </summary>
		protected override void Clear()
		{
			StopAllCoroutines();

			_popupLevelTargetNormal.RetryClicked -= PopupLevelTarget_RetryClicked;
			_popupLevelTargetNormal.NextClicked -= PopupLevelTarget_NextClicked;
			_popupLevelTargetNormal.CloseClicked -= PopupLevelTarget_CloseClicked;
			_popupLevelTargetNormal.FacebookClicked -= OnLevelFBClicked;
			_popupLevelTargetNormal.Hiding -= PopupLevelTarget_Hiding;
			_popupOutOfMoves.BuyMovesClicked -= PopupOutOfMoves_BuyMovesClicked;
			_popupOutOfMoves.CloseClicked -= PopupOutOfMoves_CloseClicked;
			_popupOutOfMoves.Hided -= PopupOutOfMoves_Hided;
			_popupQuitLevel.QuitClicked -= PopupQuitLevel_QuitClicked;
			_popupGetMoreLives.CloseClicked -= PopupGetLives_CloseClicked;

			_inGameWindow.PowerupNetClicked -= InGameWindow_PowerupNetClicked;
			_inGameWindow.PowerupCaseClicked -= InGameWindow_PowerupCaseClicked;
			_inGameWindow.PowerupDreamTrumpetClicked -= InGameWindow_PowerupDreamTrumpetClicked;
			_inGameWindow.PowerupFrobscottleClicked -= InGameWindow_PowerupFrobscottleClicked;
			_inGameWindow.PowerupSnozzcumberClicked -= InGameWindow_PowerupSnozzcumberClicked;
			_inGameWindow.RestartClicked -= InGameWindow_RestartClicked;
			_inGameWindow.ExitClicked -= InGameWindow_ExitClicked;
			_inGameWindow.TutorialSkipClicked -= InGameWindow_TutorialSkipClicked;

			_currentPlayer.ResourcesUpdated -= CurrentPlayer_ResourcesUpdated;

			_gameEventSignalScope.GameStartedSignal.RemoveListener(Game_GameStarted);
			_gameEventSignalScope.GameFinishedSignal.RemoveListener(Game_GameFinished);
			_gameEventSignalScope.GameTargetCompletedSignal.RemoveListener(Game_GameTargetCompleted);
			_gameEventSignalScope.GameTargetFailedSignal.RemoveListener(Game_GameTargetFailed);
			_gameEventSignalScope.PlayerMovesCountChangedSignal.RemoveListener(Game_PlayerMovesCountChanged);
			_gameEventSignalScope.PlayerScoresCountChangedSignal.RemoveListener(Game_PlayerScoresCountChanged);
			_gameEventSignalScope.TargetScoresProgressChangedSignal.RemoveListener(Game_TargetScoresProgressChanged);
			_gameEventSignalScope.TargetFloorsProgressChangedSignal.RemoveListener(Game_TargetFloorsProgressChanged);
			_gameEventSignalScope.TargetElementsProgressChangedSignal.RemoveListener(Game_TargetElementsProgressChanged);
			_gameEventSignalScope.InputApprovingAwaitingSignal.RemoveListener(Game_InputApprovingAwaiting);
			_gameEventSignalScope.PowerUpActivationSuccessSignal.RemoveListener(Game_PowerUpActivationSuccess);
			_gameEventSignalScope.PowerUpDeactivationSuccessSignal.RemoveListener(Game_PowerUpDeactivationSuccess);

			// Releases the environment and clears every helper controller and the shared game
			// controller before the references are dropped.
			_environmentController.Release();
			_gameStageController.Clear();
			_gameEmotionalController.Clear();
			_gameSoundController.Clear();
			_gameCharacterController.Clear();
			_gameController.Clear();
			_gameTutorialController.Clear();
			_gameAchievementController.Clear();

			_gameStageController = null;
			_gameSoundController = null;
			_gameEmotionalController = null;
			_gameCharacterController = null;
			_gameAchievementController = null;

			_coreConfigurator = null;
			_environmentController = null;

			_popupLevelTargetNormal = null;
			_popupOutOfMoves = null;
			_inGameWindow = null;
			_popupBoosterPurchase = null;
			_popupQuitLevel = null;
			_popupSynchronization = null;
			_popupLevelCelebration = null;
			_currentPlayer = null;
			_popupGetMoreLives = null;
			_journeyService = null;
			_popupShop = null;
			_popupInformation = null;
		}

		protected override void Activation(AppStateType fromState)
		{
			// Activation is done in a coroutine so that part of it can run a frame later.
			StartCoroutine(ActivationWithDelay());
		}

		private IEnumerator ActivationWithDelay()
		{
			// A new session never starts with a journey change pending from the previous one.
			_isChangeLocation = false;

			// Lays out the window, celebration popup, environment and character before the window
			// is shown. The stage layout waits until after the one-frame yield below.
			UpdateViewOrientation(_screenManager.OrientationType);

			SetupView(_tempModel.Target);

			_uiManager.Show(_inGameWindow);

			yield return null;

			// Recalculates the stage from the panel field only after the window has been visible
			// for a frame. It repeats the view layout as part of UpdateOrientation.
			UpdateOrientation(_screenManager.OrientationType);

			// Shows the goal popup for ShowLevelCelebrationPopupDelay seconds. That coroutine then
			// starts the game.
			StartCoroutine(ShowPopupGoalReinforcementWithDelay(ShowLevelCelebrationPopupDelay));
		}

		/// <summary>
		/// A logged-in player sends an invite. Otherwise the login flow starts.
		/// </summary>
		private void OnLevelFBClicked()
		{
            Player player = _playerModel.CurrentPlayer;

		    if (player.IsLoggedFb)
		    {
				_dataService.FacebookInvite();
		    }
		    else
		    {
                Action_FacebookLogin();               
            }
        }

        /// <summary>
        /// Without a network connection, it shows the NoInternet information popup for one second
        /// and returns before anything is tracked. Otherwise it shows Connecting and hands three
        /// callbacks to LoginFacebook: success, a switch to the synchronization popup, and error.
        /// </summary>
        private void Action_FacebookLogin()
        {
            if (!NetworkService.IsConnect())
            {
                _tempModel.PopupFacebookStateContext = PopupInformationContext.NoInternet;
                _uiManager.Show(_popupInformation);
                StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                return;
            }
            _tempModel.PopupFacebookStateContext = PopupInformationContext.Connecting;
            
            _uiManager.Show(_popupInformation);
          
                _dataService.LoginFacebook(() =>
                {
                    // Success: both waiting popups are hidden, then Connected is shown and
                    // auto-hidden after DelayToShowPopup.
                    _uiManager.Hide(_popupInformation);
                    _uiManager.Hide(_popupSynchronization);
                    
                    _tempModel.PopupFacebookStateContext = PopupInformationContext.Connected;
                    _uiManager.Show(_popupInformation);
                    StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                }, () =>
                   {
                       // Second callback: swaps the connecting popup for the synchronization
                       // popup.
                       _uiManager.Hide(_popupInformation);
                       _uiManager.Show(_popupSynchronization);
                   },
                        errorCode =>
                        {
                            // Error: both waiting popups are hidden, then CouldntConnect is shown
                            // and auto-hidden the same way.
                            _uiManager.Hide(_popupInformation);
                            _uiManager.Hide(_popupSynchronization);
                            _tempModel.PopupFacebookStateContext = PopupInformationContext.CouldntConnect;
                            _uiManager.Show(_popupInformation);
                            StartCoroutine(ShowDelayPopUp(DelayToShowPopup));
                        });
            // Tracked once the login call is issued, on every path except the no-network one.
            _rgAnalyticsService.TrackFB(RgAnalyticsEvents.FConnect, RgAnalyticsEvents.Click);
        }

        /// <summary>
        /// Only hides the information popup after the delay. Callers show it first and set its
        /// context through _tempModel.
        /// </summary>
        private IEnumerator ShowDelayPopUp(float delay)
        {
            yield return new WaitForSeconds(delay);
            _uiManager.Hide(_popupInformation);
        }

        /// <summary>
        /// Each booster button records the selected power in _tempModel and the matching purchase
        /// in _purchaseModel before toggling. Game_InputApprovingAwaiting later reads the selection
        /// to deduct the balance.
        /// </summary>
        private void InGameWindow_PowerupNetClicked()
		{
			_tempModel.SelectedPowerup = TypePower.POWER_UP_NET;
			_purchaseModel.CurrentPurchase = _purchaseModel.PurchaseBoosterNet;
			TogglePowerUp(_tempModel.SelectedPowerup, _purchaseModel.CurrentPurchase);
		}

		private void InGameWindow_PowerupCaseClicked()
		{
			_tempModel.SelectedPowerup = TypePower.POWER_UP_CASE;
			_purchaseModel.CurrentPurchase = _purchaseModel.PurchaseBoosterCase;
			TogglePowerUp(_tempModel.SelectedPowerup, _purchaseModel.CurrentPurchase);
		}

		private void InGameWindow_PowerupDreamTrumpetClicked()
		{
			_tempModel.SelectedPowerup = TypePower.POWER_UP_TRUMPET;
			_purchaseModel.CurrentPurchase = _purchaseModel.PurchaseBoosterDreamTrumpet;
			TogglePowerUp(_tempModel.SelectedPowerup, _purchaseModel.CurrentPurchase);
		}

		private void InGameWindow_PowerupFrobscottleClicked()
		{
			_tempModel.SelectedPowerup = TypePower.POWER_UP_FROBSCOTTLE;
			_purchaseModel.CurrentPurchase = _purchaseModel.PurchaseBoosterFrobscottle;
			TogglePowerUp(_tempModel.SelectedPowerup, _purchaseModel.CurrentPurchase);
		}

		private void InGameWindow_PowerupSnozzcumberClicked()
		{
			_tempModel.SelectedPowerup = TypePower.POWER_UP_SNOZZCUMBER;
			_purchaseModel.CurrentPurchase = _purchaseModel.PurchaseBoosterSnozzcumber;

			TogglePowerUp(_tempModel.SelectedPowerup, _purchaseModel.CurrentPurchase);
		}

		/// <summary>
		/// Checks in order. During the POWER_UP_SET tutorial step, nothing happens. A tutorial
		/// booster during the POWER_UP_BUY step shows the tutorial purchase. No balance with the
		/// tutorial off opens the booster purchase popup. Anything else toggles the power in the
		/// core. Example: zero nets outside a tutorial opens the purchase popup, but with the
		/// tutorial enabled the net is toggled anyway.
		/// </summary>
		private void TogglePowerUp(TypePower typePower, PurchaseBase purchase)
		{
			bool isTutorialBooster = _gameTutorialController.GetTutorialBooster(typePower);
			
			if (_tempModel.TypeTutorial == TypeTutorial.POWER_UP_SET) {
				return;
			}
			else if (isTutorialBooster && (_tempModel.TypeTutorial == TypeTutorial.POWER_UP_BUY))
			{
				_gameTutorialController.ShowTutorialBoosterPurchase(purchase);
				return;
			}
			else if (!_currentPlayer.HasPowerupBalance(typePower) && (!_tempModel.IsTutorialEnabled))
			{
				_purchaseModel.CurrentPurchase = purchase;
				_uiManager.Show(_popupBoosterPurchase);
			}
			else
			{
				_gameController.TogglePowerUp(typePower);
			}
		}

		/// <summary>
		/// Pending popup coroutines are stopped so they cannot fire into the restarted game.
		/// </summary>
		private void InGameWindow_RestartClicked()
		{
			StopAllCoroutines();
			_gameController.RestartGame(0);
		}

		/// <summary>
		/// The quit confirmation, whose quit path takes a life, appears once the moves count
		/// differs from its starting value. Example: with base 20 and current 20, the player leaves
		/// directly after HookLife(false); with current 17, the quit popup is shown.
		/// </summary>
		private void InGameWindow_ExitClicked()
		{
			if (_coreConfigurator.core.target.limitation.currentValue != _coreConfigurator.core.target.limitation.baseValue)
			{
				_uiManager.Show(_popupQuitLevel);
			}
			else
			{
				_dataService.HookLife(false);
				LoadingMap();
			}
		}

		/// <summary>
		/// Fills the score and goal panels from the target. The moves shown fall back to the base
		/// value when the current value is 0. Example: current 0 and base 25 shows 25.
		/// </summary>
		private void SetupView(ITarget target)
		{
			_inGameWindow.SetupPanelScores(target);
			_inGameWindow.SetupPanelsGoals(target);
			TrLimitation limitation = target.limitation;
			int movesCount = limitation.currentValue != 0 ? limitation.currentValue : limitation.baseValue;
			_inGameWindow.SetMovesCount(movesCount);
		}

		/// <summary>
		/// Any start clears IsRestartClicked. A fresh start calls HookLife(true) and rebuilds the
		/// panels; a continued game keeps both as they are. The win, quit, direct exit and
		/// life-losing paths call HookLife(false).
		/// </summary>
		private void Game_GameStarted(ITarget target, bool isContinue)
		{
			_tempModel.IsRestartClicked = false;

			if(!isContinue)
			{
				_dataService.HookLife(true);

				SetupView(target);
			}
		}

		private void Game_GameFinished(ITarget target)
		{
			if (target.complete)
			{
				_soundManager.PlaySfx(AppSounds.WinLevel);

				// Read before SetLevelComplete, so the comparison below can detect whether the
				// completion changed it.
				int lastUnlockLevel = _currentPlayer.LastUnlockLevel;

				_dataService.HookLife(false);
				_dataService.SetLevelComplete(_tempModel.LevelNumber, target);

				// If SetLevelComplete raised LastUnlockLevel, this completion unlocked a new level;
				// a replay or a chapter's locked last level leaves it as it was.
				_tempModel.MapStateContext = _currentPlayer.LastUnlockLevel != lastUnlockLevel
					? MapStateContext.LevelUnlocked
					: MapStateContext.LevelComplete;

				// A location change needs all three checks: the current journey lacks the new last
				// unlocked level, the finished level is the one just before it, and some journey
				// holds it. Example: a journey of levels 1–20, finishing 20 raises it to 21, and a
				// journey exists for 21, so the flag is true. Replaying level 5 gives 5 ≠ 20, so
				// it is false.
				var journeyCurrent = _journeyModel.CurrentJourney;
				_isChangeLocation = !journeyCurrent.HasLevel(_currentPlayer.LastUnlockLevel);

				if (_tempModel.LevelNumber != _currentPlayer.LastUnlockLevel - 1)
				{
					_isChangeLocation = false;
				}

				if (_journeyModel.GetJourneyByNumLevel(_currentPlayer.LastUnlockLevel) == null)
				{
					_isChangeLocation = false;
				}

				// Celebration appears after 2 s and stays 5 s. The result popup follows 1.5 s
				// after that.
				StartCoroutine(ShowPopupLevelCelebrationWithDelay(target,
					ShowLevelCelebrationPopupDelay, ShowLevelCelebrationPopupDuration));
			}
			else
			{
    			_soundManager.PlaySfx(AppSounds.LoseLevel);

				// A loss always returns the map to the current level.
				_tempModel.MapStateContext = MapStateContext.StayOnCurrentLevel;

				switch (_targetState)
				{
					case LevelState.FAIL:
						StartCoroutine(ShowPopupOutOfMovesWithDelay(DelayToShowPopup));
						break;
					case LevelState.NO_MORE_MOVES:
						StartCoroutine(ShowPopupNoMoreMovesWithDelay(DelayToHidePopup));
						break;
				}
			}
		}

		/// <summary>
		/// The life-removal flag is set only after the delay, once the popup is really on screen.
		/// </summary>
		private IEnumerator ShowPopupOutOfMovesWithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			_isRemoveLifes = true;

			_uiManager.Show(_popupOutOfMoves);
		}

		/// <summary>
		/// Here the delay is how long the popup stays visible, not a wait before showing it. The
		/// life is taken immediately, and _isRemoveLifes is cleared so a later out-of-moves hide
		/// cannot take a second one. The result popup follows after DelayToShowPopup.
		/// </summary>
		private IEnumerator ShowPopupNoMoreMovesWithDelay(float delay)
		{
			PopupNoMoreMoves popupNoMoreMoves = _uiManager.NoMoreMovesPopup;
			_uiManager.Show(popupNoMoreMoves);

			_dataService.HookLife(false);
			_dataService.RemoveLife();
			SetLifeNotifications();
			_isRemoveLifes = false;

			yield return new WaitForSeconds(delay);

			_uiManager.Hide(popupNoMoreMoves);

			StartCoroutine(ShowPopupLevelTargetWithDelay(_tempModel.Target, DelayToShowPopup));
		}

		private IEnumerator ShowPopupLevelCelebrationWithDelay(ITarget target, float delayToShow, float delayToHide)
		{
			yield return new WaitForSeconds(delayToShow);

			_uiManager.Show(_popupLevelCelebration);

			yield return new WaitForSeconds(delayToHide);

			_uiManager.Hide(_popupLevelCelebration);

			StartCoroutine(ShowPopupLevelTargetWithDelay(target, ShowLevelCompletePopupDelay));
		}

		/// <summary>
		/// Chooses LevelComplete or LevelFail from target.complete and stores both the context and
		/// the target in _tempModel before showing the result popup.
		/// </summary>
		private IEnumerator ShowPopupLevelTargetWithDelay(ITarget target, float delay)
		{
			yield return new WaitForSeconds(delay);

			PopupLevelTargetContext contextType = target.complete
				? PopupLevelTargetContext.LevelComplete
				: PopupLevelTargetContext.LevelFail;

			_tempModel.PopupLevelTargetContext = contextType;
			_tempModel.Target = target;

			_uiManager.Show(_popupLevelTargetNormal);
		}

		/// <summary>
		/// Resets target progress first, so every start from activation or retry begins with empty
		/// progress. It then shows the goal popup, waits hideDelay, hides it and calls StartGame.
		/// </summary>
		private IEnumerator ShowPopupGoalReinforcementWithDelay(float hideDelay)
		{
			_tempModel.Target.resetProgress();

			PopupGoalReinforcement popupGoalReinforcement = _uiManager.GoalReinforcementPopup;

			popupGoalReinforcement.Setup(_tempModel.Target);
			_uiManager.Show(popupGoalReinforcement);

			yield return new WaitForSeconds(hideDelay);

			_uiManager.Hide(popupGoalReinforcement);

			_gameController.StartGame();
		}

		private void Game_GameTargetCompleted(ITarget target, LevelState targetState)
		{
			// Kept for Game_GameFinished, which uses it to pick the loss popup. FIREWORK
			// additionally plays the character's high five.
			_targetState = targetState;

			if (targetState == LevelState.FIREWORK)
			{
				_gameCharacterController.PlayHighFive();
			}
		}

		private void Game_GameTargetFailed(ITarget target, LevelState targetState)
		{
			_targetState = targetState;
		}

		private void Game_PlayerMovesCountChanged(int movesCount, int deltaCount, MovesChangeType changeType)
		{
			_inGameWindow.SetMovesCount(movesCount);
      }

		private void Game_PlayerScoresCountChanged(int scoresCount, bool isStarsChecked, List<int> starsCheckedIndexes, bool starsSuccess)
		{
			_inGameWindow.SetScoresCount(scoresCount, isStarsChecked, starsCheckedIndexes, starsSuccess);
		}

		private void Game_TargetScoresProgressChanged(int scores, TrSetting targetProgress)
		{
			_inGameWindow.SetScoresProgress(targetProgress);
		}

		private void Game_TargetFloorsProgressChanged(GSubstrate substrate, TrSetting targetProgress)
		{
			_inGameWindow.SetFloorsProgress(substrate, targetProgress);
		}

		/// <summary>
		/// The trail is emitted at once from the element to its goal panel, while the panel's own
		/// progress update is deferred 0.9 s in a coroutine.
		/// </summary>
		private void Game_TargetElementsProgressChanged(GElement element, TrSetting targetProgress)
		{
			StartCoroutine(SetElementsProgress(element, targetProgress));

			Vector2 targetPosition = _inGameWindow.FindGoalPosition(targetProgress, _screenManager.OrientationType);
			// Converts the core cell to game-camera world space, then to viewport space (0..1),
			// then to HUD-camera world space with z 0. Example: an element at the screen centre
			// has viewport (0.5, 0.5) and lands at the HUD camera's centre.
			Vector2 worldPosition = _gameController.GetCoordWorldPosition(element.position);
			Vector3 viewportPoint = new Vector3(worldPosition.x, worldPosition.y, 0.0f);
			viewportPoint = _camera.WorldToViewportPoint(viewportPoint);
			viewportPoint = _inGameWindow.GetCameraHUD().ViewportToWorldPoint(viewportPoint);
			worldPosition.x = viewportPoint.x;
			worldPosition.y = viewportPoint.y;
			Color32 trailColor = GetGoalTrailColor(element);

			_goalTrailSystem.GetComponent<GoalTrailSystem>().Emite(worldPosition, targetPosition, trailColor);
		}

		private IEnumerator SetElementsProgress(GElement element, TrSetting targetProgress)
		{
			yield return new WaitForSeconds(0.9f);

			_inGameWindow.SetElementsProgress(element, targetProgress);
		}

		/// <summary>
		/// Black is returned for any jewel colour not listed and for any element type other than
		/// JEWEL or GRAB. Jewel colours are compared as bytes against TypeColor.
		/// </summary>
		private Color32 GetGoalTrailColor(GElement element)
		{
			Color32 color = Color.black;

			if (element.type == TypeElement.JEWEL)
			{
				switch (element.color)
				{
					case (byte) TypeColor.COLOR_BLUE:
						color = _colorProvider.GoalTrailBlueColor;
						break;
					case (byte) TypeColor.COLOR_GREEN:
						color = _colorProvider.GoalTrailGreenColor;
						break;
					case (byte) TypeColor.COLOR_ORANGE:
						color = _colorProvider.GoalTrailOrangeColor;
						break;
					case (byte) TypeColor.COLOR_PINK:
						color = _colorProvider.GoalTrailPinkColor;
						break;
					case (byte) TypeColor.COLOR_PURPLE:
						color = _colorProvider.GoalTrailPurpleColor;
						break;
					case (byte) TypeColor.COLOR_YELLOW:
						color = _colorProvider.GoalTrailYellowColor;
						break;
				}
			}
			else if (element.type == TypeElement.GRAB)
			{
				color = _colorProvider.GoalTrailGrabColor;
			}

			return color;
		}

		/// <summary>
		/// Deducts and reports the balance of the currently selected power, then resets the
		/// selection to NO_POWER before syncing boosters through UpdatePowerUps. Swap, net, trumpet
		/// and case inputs are approved at once. Frobscottle and snozzcumber pass ApproveInput to
		/// the character animation as its callback. Other input types are not approved here.
		/// </summary>
		private void Game_InputApprovingAwaiting(CoreInputType typeInput)
		{
			_currentPlayer.DedactedPowerupBalance(_tempModel.SelectedPowerup);

			_rgAnalyticsService.SetPowerupCount(_tempModel.SelectedPowerup);
			
			_tempModel.SelectedPowerup = TypePower.NO_POWER;

			_dataService.UpdatePowerUps(null, null);

			switch (typeInput)
			{
				case CoreInputType.Swap:
				case CoreInputType.NetPowerUp:
				case CoreInputType.DreamTrumpetPowerUp:
				case CoreInputType.CasePowerUp:
					_gameController.ApproveInput();
					break;
				case CoreInputType.FrobscottlePowerUp:
					_gameCharacterController.PlayFrobbscottle(_gameController.ApproveInput);
					break;
				case CoreInputType.SnozzcumberPowerUp:
					_gameCharacterController.PlaySnozzcumber(_gameController.ApproveInput);
					break;
			}
		}

		private void Game_PowerUpActivationSuccess(TypePower typePower, bool isActivated, bool needValidate)
		{
			// Only net and trumpet play the character's selection reaction.
			if (typePower == TypePower.POWER_UP_NET || typePower == TypePower.POWER_UP_TRUMPET)
			{
				_gameCharacterController.PlayPowerUpSelected();
			}

			// The localized hint text and panel highlight are shown only when the power became
			// active.
			if (isActivated)
			{
				string text = _localizationManager.GetLocalizateText(AppLocalisation.GetBoosterHintKey(typePower));

				_inGameWindow.SetHintsPanelsText(text);
				_inGameWindow.SetPowerupsHintPanelsVisible(true);
				_inGameWindow.SetPowerupsPanelsActivation(typePower, true);
			}
		}

		/// <summary>
		/// Clearing the selection here keeps a later input approval from deducting a power that was
		/// switched off.
		/// </summary>
		private void Game_PowerUpDeactivationSuccess(TypePower typePower)
		{
			_tempModel.SelectedPowerup = TypePower.NO_POWER;

			_inGameWindow.SetPowerupsHintPanelsVisible(false);
			_inGameWindow.SetPowerupsPanelsActivation(typePower, false);
		}

		/// <summary>
		/// Returns when there is no current player. With zero lives it plays the lose sound and
		/// offers the refill at its price. Otherwise it replays through the goal popup.
		/// </summary>
		private void PopupLevelTarget_RetryClicked()
		{
			if (_currentPlayer == null)
			{
				return;
			}

			if (_currentPlayer.AmountLives == 0)
			{   
				_soundManager.PlaySfx(AppSounds.LoseLevel);
				_popupGetMoreLives.Setup(_currentPlayer, _purchaseModel.PurchaseLivesRefill.Price);
				_uiManager.Show(_popupGetMoreLives);
				return;
			}

			StartCoroutine(ShowPopupGoalReinforcementWithDelay(ShowLevelCelebrationPopupDelay));
		}

		/// <summary>
		/// Closing the lives offer returns the player to the result popup.
		/// </summary>
		private void PopupGetLives_CloseClicked()
		{
			_uiManager.Show(_popupLevelTargetNormal);
		}

		private void PopupLevelTarget_NextClicked()
		{
			LoadingMap();
		}

		private void PopupLevelTarget_CloseClicked()
		{
			if (_tempModel == null)
			{
				return;
			}

			_tempModel.MapStateContext = MapStateContext.StayOnCurrentLevel;
			LoadingMap();
		}

		/// <summary>
		/// Any hide of the result popup leads to the map on the current level, except when
		/// IsRestartClicked is set. That flag is consumed here, and Game_GameStarted also clears
		/// it.
		/// </summary>
		private void PopupLevelTarget_Hiding()
		{
			if (_tempModel == null)
			{
				return;
			}

			if (_tempModel.IsRestartClicked == true)
			{
				_tempModel.IsRestartClicked = false;
				return;
			}

			_tempModel.MapStateContext = MapStateContext.StayOnCurrentLevel;

			LoadingMap();
		}

		/// <summary>
		/// Quitting after moves have changed takes a life, schedules life notifications, reports
		/// the level with its star count and returns to the current level on the map.
		/// </summary>
		private void PopupQuitLevel_QuitClicked()
		{
			_dataService.HookLife(false);
			_dataService.RemoveLife();
			SetLifeNotifications();
			_rgAnalyticsService.TrackLevelResult(_tempModel.LevelNumber, _tempModel.Target.getStarsCount());
			_tempModel.MapStateContext = MapStateContext.StayOnCurrentLevel;
			_uiManager.Hide(_popupQuitLevel);
			LoadingMap();
		}

		private void PopupOutOfMoves_BuyMovesClicked()
		{
			_purchaseModel.CurrentPurchase = _purchaseModel.PurchaseExtraMoves;
			_purchaseService.BuyExtraMoves(OnSucessExtraMoves);
		}

		/// <summary>
		/// On success, the game continues from where it stopped. On failure, a connected device
		/// opens the shop, which returns to out-of-moves. An offline device shows NoInternetStore
		/// for DelayToHidePopup. Every branch hides the out-of-moves popup, and
		/// PopupOutOfMoves_Hided then decides whether a life is taken.
		/// </summary>
		private void OnSucessExtraMoves(bool isSuccess)
		{
			if (isSuccess)
			{
				_uiManager.Hide(_popupOutOfMoves);
				_gameController.ContinueGame(1f);
				_purchaseModel.IsPurchaseSuccessful = isSuccess;
			}
			else
			{
				if (NetworkService.IsConnect())
				{
					_uiManager.Hide(_popupOutOfMoves);
					_popupShop.SetPrevPopup(_popupOutOfMoves);
					_uiManager.Show(_popupShop);
				}
				else
				{
					_uiManager.Hide(_popupOutOfMoves);
					_tempModel.PopupFacebookStateContext = PopupInformationContext.NoInternetStore;
					_popupInformation.SetPrevPopup(_popupOutOfMoves);
					_uiManager.Show(_popupInformation);
					_uiManager.HidePopupDelay(_popupInformation, DelayToHidePopup);
				}
			}
		}

		private void PopupOutOfMoves_CloseClicked()
		{
			_uiManager.Hide(_popupOutOfMoves);
		}

		/// <summary>
		/// IsBuySteps makes this one hide skip life removal and clears itself. Otherwise, if the
		/// popup was shown by the loss path, one life is taken and the result popup follows.
		/// </summary>
		private void PopupOutOfMoves_Hided()
		{
			if (_tempModel.IsBuySteps)
			{
				_tempModel.IsBuySteps = false;
				return;
			}

			if (_isRemoveLifes)
			{
				_isRemoveLifes = false;
				_dataService.HookLife(false);
				_dataService.RemoveLife();
				SetLifeNotifications();
				StartCoroutine(ShowPopupLevelTargetWithDelay(_tempModel.Target, DelayToShowPopup));
			}
		}

		protected override void UpdateOrientation(ScreenOrientationType type)
		{
			UpdateViewOrientation(type);
			UpdateStageOrientation(type);
		}

		private void UpdateViewOrientation(ScreenOrientationType type)
		{
			_inGameWindow.UpdateOrientation(type);

			_popupLevelCelebration.UpdateOrientation(type);

			_environmentController.UpdateOrientation(type);

			_gameCharacterController.PlaceCharacter(_environmentController.CharacterGizmo);
		}

		/// <summary>
		/// The stage is fitted to the panel field of the given orientation, using its anchor gizmo
		/// and canvas width.
		/// </summary>
		private void UpdateStageOrientation(ScreenOrientationType type)
		{
			PanelField panel = _inGameWindow.GetPanelField(type);

			_gameStageController.Recalculate(panel.AnchorGizmo, panel.CanvasSizeX());
		}

		/// <summary>
		/// The palette indent is reset even when there is no player. Without a location change, the
		/// journey is the one of the played level; with one, it is the journey of the last unlocked
		/// level. A change into a journey that has a location sets the map context to None.
		/// </summary>
		public void LoadingMap()
		{
			PaletteConfig.COLOR_PALETTE_INDENT = 0;

			if (_currentPlayer == null)
			{
				return;
			}

			Journey journey;

			if (_isChangeLocation == false)
			{
				journey = _journeyModel.GetJourneyByNumLevel(_tempModel.LevelNumber);
			}
			else
			{
				journey = _journeyModel.GetJourneyByNumLevel(_playerModel.CurrentPlayer.LastUnlockLevel);
			}

			if (_isChangeLocation && _journeyService.HasLocation(journey))
			{
				_tempModel.MapStateContext = MapStateContext.None;
			}

			_journeyModel.SelectedJourney = journey;
			_stateManager.Activate(_stateManager.LoadingMapState);
		}

		/// <summary>
		/// Nothing is scheduled at full lives. The first notification fires when the next life
		/// arrives: a refill 20 minutes ahead gives 1,200,000 ms. Below 4 lives, a second
		/// notification is scheduled for the full refill.
		/// </summary>
		private void SetLifeNotifications()
		{
			if (_playerModel.CurrentPlayer.AmountLives == Player.MaxLives)
			{
				return;
			}

			string message = _localizationManager.GetLocalizateText(AppLocalisation.PushLifeRifill);

			DateTime lifeOfTime = _playerModel.CurrentPlayer.UpdateTimerAndAmountLifes();
			DateTime timeNow = _playerModel.CurrentPlayer.GetDateTimeNow();

			TimeSpan timePushNotificationOfTime = lifeOfTime - timeNow;
			long lifePushTime = (long)timePushNotificationOfTime.TotalMilliseconds;

			_notificationService.SendNotification(message, lifePushTime, string.Empty, "app_icon.png"
			, string.Empty, string.Empty, string.Empty);

			if (_playerModel.CurrentPlayer.AmountLives < 4)
			{
				message = _localizationManager.GetLocalizateText(AppLocalisation.PushLifeFull);
				lifePushTime = _playerModel.CurrentPlayer.TimeToFullRefillLives - _playerModel.CurrentPlayer.GetCurrentTime();

				_notificationService.SendNotification(message, lifePushTime, string.Empty, "app_icon.png"
				, string.Empty, string.Empty, string.Empty);
			}
		}

		/// <summary>
		/// Shows the coin balance as plain integer text, for example 1500 becomes "1500".
		/// </summary>
		private void CurrentPlayer_ResourcesUpdated()
		{
			PanelCoins panelCoins = _inGameWindow.PanelCoins;
			string text = _currentPlayer.AmountCoins.ToString();

			panelCoins.SetBalanceText(text);
		}

		/// <summary>
		/// Skipping advances the tutorial by one step through the game controller.
		/// </summary>
		private void InGameWindow_TutorialSkipClicked()
		{
			_gameController.ChangeTutorialStep();
		}
	}
}
