/*
 * Stores the highlight type and whether the selection is highlighted in the highlight model;
 * StartGameCommand uses it to choose basic highlighting with selection on.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Highlight;

namespace Modules.Game.Core.Controller.Command.Impl.Highlight
{
    // ----------------------------------------------------------------------
    // Class : ChangeHighlightCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class ChangeHighlightCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public ChangeHighlightCommand(GameContext gameContext) : base(gameContext) 
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(HighlightType highlight, bool highlightSelection)
        {
            // Both values are stored as given, with no check and no signal; readers pick them up
            // from the model.
            _highlightModel.HighlightType = highlight;
            _highlightModel.HighlightSelection = highlightSelection;
        }
    }
}
