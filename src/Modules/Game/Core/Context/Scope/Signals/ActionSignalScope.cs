namespace Modules.Game.Core.Context.Scope.Signals {
    using Modules.Game.Core.Data.Objects.VO.Initialize;
    using Modules.Game.Core.Data.Types.Enum.Game;
    using Modules.Game.Core.Data.Types.Enum.Highlight;
    using Modules.Game.Core.Data.Types.Enum.Input;
    using Modules.Game.Core.Data.Types.Enum.Player;
    using Common.Tools.Signal.Impl;
    using m3core.v3.api;
    using m3core.v3.cmp;
    using m3core.v3.game.cmp;
    using m3core.v3.type;
    using System.Collections.Generic;
    using api = m3core.v3.game.api;

    /// <summary>
    /// Holds every request signal of one game session. Fields are null until Initialize runs, so a
    /// Dispatch or AddListener before then fails on a null reference.
    /// </summary>
    public class ActionSignalScope {
        /* < General section > */
        /// <summary>
        /// Prepares the game to start
        /// </summary>
        public Signal<InitializeGameVO> InitializeGameSignal;
        
        /* < Game section > */
        // Start
        /// <summary>
        /// Starts the game with an optional delay
        /// </summary>
        public Signal<float> StartGameSignal;
        
        /// <summary>
        /// Starts the game play process
        /// </summary>
        public Signal<bool, float> StartGamePlaySignal;

        // Stop
        /// <summary>
        /// Continues the game
        /// </summary>
        public Signal<float> ContinueGameSignal;
        
        /// <summary>
        /// Releases the game without resetting immediately
        /// </summary>
        public Signal ReleaseGameSignal;
        
        /// <summary>
        /// Finishes the game (for the most part it will be used in the monetization game flow 
        /// when the level was not beaten and the players are waiting for their revenge. so they are going to either continue the game or finish it)
        /// </summary>
        public Signal FinishGameSignal;
        
        /// <summary>
        /// Cleans up the game environment
        /// </summary>
        public Signal ResetGameSignal;

        // Control
        /// <summary>
        /// Changes the current game state
        /// </summary>
        public Signal<GameStateType> ChangeGameStateSignal;
        
        /// <summary>
        /// Changes the current game control responsible for a particular input mode
        /// </summary>
        public Signal<GameControlType> ChangeGameControlSignal;

        /// <summary>
        /// Checks the game target state for both player and artificial intelligence
        /// </summary>
        public Signal CheckGameTargetStateSignal;

        /* < Player section > */
        // Update
        /// <summary>
        /// Updates the current player activity to re-launch the inactivity timeout
        /// </summary>
        public Signal UpdatePlayerActivitySignal;
        
        // Restart
        /// <summary>
        /// Starts a new player turn
        /// </summary>
        public Signal<List<StepMatch>> StartPlayerTurnSignal;
        
        // Complete
        /// <summary>
        /// Finishes the current player turn
        /// </summary>
        public Signal EndPlayerTurnSignal;
        
        // Moves
        /// <summary>
        /// Changes the player moves count
        /// </summary>
        public Signal<int, MovesChangeType> ChangePlayerMovesSignal;
        
        /// <summary>
        /// Adds extra moves to player moves count
        /// </summary>
        public Signal AddPlayerExtraMovesSignal;
        
        // Scores
        /// <summary>
        /// Changes the player scores count
        /// </summary>
        public Signal<int> ChangePlayerScoresSignal;
        
        /// <summary>
        /// Calculates and handles player scores while handling the packages
        /// </summary>
        public Signal<ActionUnit> HandlePackageUnitScoresSignal;

        /// <summary>
        /// Handles player scores while handling the packages
        /// </summary>
        public Signal<Package> HandlePackageScoresSignal;

        /* < Power section > */
        // Power
        /// <summary>
        /// Activates a power up of a particular type that the player has chosen
        /// </summary>
        public Signal<TypePower> ActivatePowerUpSignal;
        
        /// <summary>
        /// Deactivates the currently activated power up
        /// </summary>
        public Signal DeactivatePowerUpSignal;

        /* < Input section > */
        // Input
        /// <summary>
        /// Tries to select a particular input (tries to unveil it if it is covered)
        /// </summary>
        public Signal<PVector2> TrySelectInputSignal;

        /// <summary>
        /// Approves the current input selection reporting a correct swap of a certain type if it was selected or reverts back the process if it was rejected
        /// </summary>
        public Signal<bool> ApproveInputSelectionSignal;
        
        /// <summary>
        /// Resets the current input selection
        /// </summary>
        public Signal ResetInputSelectionSignal;

        /* < Process section > */
        /// <summary>
        /// Processes an entire algorithm in case of need when the field state is completely wrong
        /// and we need to shuffle the elements with possible fills on each the swap iteration
        /// </summary>
        public Signal ProcessFillSignal;

        /// <summary>
        /// Processes an entire algorithm in case of matches
        /// </summary>
        public Signal ProcessMatchesSignal;

        /// <summary>
        /// Processes an entire algorithm in case of boosters
        /// </summary>
        public Signal ProcessBoostersSignal;

        /// <summary>
        /// Processes an entire algorithm in case of fireworks
        /// </summary>
        public Signal ProcessFireworksSignal;

        /// <summary>
        /// Processes an entire algorithm in case of an input
        /// </summary>
        public Signal<int[], PVector2[], CoreInputType> ProcessInputSignal;

        /// <summary>
        /// Processes an entire algorithm in case of a possible step analyzing
        /// </summary>
        public Signal ProcessPossibleStepsSignal;

        /// <summary>
        /// Processes an entire algorithm in case of the need when there are no given packages
        /// so the elements have to be shuffled in order to create every possible match combination
        /// </summary>
        public Signal ProcessShuffleSignal;

        /* < Handle section > */
        /// <summary>
        /// Initializes handling of a particular fill packet received after a fill algorithm completion
        /// </summary>
        public Signal<List<TrafficInstruction>> HandleFillSignal;

        /// <summary>
        /// Initializes handling of a particular input packet received after an input algorithm completion
        /// </summary>
        public Signal<int[], PVector2[], CoreInputType, TypeInputResult> HandleInputSignal;

        /// <summary>
        /// Initializes handling of a particular shuffle packet received after a shuffle algorithm completion
        /// </summary>
        public Signal<List<api.GElement>> HandleShuffleSignal;

        /// <summary>
        /// Initializes handling of multiple packages that have been handled before
        /// </summary>
        public Signal<List<IPackage>> HandlePackagesSignal;

        /* < Target progress section > */
        /// <summary>
        /// Changes progress of the target scores type
        /// </summary>
        public Signal<int> UpdateTargetScoresProgressSignal;
 
        /// <summary>
        /// Changes progress of the target floors type
        /// </summary>
        public Signal<ActionUnitSub> UpdateTargetFloorsProgressSignal;
        
        /// <summary>
        /// Changes progress of the target elements type
        /// </summary>
        public Signal<ActionUnit> UpdateTargetElementsProgressSignal;

        /* < Entity Highlighting section > */
        /// <summary>
        /// Highlights the power up affect
        /// </summary>
        public Signal HighlightPowerUpAffectSignal;
        
        /// <summary>
        /// Changes the highlighting state of a particular entity type
        /// </summary>
        public Signal<HighlightType, bool> ChangeHighlightSignal;

        /* < Hint section > */
        /// <summary>
        /// Launches the hint after player inactivity. the packages data will be provided in case of match
        /// and hide to reset the highlighting
        /// </summary>
        public Signal<List<StepMatch>> HandleMatchHintSignal;

        /// <summary>
        /// Launches the tutorial hint after player inactivity
        /// </summary>
        public Signal<SGTutorial> HandleTutorialHintSignal;

        /* < Tutorial section > */
        /// <summary>
        /// Starts the tutorial by its id
        /// </summary>
        public Signal<int> StartTutorialSignal;

        /// <summary>
        /// Starts a step of a particular tutorial
        /// </summary>
        public Signal StartTutorialStepSignal;

        /// <summary>
        /// Ends a step of a particular tutorial
        /// </summary>
        public Signal EndTutorialStepSignal;

        /// <summary>
        /// Changes the step of a particular tutorial
        /// </summary>
        public Signal ChangeTutorialStepSignal;
        
        /// <summary>
        /// Highlights the hints of a particular tutorial 
        /// </summary>
        public Signal HighlightTutorialHintsSignal;
        
        /// <summary>
        /// Creates fresh signal instances. Calling this again replaces every field, so listeners
        /// added to the previous instances no longer receive dispatches made through this scope.
        /// </summary>
        public void Initialize() {
            /* < General section > */
            InitializeGameSignal = new Signal<InitializeGameVO>();
            
            /* < Game section > */
            StartGameSignal = new Signal<float>();
            // The bool and float travel together; float parameters elsewhere in this scope carry
            // the start delay.
            StartGamePlaySignal = new Signal<bool, float>();
            ContinueGameSignal = new Signal<float>();
            ReleaseGameSignal = new Signal();
            FinishGameSignal = new Signal();
            ResetGameSignal = new Signal();
            // Only the request. The state itself is changed by whoever listens here.
            ChangeGameStateSignal = new Signal<GameStateType>();
            // The command that listens for this switches input subscription and then announces
            // GameControlChangedSignal.
            ChangeGameControlSignal = new Signal<GameControlType>();
            CheckGameTargetStateSignal = new Signal();
            
            /* < Player section > */
            UpdatePlayerActivitySignal = new Signal();
            // The StepMatch list is passed straight through; an empty list is still a valid
            // payload for a signal.
            StartPlayerTurnSignal = new Signal<List<StepMatch>>();
            EndPlayerTurnSignal = new Signal();
            // The int is paired with a MovesChangeType, so the same value can be handled
            // differently depending on the change kind.
            ChangePlayerMovesSignal = new Signal<int, MovesChangeType>();
            AddPlayerExtraMovesSignal = new Signal();
            ChangePlayerScoresSignal = new Signal<int>();
            // The unit and whole-package score requests are separate signals, so a listener on one
            // does not see the other.
            HandlePackageUnitScoresSignal = new Signal<ActionUnit>();
            HandlePackageScoresSignal = new Signal<Package>();
            
            /*< Power section > */
            ActivatePowerUpSignal = new Signal<TypePower>();
            DeactivatePowerUpSignal = new Signal();
            
            /* < Input section > */
            TrySelectInputSignal = new Signal<PVector2>();
            // The true branch approves the selection and the false branch rejects it and reverts,
            // all through this one signal.
            ApproveInputSelectionSignal = new Signal<bool>();
            ResetInputSelectionSignal = new Signal();
            
            /* < Process section > */
            ProcessFillSignal = new Signal();
            ProcessMatchesSignal = new Signal();
            ProcessBoostersSignal = new Signal();
            ProcessFireworksSignal = new Signal();
            // The int array and PVector2 array are handed over as references, not copies. Keep
            // them unchanged while listeners run.
            ProcessInputSignal = new Signal<int[], PVector2[], CoreInputType>();
            ProcessPossibleStepsSignal = new Signal();
            ProcessShuffleSignal = new Signal();
            
            /* < Handle section > */
            HandleFillSignal = new Signal<List<TrafficInstruction>>();
            // Carries the same three arguments as ProcessInputSignal plus the core's
            // TypeInputResult, so the handler knows the original input and its outcome.
            HandleInputSignal = new Signal<int[], PVector2[], CoreInputType, TypeInputResult>();
            // The alias api distinguishes this GElement from the same name in other imported
            // namespaces.
            HandleShuffleSignal = new Signal<List<api.GElement>>();
            // The package list is shared with every listener. A listener that changes it affects
            // later listeners.
            HandlePackagesSignal = new Signal<List<IPackage>>();

            /* < Target progress section > */
            UpdateTargetScoresProgressSignal = new Signal<int>();
            // Floors progress takes an ActionUnitSub, while elements progress takes a full
            // ActionUnit.
            UpdateTargetFloorsProgressSignal = new Signal<ActionUnitSub>();
            UpdateTargetElementsProgressSignal = new Signal<ActionUnit>();
            
            /* < Entity highlighting section > */
            HighlightPowerUpAffectSignal = new Signal();
            ChangeHighlightSignal = new Signal<HighlightType, bool>();
            
            /* < Hint section > */
            HandleMatchHintSignal = new Signal<List<StepMatch>>();
            // The tutorial hint takes a SGTutorial where the match hint takes a StepMatch list, so
            // the two hint paths need separate listeners.
            HandleTutorialHintSignal = new Signal<SGTutorial>();
            
            /* < Tutorial section > */
            StartTutorialSignal = new Signal<int>();
            StartTutorialStepSignal = new Signal();
            EndTutorialStepSignal = new Signal();
            ChangeTutorialStepSignal = new Signal();
            HighlightTutorialHintsSignal = new Signal();
        }

        /// <summary>
        /// Drops the references so the signals can be collected. Listeners are not removed here,
        /// and any dispatch after this call fails on a null field.
        /// </summary>
        public void Release() {
            /* < General section > */
            InitializeGameSignal = null;

            /* < Game section > */
            StartGameSignal = null;
            // Any code still holding a signal instance it read earlier keeps a working object.
            // Only the field is cleared.
            StartGamePlaySignal = null;
            ContinueGameSignal = null;
            ReleaseGameSignal = null;
            FinishGameSignal = null;
            ResetGameSignal = null;
            ChangeGameStateSignal = null;
            ChangeGameControlSignal = null;
            CheckGameTargetStateSignal = null;
            
            /* < Player section > */
            UpdatePlayerActivitySignal = null;
            StartPlayerTurnSignal = null;
            EndPlayerTurnSignal = null;
            ChangePlayerMovesSignal = null;
            AddPlayerExtraMovesSignal = null;
            // A field left out of this list keeps its instance after Release.
            ChangePlayerScoresSignal = null;
            
            /*< Power section > */
            ActivatePowerUpSignal = null;
            DeactivatePowerUpSignal = null;
            
            /* < Input section > */
            TrySelectInputSignal = null;
            ApproveInputSelectionSignal = null;
            ResetInputSelectionSignal = null;
            
            /* < Process section > */
            ProcessFillSignal = null;
            ProcessMatchesSignal = null;
            ProcessBoostersSignal = null;
            ProcessFireworksSignal = null;
            // After this, ProcessInputSignal can no longer be dispatched until Initialize runs
            // again.
            ProcessInputSignal = null;
            ProcessPossibleStepsSignal = null;
            ProcessShuffleSignal = null;
            
            /* < Handle section > */
            HandleFillSignal = null;
            HandleInputSignal = null;
            HandleShuffleSignal = null;
            HandlePackagesSignal = null;

            /* < Target progress section > */
            UpdateTargetScoresProgressSignal = null;
            UpdateTargetFloorsProgressSignal = null;
            UpdateTargetElementsProgressSignal = null;
            
            /* < Entity highlighting section > */
            HighlightPowerUpAffectSignal = null;
            ChangeHighlightSignal = null;
            
            /* < Hint section > */
            HandleMatchHintSignal = null;
            HandleTutorialHintSignal = null;
            
            /* < Tutorial section > */
            StartTutorialSignal = null;
            StartTutorialStepSignal = null;
            EndTutorialStepSignal = null;
            ChangeTutorialStepSignal = null;
            HighlightTutorialHintsSignal = null;
        }
    }
}
