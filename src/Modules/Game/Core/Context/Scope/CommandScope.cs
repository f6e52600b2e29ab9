/*
 * Holds one instance of each command type the game uses and makes them reachable through
 * GameContext.CommandScope. Initialize constructs every command with the shared context, and
 * Release drops all 32 references without calling anything on the commands. GameContext builds
 * this scope after models and signals but before services and mediators. On a fresh context, a
 * command constructor therefore sees ServiceScope and MediatorScope still null; both are only
 * reachable once GameContext.Initialize has finished.
 */
using Modules.Game.Core.Controller.Command.Impl.Game.Control;
using Modules.Game.Core.Controller.Command.Impl.Game.Progress;
using Modules.Game.Core.Controller.Command.Impl.Game.Setup;
using Modules.Game.Core.Controller.Command.Impl.Game.State;
using Modules.Game.Core.Controller.Command.Impl.Highlight;
using Modules.Game.Core.Controller.Command.Impl.Input;
using Modules.Game.Core.Controller.Command.Impl.Input.Selection;
using Modules.Game.Core.Controller.Command.Impl.Player.Activity;
using Modules.Game.Core.Controller.Command.Impl.Player.Moves;
using Modules.Game.Core.Controller.Command.Impl.Player.Scores;
using Modules.Game.Core.Controller.Command.Impl.Player.Turn;
using Modules.Game.Core.Controller.Command.Impl.PowerUp;
using Modules.Game.Core.Controller.Command.Impl.Tutorial;

namespace Modules.Game.Core.Context.Scope
{
    /// <summary>
    /// The fields are public and grouped by area; the groups follow the same order in Initialize
    /// and Release.
    /// </summary>
    public class CommandScope
    {
        /// <summary>
        /// Each field holds a single instance per context, so every caller shares it, and any state
        /// a command keeps lasts across calls until Release.
        /// </summary>
        public InitializeGameCommand InitializeGameCommand;
        public StartGameCommand StartGameCommand;
        public ContinueGameCommand ContinueGameCommand;
        public ResetGameCommand ResetGameCommand;
        public FinishGameCommand FinishGameCommand;
        public ReleaseGameCommand ReleaseGameCommand;

        public ChangeGameStateCommand ChangeGameStateCommand;
        public ChangeGameControlCommand ChangeGameControlCommand;

        public CheckGameTargetStateCommand CheckGameTargetStateCommand;
        
        public StartPlayerTurnCommand StartPlayerTurnCommand;
        public EndPlayerTurnCommand EndPlayerTurnCommand;
        
        public ChangePlayerMovesCommand ChangePlayerMovesCommand;
        public AddPlayerExtraMovesCommand AddPlayerExtraMovesCommand;
        
        public ChangePlayerScoresCommand ChangePlayerScoresCommand;
        
        public FilterInputCommand FilterInputCommand;
        
        public ActivatePowerUpCommand ActivatePowerUpCommand;
        public DeactivatePowerUpCommand DeactivatePowerUpCommand;
        
        public HandleInputCommand HandleInputCommand;
        public TrySelectInputCommand TrySelectInputCommand;
        public ApproveInputSelectionCommand ApproveInputSelectionCommand;
        public ResetInputSelectionCommand ResetInputSelectionCommand;
        
        public UpdateTargetScoresProgressCommand UpdateTargetScoresProgressCommand;
        public UpdateTargetFloorsProgressCommand UpdateTargetFloorsProgressCommand;
        public UpdateTargetElementsProgressCommand UpdateTargetElementsProgressCommand;
        
        public HighlightPowerUpAffectCommand HighlightPowerUpAffectCommand;
        public ChangeHighlightCommand ChangeHighlightCommand;
        
        public UpdatePlayerActivityCommand UpdatePlayerActivityCommand;
        
        public StartTutorialCommand StartTutorialCommand;
        public StartTutorialStepCommand StartTutorialStepCommand;
        public EndTutorialStepCommand EndTutorialStepCommand;
        public ChangeTutorialStepCommand ChangeTutorialStepCommand;
        public HighlightTutorialHintsCommand HighlightTutorialHintsCommand;

        /// <summary>
        /// Overwrites existing instances without releasing them. Adding a command takes a field, a
        /// constructor line here and a matching null in Release.
        /// </summary>
        public void Initialize(GameContext gameContext)
        {
            // Every constructor gets the same context object that owns this scope. Through that
            // object, commands reach each other and the other scopes.
            InitializeGameCommand = new InitializeGameCommand(gameContext);
            StartGameCommand = new StartGameCommand(gameContext);
            ContinueGameCommand = new ContinueGameCommand(gameContext);
            ResetGameCommand = new ResetGameCommand(gameContext);
            FinishGameCommand = new FinishGameCommand(gameContext);
            ReleaseGameCommand = new ReleaseGameCommand(gameContext);
            
            ChangeGameStateCommand = new ChangeGameStateCommand(gameContext);
            ChangeGameControlCommand = new ChangeGameControlCommand(gameContext);
            
            // Like every other command here, this one is built while later fields in this method
            // are still null. A constructor that looks up another command through the context
            // would find only those created above it.
            CheckGameTargetStateCommand = new CheckGameTargetStateCommand(gameContext);
            
            StartPlayerTurnCommand = new StartPlayerTurnCommand(gameContext);
            EndPlayerTurnCommand = new EndPlayerTurnCommand(gameContext);
            
            ChangePlayerMovesCommand = new ChangePlayerMovesCommand(gameContext);
            AddPlayerExtraMovesCommand = new AddPlayerExtraMovesCommand(gameContext);
            
            ChangePlayerScoresCommand = new ChangePlayerScoresCommand(gameContext);
            
            FilterInputCommand = new FilterInputCommand(gameContext);
            
            ActivatePowerUpCommand = new ActivatePowerUpCommand(gameContext);
            DeactivatePowerUpCommand = new DeactivatePowerUpCommand(gameContext);
            
            // The four input selection commands are created together here; none depends on the
            // others' construction in the code shown.
            HandleInputCommand = new HandleInputCommand(gameContext);
            TrySelectInputCommand = new TrySelectInputCommand(gameContext);
            ApproveInputSelectionCommand = new ApproveInputSelectionCommand(gameContext);
            ResetInputSelectionCommand = new ResetInputSelectionCommand(gameContext);
            
            UpdateTargetScoresProgressCommand = new UpdateTargetScoresProgressCommand(gameContext);
            UpdateTargetFloorsProgressCommand = new UpdateTargetFloorsProgressCommand(gameContext);
            UpdateTargetElementsProgressCommand = new UpdateTargetElementsProgressCommand(gameContext);
            
            HighlightPowerUpAffectCommand = new HighlightPowerUpAffectCommand(gameContext);
            ChangeHighlightCommand = new ChangeHighlightCommand(gameContext);
            
            UpdatePlayerActivityCommand = new UpdatePlayerActivityCommand(gameContext);
            
            StartTutorialCommand = new StartTutorialCommand(gameContext);
            StartTutorialStepCommand = new StartTutorialStepCommand(gameContext);
            EndTutorialStepCommand = new EndTutorialStepCommand(gameContext);
            ChangeTutorialStepCommand = new ChangeTutorialStepCommand(gameContext);
            HighlightTutorialHintsCommand = new HighlightTutorialHintsCommand(gameContext);
        }

        /// <summary>
        /// Only clears references and calls nothing on the commands, so no command cleanup is
        /// triggered here. Afterwards, any use of a field through this scope throws
        /// NullReferenceException until Initialize runs again.
        /// </summary>
        public void Release()
        {
            InitializeGameCommand = null;
            StartGameCommand = null;
            ContinueGameCommand = null;
            ResetGameCommand = null;
            FinishGameCommand = null;
            ReleaseGameCommand = null;

            ChangeGameStateCommand = null;
            ChangeGameControlCommand = null;

            CheckGameTargetStateCommand = null;

            StartPlayerTurnCommand = null;
            EndPlayerTurnCommand = null;

            ChangePlayerMovesCommand = null;
            AddPlayerExtraMovesCommand = null;

            ChangePlayerScoresCommand = null;

            FilterInputCommand = null;

            ActivatePowerUpCommand = null;
            DeactivatePowerUpCommand = null;

            HandleInputCommand = null;
            TrySelectInputCommand = null;
            ApproveInputSelectionCommand = null;
            ResetInputSelectionCommand = null;

            UpdateTargetScoresProgressCommand = null;
            UpdateTargetFloorsProgressCommand = null;
            UpdateTargetElementsProgressCommand = null;

            HighlightPowerUpAffectCommand = null;
            ChangeHighlightCommand = null;

            UpdatePlayerActivityCommand = null;

            StartTutorialCommand = null;
            StartTutorialStepCommand = null;
            EndTutorialStepCommand = null;
            ChangeTutorialStepCommand = null;
            // Last of the 32 nulls. A command added to Initialize but not cleared here would stay
            // referenced after Release.
            HighlightTutorialHintsCommand = null;
        }
    }
}
