/*
 * Routes game signals to the code that acts on them. Initialize subscribes one private handler to
 * each signal and Release unsubscribes the same handlers. Each handler does one of two things with
 * its payload. It either passes the payload unchanged to a command's Execute, or asks the task
 * provider service for a task built from that payload and gives the task to the task manager
 * service to start. The signals, commands and both services are fields this class uses but does
 * not declare, and the GameContext handed to the constructor goes to MediatorBase. Handlers
 * receive signals only between Initialize and Release.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.VO.Initialize;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Data.Types.Enum.Highlight;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.Data.Types.Enum.Player;

using Modules.Game.Core.Mediator.Base;

using m3core.v3.api;
using m3core.v3.cmp;
using m3core.v3.game.api;
using m3core.v3.game.cmp;

using m3core.v3.type;

using System.Collections.Generic;

namespace Modules.Game.Core.Mediator.Game
{
    public class GameActionMediator : MediatorBase
    {
        /// <summary>
        /// The constructor only hands the context to the base class and subscribes nothing, so
        /// signals fired before Initialize reach none of these handlers.
        /// </summary>
        public GameActionMediator(GameContext gameContext) : base(gameContext)
        { }

        /// <summary>
        /// Subscribes all 44 handlers, one per signal. Every AddListener here has a matching
        /// RemoveListener in Release. A new signal must be added to both methods, or its handler
        /// stays attached after Release or never gets attached.
        /// </summary>
        public override void Initialize()
        {
            _initializeGameSignal.AddListener(InitializeGame);
            _startGameSignal.AddListener(StartGame);
            _startGamePlaySignal.AddListener(StartGamePlay);
            _continueGameSignal.AddListener(ContinueGame);
            _finishGameSignal.AddListener(FinishGame);
            _resetGameSignal.AddListener(ResetGame);
            _releaseGameSignal.AddListener(ReleaseGame);
            _changeGameStateSignal.AddListener(ChangeGameState);
            _changeGameControlSignal.AddListener(ChangeGameControl);
            _checkGameTargetStateSignal.AddListener(CheckGameTargetState);
            _startPlayerTurnSignal.AddListener(StartPlayerTurn);
            _endPlayerTurnSignal.AddListener(EndPlayerTurn);
            _changePlayerMovesSignal.AddListener(ChangePlayerMoves);
            _addPlayerExtraMovesSignal.AddListener(AddPlayerExtraMoves);
            _changePlayerScoresSignal.AddListener(ChangePlayerScores);
            _activatePowerUpSignal.AddListener(ActivatePowerUp);
            _deactivatePowerUpSignal.AddListener(DeactivatePowerUp);
            _trySelectInputSignal.AddListener(TrySelectInput);
            _approveInputSelectionSignal.AddListener(ApproveInputSelection);
            _resetInputSelectionSignal.AddListener(ResetInputSelection);
            _processFillSignal.AddListener(ProcessFill);
            _processMatchesSignal.AddListener(ProcessMatches);
            _processBoostersSignal.AddListener(ProcessBoosters);
            _processFireworksSignal.AddListener(ProcessFireworks);
            _processInputSignal.AddListener(ProcessInput);
            _processPossibleStepsSignal.AddListener(ProcessPossibleSteps);
            _processShuffleSignal.AddListener(ProcessShuffle);
            _handleFillSignal.AddListener(HandleFill);
            _handleInputSignal.AddListener(HandleInput);
            _handleShuffleSignal.AddListener(HandleShuffle);
            _handlePackagesSignal.AddListener(HandlePackages);
            _handleMatchHintSignal.AddListener(HandleMatchHint);
            _handleTutorialHintSignal.AddListener(HandleTutorialHint);
            _updateTargetScoresProgressSignal.AddListener(UpdateTargetScoresProgress);
            _updateTargetFloorsProgressSignal.AddListener(UpdateTargetFloorsProgress);
            _updateTargetElementsProgressSignal.AddListener(UpdateTargetElementsProgress);
            _highlightPowerUpAffectSignal.AddListener(HighlightPowerUpAffect);
            _changeHighlightSignal.AddListener(ChangeHighlight);
            _updatePlayerActivitySignal.AddListener(UpdatePlayerActivity);
            // The field is spelled _startTutorialSingal where it is declared, and Release uses the
            // same spelling, so a rename has to change both places.
            _startTutorialSingal.AddListener(StartTutorial);
            _startTutorialStepSignal.AddListener(StartTutorialStep);
            _endTutorialStepSignal.AddListener(EndTutorialStep);
            _changeTutorialStepSignal.AddListener(ChangeTutorialStep);
            _highlightTutorialHintsSignal.AddListener(HighlightTutorialHints);
        }

        /// <summary>
        /// Removes exactly the handlers Initialize added, in the same order and one for one. After
        /// this runs, firing any of these signals no longer reaches this mediator.
        /// </summary>
        public override void Release()
        {
            _initializeGameSignal.RemoveListener(InitializeGame);
            _startGameSignal.RemoveListener(StartGame);
            _startGamePlaySignal.RemoveListener(StartGamePlay);
            _continueGameSignal.RemoveListener(ContinueGame);
            _finishGameSignal.RemoveListener(FinishGame);
            _resetGameSignal.RemoveListener(ResetGame);
            _releaseGameSignal.RemoveListener(ReleaseGame);
            _changeGameStateSignal.RemoveListener(ChangeGameState);
            _changeGameControlSignal.RemoveListener(ChangeGameControl);
            _checkGameTargetStateSignal.RemoveListener(CheckGameTargetState);
            _startPlayerTurnSignal.RemoveListener(StartPlayerTurn);
            _endPlayerTurnSignal.RemoveListener(EndPlayerTurn);
            _changePlayerMovesSignal.RemoveListener(ChangePlayerMoves);
            _addPlayerExtraMovesSignal.RemoveListener(AddPlayerExtraMoves);
            _changePlayerScoresSignal.RemoveListener(ChangePlayerScores);
            _activatePowerUpSignal.RemoveListener(ActivatePowerUp);
            _deactivatePowerUpSignal.RemoveListener(DeactivatePowerUp);
            _trySelectInputSignal.RemoveListener(TrySelectInput);
            _approveInputSelectionSignal.RemoveListener(ApproveInputSelection);
            _resetInputSelectionSignal.RemoveListener(ResetInputSelection);
            _processFillSignal.RemoveListener(ProcessFill);
            _processMatchesSignal.RemoveListener(ProcessMatches);
            _processBoostersSignal.RemoveListener(ProcessBoosters);
            _processFireworksSignal.RemoveListener(ProcessFireworks);
            _processInputSignal.RemoveListener(ProcessInput);
            _processPossibleStepsSignal.RemoveListener(ProcessPossibleSteps);
            _processShuffleSignal.RemoveListener(ProcessShuffle);
            _handleFillSignal.RemoveListener(HandleFill);
            _handleInputSignal.RemoveListener(HandleInput);
            _handleShuffleSignal.RemoveListener(HandleShuffle);
            _handlePackagesSignal.RemoveListener(HandlePackages);
            _handleMatchHintSignal.RemoveListener(HandleMatchHint);
            _handleTutorialHintSignal.RemoveListener(HandleTutorialHint);
            _updateTargetScoresProgressSignal.RemoveListener(UpdateTargetScoresProgress);
            _updateTargetFloorsProgressSignal.RemoveListener(UpdateTargetFloorsProgress);
            _updateTargetElementsProgressSignal.RemoveListener(UpdateTargetElementsProgress);
            _highlightPowerUpAffectSignal.RemoveListener(HighlightPowerUpAffect);
            _changeHighlightSignal.RemoveListener(ChangeHighlight);
            _updatePlayerActivitySignal.RemoveListener(UpdatePlayerActivity);
            _startTutorialSingal.RemoveListener(StartTutorial);
            _startTutorialStepSignal.RemoveListener(StartTutorialStep);
            _endTutorialStepSignal.RemoveListener(EndTutorialStep);
            _changeTutorialStepSignal.RemoveListener(ChangeTutorialStep);
            _highlightTutorialHintsSignal.RemoveListener(HighlightTutorialHints);
        }

        #region CYCLE

        /// <summary>
        /// The lifecycle handlers in this region forward to commands, except StartGamePlay. Each
        /// passes its signal arguments through untouched, so validation of the payload, delays and
        /// states is up to the commands.
        /// </summary>
        private void InitializeGame(InitializeGameVO payload)
        {
            _initializeGameCommand.Execute(payload);
        }

        private void StartGame(float delay)
        {
            _startGameCommand.Execute(delay);
        }

        /// <summary>
        /// Unlike StartGame and ContinueGame, which run commands, gameplay start is built as a task
        /// from isContinue and delay and then started by the task manager. The same handler serves
        /// both a fresh start and a continue, told apart only by the flag.
        /// </summary>
        private void StartGamePlay(bool isContinue, float delay)
        {
            var startGamePlayTask = _taskProviderService.GetStartGamePlayTask(isContinue, delay);
            _taskManagerService.Start(startGamePlayTask);
        }

        private void ContinueGame(float delay)
        {
            _continueGameCommand.Execute(delay);
        }

        private void FinishGame()
        {
            _finishGameCommand.Execute();
        }

        private void ResetGame()
        {
            _resetGameCommand.Execute();
        }

        private void ReleaseGame()
        {
            _releaseGameCommand.Execute();
        }

        /// <summary>
        /// The requested state goes straight to the command, and this mediator keeps no copy of the
        /// current state.
        /// </summary>
        private void ChangeGameState(GameStateType state)
        {
            _changeGameStateCommand.Execute(state);
        }

        /// <summary>
        /// The control value goes straight to the command, and this mediator keeps no copy of the
        /// current control.
        /// </summary>
        private void ChangeGameControl(GameControlType control)
        {
            _changeGameControlCommand.Execute(control);
        }

        private void CheckGameTargetState()
        {
            _checkGameTargetStateCommand.Execute();
        }

        #endregion

        #region MOVES

        /// <summary>
        /// The list of possible steps is passed on as the same reference the signal delivered, so
        /// changes the command makes to it are visible to the sender.
        /// </summary>
        private void StartPlayerTurn(List<StepMatch> possibleSteps)
        {
            _startPlayerTurnCommand.Execute(possibleSteps);
        }

        private void EndPlayerTurn()
        {
            _endPlayerTurnCommand.Execute();
        }

        /// <summary>
        /// Count and change type travel together, and the command decides how the count applies for
        /// that change type. The mediator does not check the count's sign or range.
        /// </summary>
        private void ChangePlayerMoves(int count, MovesChangeType changeType)
        {
            _changePlayerMovesCommand.Execute(count, changeType);
        }

        private void AddPlayerExtraMoves()
        {
            _addPlayerExtraMovesCommand.Execute();
        }

        private void ChangePlayerScores(int count)
        {
            _changePlayerScoresCommand.Execute(count);
        }

        /// <summary>
        /// The power-up type is passed on unchanged. DeactivatePowerUp takes no argument, so it
        /// cannot name which power-up to turn off.
        /// </summary>
        private void ActivatePowerUp(TypePower typePower)
        {
            _activatePowerUpCommand.Execute(typePower);
        }

        private void DeactivatePowerUp()
        {
            _deactivatePowerUpCommand.Execute();
        }

        #endregion

        #region INPUT

        /// <summary>
        /// Selection is split into three signals, each forwarded to its own command: a try with a
        /// board coordinate, an approval or rejection of that selection, and a reset.
        /// </summary>
        private void TrySelectInput(PVector2 coord)
        {
            _trySelectInputCommand.Execute(coord);
        }

        /// <summary>
        /// The flag is passed unchanged, so a rejection takes the same route as an approval, with
        /// false as the argument.
        /// </summary>
        private void ApproveInputSelection(bool isApproved)
        {
            _approveInputSelectionCommand.Execute(isApproved);
        }

        private void ResetInputSelection()
        {
            _resetInputSelectionCommand.Execute();
        }
        #endregion

        #region GAME

        /// <summary>
        /// The Process handlers in this region each ask the provider for a new task on every signal
        /// and start it right away. Two signals in a row therefore give two separate tasks, and the
        /// mediator neither cancels nor merges them.
        /// </summary>
        private void ProcessFill()
        {
            var processFillTask = _taskProviderService.GetProcessFillTask();
            _taskManagerService.Start(processFillTask);
        }

        private void ProcessMatches()
        {
            var processMatchesTask = _taskProviderService.GetProcessMatchesTask();
            _taskManagerService.Start(processMatchesTask);
        }

        private void ProcessBoosters()
        {
            var processBoostersTask = _taskProviderService.GetProcessBoostersTask();
            _taskManagerService.Start(processBoostersTask);
        }

        private void ProcessFireworks()
        {
            var processFireworksTask = _taskProviderService.GetProcessFireworksTask();
            _taskManagerService.Start(processFireworksTask);
        }

        /// <summary>
        /// The id array and the coordinate array are passed as the arrays themselves, together with
        /// the input type. The mediator does not compare their lengths or check them for null.
        /// </summary>
        private void ProcessInput(int[] inputIds, PVector2[] inputCoords, CoreInputType inputType)
        {
            var processInputTask = _taskProviderService.GetProcessInputTask(inputIds, inputCoords, inputType);
            _taskManagerService.Start(processInputTask);
        }

        /// <summary>
        /// The provider method lacks the Task suffix of its siblings but is used the same way: its
        /// result goes straight to the task manager.
        /// </summary>
        private void ProcessPossibleSteps()
        {
            var processPossibleStepsTask = _taskProviderService.GetProcessPossibleSteps();
            _taskManagerService.Start(processPossibleStepsTask);
        }

        private void ProcessShuffle()
        {
            var processShuffleTask = _taskProviderService.GetProcessShuffleTask();
            _taskManagerService.Start(processShuffleTask);
        }

        /// <summary>
        /// The fill instructions list becomes the task's input by reference. Changing the list
        /// after the signal fires may change what the task sees.
        /// </summary>
        private void HandleFill(List<TrafficInstruction> fillInstructions)
        {
            var fillTask = _taskProviderService.GetFillTask(fillInstructions);
            _taskManagerService.Start(fillTask);
        }

        /// <summary>
        /// HandleInput is the only handler in this region that runs a command instead of starting a
        /// task. It receives the input result together with the ids, coordinates and type that
        /// ProcessInput receives.
        /// </summary>
        private void HandleInput(int[] inputIds, PVector2[] inputCoords, CoreInputType inputType, TypeInputResult inputResult)
        {
            _handleInputCommand.Execute(inputIds, inputCoords, inputType, inputResult);
        }

        /// <summary>
        /// The elements list is given to the shuffle task as delivered, and building the task is
        /// left entirely to the provider.
        /// </summary>
        private void HandleShuffle(List<GElement> elements)
        {
            var shuffleTask = _taskProviderService.GetShuffleTask(elements);
            _taskManagerService.Start(shuffleTask);
        }

        /// <summary>
        /// The list of packages is turned into a single task that is started at once, and the
        /// mediator does not look at its contents.
        /// </summary>
        private void HandlePackages(List<IPackage> packages)
        {
            var handlePackagesTask = _taskProviderService.GetHandlePackagesTask(packages);
            _taskManagerService.Start(handlePackagesTask);
        }

        /// <summary>
        /// The possible matches are passed on the same way StartPlayerTurn passes its steps, but
        /// here they feed a hint task instead of a command.
        /// </summary>
        private void HandleMatchHint(List<StepMatch> possibleMatches)
        {
            var matchHintTask = _taskProviderService.GetMatchHintTask(possibleMatches);
            _taskManagerService.Start(matchHintTask);
        }

        /// <summary>
        /// A tutorial hint task is built from the single tutorial step passed in.
        /// </summary>
        private void HandleTutorialHint(SGTutorial tutorialStep)
        {
            var tutorialHintTask = _taskProviderService.GetTutorialHintTask(tutorialStep);
            _taskManagerService.Start(tutorialHintTask);
        }

        #endregion

        #region TARGET

        /// <summary>
        /// The target progress handlers each forward their payload to a command. Scores come as a
        /// plain int, while floors and elements come as action units.
        /// </summary>
        private void UpdateTargetScoresProgress(int scores)
        {
            _updateTargetScoresProgressCommand.Execute(scores);
        }

        /// <summary>
        /// The substrate action unit is forwarded untouched to the floors progress command.
        /// </summary>
        private void UpdateTargetFloorsProgress(ActionUnitSub packageUnitSubstrate)
        {
            _updateTargetFloorsProgressCommand.Execute(packageUnitSubstrate);
        }

        private void UpdateTargetElementsProgress(ActionUnit packageUnit)
        {
            _updateTargetElementsProgressCommand.Execute(packageUnit);
        }

        #endregion

        #region HINT
        private void HighlightPowerUpAffect()
        {
            _highlightPowerUpAffectCommand.Execute();
        }

        /// <summary>
        /// Both the highlight type and the flag for highlighting the selection are forwarded
        /// together to one command.
        /// </summary>
        private void ChangeHighlight(HighlightType highlight, bool highlightSelection)
        {
            _changeHighlightCommand.Execute(highlight, highlightSelection);
        }

        /// <summary>
        /// This signal carries no data, so the command has to get anything it needs about player
        /// activity elsewhere.
        /// </summary>
        private void UpdatePlayerActivity()
        {
            _updatePlayerActivityCommand.Execute();
        }

        #endregion

        #region TUTORIAL

        /// <summary>
        /// Only StartTutorial carries a step number, and it is forwarded unchanged. The other
        /// tutorial handlers take no arguments, so the commands have to track the current step
        /// themselves.
        /// </summary>
        private void StartTutorial(int step)
        {
            _startTutorialCommand.Execute(step);
        }

        private void StartTutorialStep()
        {
            _startTutorialStepCommand.Execute();
        }

        private void EndTutorialStep()
        {
            _endTutorialStepCommand.Execute();
        }

        private void ChangeTutorialStep()
        {
            _changeTutorialStepCommand.Execute();
        }

        private void HighlightTutorialHints()
        {
            _highlightTutorialHintsCommand.Execute();
        }
        #endregion
    }

}
