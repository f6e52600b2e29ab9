/*
 * Clears the player's input state: it resets the input model, removes highlights and the
 * selection, marks the selection unvalidated, and then signals that the reset succeeded.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;

namespace Modules.Game.Core.Controller.Command.Impl.Input
{
    // ----------------------------------------------------------------------
    // Class : ResetInputSelectionCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class ResetInputSelectionCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public ResetInputSelectionCommand(GameContext gameContext) : base(gameContext)
        {
            
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute()
        {
            _inputModel.Reset();
            _highlightService.RemoveHighlight();
            _inputSelectionService.RemoveSelection();
            // Clearing the flag means the press-up check in FilterInputCommand needs a fresh
            // validation before a power-up that requires one can move to approving.
            _inputSelectionModel.IsValidated = false;
            _inputSelectionResetSuccessSignal.Dispatch();
        }
    }
}
