using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Data.Types.Enum.Input;

using Modules.Game.Core.Mediator.Base;

using m3core.v3.api;
using m3core.v3.cmp;

using System.Collections.Generic;

namespace Modules.Game.Core.Mediator.Game
{
    /// <summary>
    /// Hands each event signal on to the next action, so a round runs from the first fill through
    /// input, packets, fill, matches and turns to its end. GameActionMediator then maps each
    /// action to its command or task.
    /// The transitions are worked out from the signal pairs, the commands they start and the
    /// chain the rules engine's own bot plays (activate matches, fill and match again until
    /// nothing matches, find the possible steps, shuffle when there are none).
    /// </summary>
    public class GameEventMediator : MediatorBase
    {
        public GameEventMediator(GameContext gameContext) : base(gameContext)
        { }

        /// <summary>
        /// Subscribes every handler once; Release removes the same set.
        /// </summary>
        public override void Initialize()
        {
            _fillProcessSuccessSignal.AddListener(FillProcessSuccess);
            _fillHandlingSuccessSignal.AddListener(FillHandlingSuccess);
            _matchesProcessSuccessSignal.AddListener(MatchesProcessSuccess);
            _packagesHandlingSuccessSignal.AddListener(PackagesHandlingSuccess);
            _gameStillPlayingSignal.AddListener(GameStillPlaying);
            _gameSuccessCompletionSignal.AddListener(GameSuccessCompletion);
            _gameFailureCompletionSignal.AddListener(GameFailureCompletion);
            _fireworksProcessSuccessSignal.AddListener(FireworksProcessSuccess);
            _boostersProcessSuccessSignal.AddListener(BoostersProcessSuccess);
            _possibleStepsProcessSuccessSignal.AddListener(PossibleStepsProcessSuccess);
            _shuffleProcessSuccessSignal.AddListener(ShuffleProcessSuccess);
            _shuffleHandlingSuccessSignal.AddListener(ShuffleHandlingSuccess);
            _inputSelectionValidationSuccessSignal.AddListener(InputSelectionValidationSuccess);
            _inputSelectionChangedSignal.AddListener(InputSelectionChanged);
            _inputSelectionApprovingSuccessSignal.AddListener(InputSelectionApprovingSuccess);
            _inputProcessSuccessSignal.AddListener(InputProcessSuccess);
            _inputHandlingSuccessSignal.AddListener(InputHandlingSuccess);
            _tutorialStepChangedSignal.AddListener(TutorialStepChanged);
        }

        public override void Release()
        {
            _fillProcessSuccessSignal.RemoveListener(FillProcessSuccess);
            _fillHandlingSuccessSignal.RemoveListener(FillHandlingSuccess);
            _matchesProcessSuccessSignal.RemoveListener(MatchesProcessSuccess);
            _packagesHandlingSuccessSignal.RemoveListener(PackagesHandlingSuccess);
            _gameStillPlayingSignal.RemoveListener(GameStillPlaying);
            _gameSuccessCompletionSignal.RemoveListener(GameSuccessCompletion);
            _gameFailureCompletionSignal.RemoveListener(GameFailureCompletion);
            _fireworksProcessSuccessSignal.RemoveListener(FireworksProcessSuccess);
            _boostersProcessSuccessSignal.RemoveListener(BoostersProcessSuccess);
            _possibleStepsProcessSuccessSignal.RemoveListener(PossibleStepsProcessSuccess);
            _shuffleProcessSuccessSignal.RemoveListener(ShuffleProcessSuccess);
            _shuffleHandlingSuccessSignal.RemoveListener(ShuffleHandlingSuccess);
            _inputSelectionValidationSuccessSignal.RemoveListener(InputSelectionValidationSuccess);
            _inputSelectionChangedSignal.RemoveListener(InputSelectionChanged);
            _inputSelectionApprovingSuccessSignal.RemoveListener(InputSelectionApprovingSuccess);
            _inputProcessSuccessSignal.RemoveListener(InputProcessSuccess);
            _inputHandlingSuccessSignal.RemoveListener(InputHandlingSuccess);
            _tutorialStepChangedSignal.RemoveListener(TutorialStepChanged);
        }

        #region CASCADE

        /// <summary>
        /// A fill with no movements goes straight on to the matches: the fill task completes only
        /// when an element lands, so it must not start with nothing to move.
        /// </summary>
        private void FillProcessSuccess(CoreFillPacket packet)
        {
            var fillInstructions = packet.FillInstructions;
            if (fillInstructions != null && fillInstructions.Count > 0)
            {
                _handleFillSignal.Dispatch(fillInstructions);
            }
            else
            {
                _processMatchesSignal.Dispatch();
            }
        }

        private void FillHandlingSuccess()
        {
            _processMatchesSignal.Dispatch();
        }

        /// <summary>
        /// Matches are played and the field refilled; once nothing matches, the target decides
        /// whether the round goes on.
        /// </summary>
        private void MatchesProcessSuccess(CorePackagesPacket packet)
        {
            if (HasPackages(packet.Packages))
            {
                _handlePackagesSignal.Dispatch(packet.Packages);
            }
            else
            {
                _checkGameTargetStateSignal.Dispatch();
            }
        }

        private void PackagesHandlingSuccess()
        {
            _processFillSignal.Dispatch();
        }

        #endregion

        #region TARGET

        private void GameStillPlaying(List<IPackage> packages)
        {
            _processPossibleStepsSignal.Dispatch();
        }

        /// <summary>
        /// A target met with moves left turns them into boosters first (fireworks); each fireworks
        /// step runs the cascade and comes back here until none is left.
        /// </summary>
        private void GameSuccessCompletion(List<IPackage> packages)
        {
            if (_gameStateModel.NeedFireworks)
            {
                _processFireworksSignal.Dispatch();
            }
            else
            {
                _finishGameSignal.Dispatch();
            }
        }

        private void GameFailureCompletion(List<IPackage> packages, bool isRepeated)
        {
            _finishGameSignal.Dispatch();
        }

        /// <summary>
        /// With no moves left to convert, the boosters still on the field are set off.
        /// </summary>
        private void FireworksProcessSuccess(CorePackagesPacket packet)
        {
            if (HasPackages(packet.Packages))
            {
                _handlePackagesSignal.Dispatch(packet.Packages);
            }
            else
            {
                _processBoostersSignal.Dispatch();
            }
        }

        /// <summary>
        /// Once no booster is left to set off, the round is over.
        /// </summary>
        private void BoostersProcessSuccess(CorePackagesPacket packet)
        {
            if (HasPackages(packet.Packages))
            {
                _handlePackagesSignal.Dispatch(packet.Packages);
            }
            else
            {
                _finishGameSignal.Dispatch();
            }
        }

        #endregion

        #region STEPS

        /// <summary>
        /// With a possible step the player takes the turn; with none the field is shuffled.
        /// </summary>
        private void PossibleStepsProcessSuccess(CorePossibleStepsPacket packet)
        {
            var possibleSteps = packet.PossibleSteps;
            if (possibleSteps != null && possibleSteps.Count > 0)
            {
                // The idle time for the hints counts from the start of the turn.
                _updatePlayerActivitySignal.Dispatch();
                _startPlayerTurnSignal.Dispatch(possibleSteps);
            }
            else
            {
                _processShuffleSignal.Dispatch();
            }
        }

        /// <summary>
        /// A shuffle the core cannot make leaves the level without moves, which the target check
        /// reports as a failure.
        /// </summary>
        private void ShuffleProcessSuccess(CoreShufflePacket packet)
        {
            if (packet.IsPossibleShuffle)
            {
                _handleShuffleSignal.Dispatch(packet.ShuffleElements);
            }
            else
            {
                _checkGameTargetStateSignal.Dispatch();
            }
        }

        private void ShuffleHandlingSuccess()
        {
            _processMatchesSignal.Dispatch();
        }

        #endregion

        #region INPUT

        /// <summary>
        /// A valid swap needs no confirmation, so it is approved at once; a power-up shows what its
        /// valid selection will affect and waits for the approval the view asks for.
        /// </summary>
        private void InputSelectionValidationSuccess(CoreInputType inputType, bool isValid)
        {
            if (!isValid)
            {
                return;
            }

            if (inputType == CoreInputType.Swap)
            {
                _approveInputSelectionSignal.Dispatch(true);
            }
            else
            {
                _highlightPowerUpAffectSignal.Dispatch();
            }
        }

        private void InputSelectionChanged()
        {
            _updatePlayerActivitySignal.Dispatch();
        }

        /// <summary>
        /// An approved selection goes to the core with the game in control; a rejected one is
        /// dropped and the player goes on.
        /// </summary>
        private void InputSelectionApprovingSuccess(int[] inputIds, PVector2[] inputCoords, CoreInputType inputType, bool isApproved)
        {
            if (isApproved)
            {
                _changeGameControlSignal.Dispatch(GameControlType.Game);
                _processInputSignal.Dispatch(inputIds, inputCoords, inputType);
            }
            else
            {
                ReturnControlToPlayer();
            }
        }

        /// <summary>
        /// A swap the core refuses (neither played nor idle) starts no handling, so the player
        /// gets the turn back here.
        /// </summary>
        private void InputProcessSuccess(CoreInputPacket packet)
        {
            var inputResult = packet.InputResult;
            var isHandled = packet.InputType != CoreInputType.Swap ||
                            inputResult == m3core.v3.type.TypeInputResult.CORRECT ||
                            inputResult == m3core.v3.type.TypeInputResult.IDLING;
            if (isHandled)
            {
                _handleInputSignal.Dispatch(packet.InputIds, packet.InputCoords, packet.InputType, inputResult);
            }
            else
            {
                ReturnControlToPlayer();
            }
        }

        /// <summary>
        /// A played swap ends the turn (the core has taken the move) and the matches run; an idle
        /// swap has been swapped back and the same turn goes on. A used power-up is spent and
        /// its packages run through the matches.
        /// </summary>
        private void InputHandlingSuccess(CoreInputType inputType, bool isSuccess)
        {
            if (inputType == CoreInputType.Swap)
            {
                if (isSuccess)
                {
                    _endPlayerTurnSignal.Dispatch();
                    _processMatchesSignal.Dispatch();
                }
                else
                {
                    ReturnControlToPlayer();
                }
            }
            else
            {
                _deactivatePowerUpSignal.Dispatch();
                _processMatchesSignal.Dispatch();
            }
        }

        #endregion

        #region TUTORIAL

        /// <summary>
        /// A step changed within the turn (a hint skipped, a booster bought or enabled): while the
        /// tutorial goes on, its next step starts at once, as a new turn would start it.
        /// </summary>
        private void TutorialStepChanged(int turnNumber, bool needContinueTutorial, m3core.v3.game.cmp.SGTutorial tutorialStep)
        {
            if (needContinueTutorial)
            {
                _startTutorialStepSignal.Dispatch();
            }
        }

        #endregion

        #region Helpers

        private void ReturnControlToPlayer()
        {
            _resetInputSelectionSignal.Dispatch();
            _changeGameControlSignal.Dispatch(GameControlType.Player);
        }

        private static bool HasPackages(List<IPackage> packages)
        {
            return packages != null && packages.Count > 0;
        }

        #endregion
    }
}
