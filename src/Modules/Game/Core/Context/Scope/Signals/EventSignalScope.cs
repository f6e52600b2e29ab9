namespace Modules.Game.Core.Context.Scope.Signals {
    using Base;
    using Modules.Game.Core.Controller.Task.Base;
    using Modules.Game.Core.Controller.Visual.Base;
    using Modules.Game.Core.Data.Objects.Core.Packet.Impl;
    using Modules.Game.Core.Data.Types.Enum.Game;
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
    /// Holds the outcome signals that answer the requests in ActionSignalScope. Like that scope,
    /// every field is null until Initialize runs.
    /// </summary>
    public class EventSignalScope {
        /* < Game section > */
         /// <summary>
        /// Game has been initialized
        /// </summary>
        public Signal GameInitializedSignal;
        
        /// <summary>
        /// Game has been started
        /// </summary>
        public Signal<ITarget, bool> GameStartedSignal;
        
        /// <summary>
        /// Game has been finished
        /// </summary>
        public Signal<ITarget> GameFinishedSignal;

        /// <summary>
        /// Game has been released
        /// </summary>
        public Signal GameReleasedSignal;
        
        /// <summary>
        /// Current game control has been changed
        /// </summary>
        public Signal<GameControlType> GameControlChangedSignal;
        
        /// <summary>
        /// Game target state has been checked
        /// </summary>
        public Signal<ITarget> GameTargetStateCheckedSignal;
        
        /// <summary>
        /// Game target mechanics (for player or intellectual) completed
        /// </summary>
        public Signal<ITarget, LevelState> GameTargetCompletedSignal;
        
        /// <summary>
        /// Game target mechanics (for player or intellectual) failed
        /// </summary>
        public Signal<ITarget, LevelState> GameTargetFailedSignal;
        
        /// <summary>
        /// Returns the packages when the game target state is neither win nor loss
        /// </summary>
        public Signal<List<IPackage>> GameStillPlayingSignal;
        
        /// <summary>
        /// Returns the packages when the game target state is win
        /// </summary>
        public Signal<List<IPackage>> GameSuccessCompletionSignal;
        
        /// <summary>
        /// Returns the packages when the game target state is loss
        /// </summary>
        public Signal<List<IPackage>,bool> GameFailureCompletionSignal;
        
         /* < Power section > */
        /// <summary>
        /// A power up has been activated successfully
        /// </summary>
        public Signal<TypePower, bool, bool> PowerUpActivationSuccessSignal;

        /// <summary>
        /// A power up has been deactivated successfully
        /// </summary>
        public Signal<TypePower> PowerUpDeactivationSuccessSignal;

        /* < Input section > */
        /// <summary>
        /// The input selection has been changed
        /// </summary>
        public Signal InputSelectionChangedSignal;
        
        /// <summary>
        /// The input selection validation has been successful
        /// </summary>
        public Signal<CoreInputType, bool> InputSelectionValidationSuccessSignal;
        
        /// <summary>
        /// The input selection has been reset successfully
        /// so it is still given and ready for new one
        /// </summary>
        public Signal InputSelectionResetSuccessSignal;
        
        /// <summary>
        /// The intellectual is waiting for user input selection approving (used for hint, auto and tutorial input selections awaiting)
        /// </summary>
        public Signal<CoreInputType> InputApprovingAwaitingSignal;

        /// <summary>
        /// The input selection has been approved by the game control as a clean 
        /// correct swap and the matching process can be launched. or rejected as an incorrect swap
        /// </summary>
        public Signal<int[], PVector2[],CoreInputType,bool> InputSelectionApprovingSuccessSignal;
        
        /* < Task section > */
        /// <summary>
        /// A particular controller task is starting its process
        /// </summary>
        public Signal<TaskBase> TaskStartingSignal;

        /// <summary>
        /// A particular controller task is running its process
        /// </summary>
        public Signal<TaskBase> TaskRunningSignal;

        /// <summary>
        /// A particular controller task is stopping its process
        /// </summary>
        public Signal<TaskBase> TaskStoppingSignal;

        /// <summary>
        /// A particular controller task has finished its process
        /// </summary>
        public Signal<TaskBase> TaskCompletingSignal;
        
        /* < Animation section > */
        /// <summary>
        /// An animation has been started playing by animation controller
        /// </summary>
        public Signal<AnimationBase> AnimationStartingSignal;
        
        /// <summary>
        /// An animation has been stopped playing by animation controller
        /// </summary>
        public Signal<AnimationBase> AnimationStoppingSignal;

        /* < Algorithm section > */
        /// <summary>
        /// The core has successfully processed the fill
        /// </summary>
        public Signal<CoreFillPacket> FillProcessSuccessSignal;

        /// <summary>
        /// The core has successfully processed the shuffle
        /// </summary>
        public Signal<CoreShufflePacket> ShuffleProcessSuccessSignal;

        /// <summary>
        /// The core has successfully processed the input
        /// </summary>
        public Signal<CoreInputPacket> InputProcessSuccessSignal;
        
        /// <summary>
        /// The core has successfully analyzed the possible steps
        /// </summary>
        public Signal<CorePossibleStepsPacket> PossibleStepsProcessSuccessSignal;

        /// <summary>
        /// The core has successfully processed the matches
        /// </summary>
        public Signal<CorePackagesPacket> MatchesProcessSuccessSignal;

        /// <summary>
        /// The core has successfully processed the boosters
        /// </summary>
        public Signal<CorePackagesPacket> BoostersProcessSuccessSignal;

        /// <summary>
        /// The core has successfully processed the fireworks
        /// </summary>
        public Signal<CorePackagesPacket> FireworksProcessSuccessSignal;

        /* < Handling section > */
        /// <summary>
        /// The game has successfully fulfilled the fill handling
        /// </summary>
        public Signal FillHandlingSuccessSignal;

        /// <summary>
        /// The game has successfully fulfilled the shuffle handling
        /// </summary>
        public Signal ShuffleHandlingSuccessSignal;

        /// <summary>
        /// The game has started the input handling
        /// </summary>
        public Signal<CoreInputType, bool> InputHandlingStartedSignal;

        /// <summary>
        /// The game has successfully fulfilled the input handling
        /// </summary>
        public Signal<CoreInputType, bool> InputHandlingSuccessSignal;

        /// <summary>
        /// The game has successfully started the package handling
        /// </summary>
        public Signal<IPackage> PackageHandlingStartedSignal;

        /// <summary>
        /// The game has successfully fulfilled the package handling
        /// </summary>
        public Signal<IPackage> PackageHandlingSuccessSignal;

        /// <summary>
        /// The game has successfully fulfilled the packages handling
        /// </summary>
        public Signal PackagesHandlingSuccessSignal;
        
        /// <summary>
        /// The game has successfully launched the match hint handling
        /// </summary>
        public Signal<int> MatchHintHandlingStartedSignal;

        /* < Player section > */
        /// <summary>
        /// Player has changed moves and we are going to notify a few system parts
        /// </summary>
        public Signal<int, int, MovesChangeType> PlayerMovesCountChangedSignal;

        /// <summary>
        /// Player has changed scores and we are going to notify a few system parts
        /// </summary>
        public Signal<int, bool, List<int>, bool> PlayerScoresCountChangedSignal;

        /// <summary>
        /// The target scores progress has been changed
        /// </summary>
        public Signal<int, TrSetting> TargetScoresProgressChangedSignal;

        /// <summary>
        /// The target floors progress has been changed
        /// </summary>
        public Signal<api.GSubstrate, TrSetting> TargetFloorsProgressChangedSignal;

        /// <summary>
        /// The target elements progress has been changed
        /// </summary>
        public Signal<api.GElement, TrSetting> TargetElementsProgressChangedSignal;

        /// <summary>
        /// Player turn has started
        /// </summary>
        public Signal<int, bool> PlayerTurnStartedSignal;
        
        /// <summary>
        /// Player turn has ended
        /// </summary>
        public Signal<int, bool> PlayerTurnEndedSignal;

        /// <summary>
        /// Player activity is inactive for a specific amount of seconds
        /// </summary>
        public Signal<float> PlayerInactivityOccurredSignal;

        /* < Tutorial section >*/
        /// <summary>
        /// A particular tutorial of a particular level has just been started
        /// </summary>
        public Signal<int> TutorialStartedSignal;

        /// <summary>
        /// A particular tutorial of a particular level has just been ended
        /// </summary>
        public Signal<int> TutorialEndedSignal;
        
        /// <summary>
        /// A tutorial step has just been started
        /// </summary>
        public Signal<int,SGTutorial,bool> TutorialStepStartedSignal;
        
        /// <summary>
        /// A tutorial step has just been ended
        /// </summary>
        public Signal<int,SGTutorial,bool> TutorialStepEndedSignal;
        
        /// <summary>
        /// A tutorial step has just been changed
        /// </summary>
        public Signal<int,bool, SGTutorial> TutorialStepChangedSignal;

        /// <summary>
        /// Rebuilds every event signal. Listeners must subscribe after this call; subscriptions
        /// made on earlier instances are lost.
        /// </summary>
        public void Initialize() {
            /* < Game section > */
            GameInitializedSignal = new Signal();
            // Carries the target together with a bool flag, unlike GameFinishedSignal, which
            // carries the target alone.
            GameStartedSignal = new Signal<ITarget, bool>();
            GameFinishedSignal = new Signal<ITarget>();
            GameReleasedSignal = new Signal();
            GameControlChangedSignal = new Signal<GameControlType>();
            GameTargetStateCheckedSignal = new Signal<ITarget>();
            // Completed and failed share the same payload shape, so one handler signature can
            // serve both.
            GameTargetCompletedSignal = new Signal<ITarget, LevelState>();
            GameTargetFailedSignal = new Signal<ITarget, LevelState>();
            GameStillPlayingSignal = new Signal<List<IPackage>>();
            GameSuccessCompletionSignal = new Signal<List<IPackage>>();
            // Failure adds a bool to the package list, which success and still-playing do not
            // carry.
            GameFailureCompletionSignal = new Signal<List<IPackage>, bool>();
            
            /* < Power section > */
            PowerUpActivationSuccessSignal = new Signal<TypePower, bool, bool>();
            PowerUpDeactivationSuccessSignal = new Signal<TypePower>();
            
            /* < Input section > */
            InputSelectionChangedSignal = new Signal();
            InputSelectionValidationSuccessSignal = new Signal<CoreInputType, bool>();
            InputSelectionResetSuccessSignal = new Signal();
            InputApprovingAwaitingSignal = new Signal<CoreInputType>();
            // The arrays come first, then the input type and the approval bool. Approved and
            // rejected swaps both arrive through this one signal.
            InputSelectionApprovingSuccessSignal = new Signal<int[], PVector2[], CoreInputType, bool>();
            
            /* < Task section > */
            TaskStartingSignal = new Signal<TaskBase>();
            TaskRunningSignal = new Signal<TaskBase>();
            TaskStoppingSignal = new Signal<TaskBase>();
            TaskCompletingSignal = new Signal<TaskBase>();
            
            /* < Animation section > */
            AnimationStartingSignal = new Signal<AnimationBase>();
            AnimationStoppingSignal = new Signal<AnimationBase>();
            
            /* < Algorithm section > */
            FillProcessSuccessSignal = new Signal<CoreFillPacket>();
            ShuffleProcessSuccessSignal = new Signal<CoreShufflePacket>();
            InputProcessSuccessSignal = new Signal<CoreInputPacket>();
            PossibleStepsProcessSuccessSignal = new Signal<CorePossibleStepsPacket>();
            MatchesProcessSuccessSignal = new Signal<CorePackagesPacket>();
            BoostersProcessSuccessSignal = new Signal<CorePackagesPacket>();
            FireworksProcessSuccessSignal = new Signal<CorePackagesPacket>();
            
            /* < Handling section > */
            FillHandlingSuccessSignal = new Signal();
            ShuffleHandlingSuccessSignal = new Signal();
            // Started and success use the same payload, so a listener can pair them by input type
            // and flag.
            InputHandlingStartedSignal = new Signal<CoreInputType, bool>();
            InputHandlingSuccessSignal = new Signal<CoreInputType, bool>();
            PackageHandlingStartedSignal = new Signal<IPackage>();
            PackageHandlingSuccessSignal = new Signal<IPackage>();
            PackagesHandlingSuccessSignal = new Signal();
            // The int payload is the only data this hint start announces.
            MatchHintHandlingStartedSignal = new Signal<int>();
            
            /* < Player section > */
            PlayerMovesCountChangedSignal = new Signal<int, int, MovesChangeType>();
            // The List<int> goes by reference to all listeners.
            PlayerScoresCountChangedSignal = new Signal<int, bool, List<int>, bool>();
            TargetScoresProgressChangedSignal = new Signal<int, TrSetting>();
            // Floors progress reports a GSubstrate, while elements progress reports a GElement,
            // each with its TrSetting.
            TargetFloorsProgressChangedSignal = new Signal<api.GSubstrate, TrSetting>();
            TargetElementsProgressChangedSignal = new Signal<api.GElement, TrSetting>();
            PlayerTurnStartedSignal = new Signal<int, bool>();
            PlayerTurnEndedSignal = new Signal<int, bool>();
            // The float is the elapsed inactivity in seconds that triggered this signal.
            PlayerInactivityOccurredSignal = new Signal<float>();
            
            /* < Tutorial section > */
            TutorialStartedSignal = new Signal<int>();
            TutorialEndedSignal = new Signal<int>();
            // Step started and ended share the order int, SGTutorial, bool, but the step-changed
            // signal puts the bool before the SGTutorial.
            TutorialStepStartedSignal = new Signal<int,SGTutorial,bool>();
            TutorialStepEndedSignal = new Signal<int,SGTutorial,bool>();
            TutorialStepChangedSignal = new Signal<int,bool, SGTutorial>();
        }
        
        /// <summary>
        /// Clears the fields only. Objects that subscribed still hold references to the old
        /// signals, and a dispatch through a null field throws.
        /// </summary>
        public void Release() {
            /* < Game section > */
            GameInitializedSignal = null;
            GameStartedSignal = null;
            GameFinishedSignal = null;
            GameReleasedSignal = null;
            GameControlChangedSignal = null;
            GameTargetStateCheckedSignal = null;
            GameTargetCompletedSignal = null;
            GameTargetFailedSignal = null;
            GameStillPlayingSignal = null;
            GameSuccessCompletionSignal = null;
            GameFailureCompletionSignal = null;
            
            /* < Power section > */
            PowerUpActivationSuccessSignal = null;
            PowerUpDeactivationSuccessSignal = null;
            
            /* < Input section > */
            InputSelectionChangedSignal = null;
            InputSelectionValidationSuccessSignal = null;
            InputSelectionResetSuccessSignal = null;
            InputApprovingAwaitingSignal = null;
            InputSelectionApprovingSuccessSignal = null;
            
            /* < Task section > */
            TaskStartingSignal = null;
            TaskRunningSignal = null;
            TaskStoppingSignal = null;
            TaskCompletingSignal = null;
            
            /* < Animation section > */
            AnimationStartingSignal = null;
            AnimationStoppingSignal = null;
            
            /* < Algorithm section > */
            FillProcessSuccessSignal = null;
            ShuffleProcessSuccessSignal = null;
            InputProcessSuccessSignal = null;
            PossibleStepsProcessSuccessSignal = null;
            MatchesProcessSuccessSignal = null;
            BoostersProcessSuccessSignal = null;
            FireworksProcessSuccessSignal = null;
            
            /* < Handling section > */
            FillHandlingSuccessSignal = null;
            ShuffleHandlingSuccessSignal = null;
            InputHandlingStartedSignal = null;
            InputHandlingSuccessSignal = null;
            PackageHandlingStartedSignal = null;
            PackageHandlingSuccessSignal = null;
            PackagesHandlingSuccessSignal = null;
            MatchHintHandlingStartedSignal = null;
            
            /* < Player section > */
            PlayerMovesCountChangedSignal = null;
            PlayerScoresCountChangedSignal = null;
            TargetScoresProgressChangedSignal = null;
            TargetFloorsProgressChangedSignal = null;
            TargetElementsProgressChangedSignal = null;
            PlayerTurnStartedSignal = null;
            PlayerTurnEndedSignal = null;
            PlayerInactivityOccurredSignal = null;
            
            /* < Tutorial section > */
            TutorialStartedSignal = null;
            TutorialEndedSignal = null;
            TutorialStepStartedSignal = null;
            TutorialStepEndedSignal = null;
            TutorialStepChangedSignal = null;
        }
    }
}
