/*
 * In tutorial mode, replaces all highlights with the positions of the current tutorial step's
 * input elements; outside tutorial mode it does nothing.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;

using m3core.v3.game.cmp;
using m3core.v3.game.api;
using m3core.v3.cmp;

namespace Modules.Game.Core.Controller.Command.Impl.Highlight
{
    // ----------------------------------------------------------------------
    // Class : HighlightTutorialHintsCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class HighlightTutorialHintsCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public HighlightTutorialHintsCommand(GameContext gameContext) : base(gameContext)
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute()
        {
            var isTutorial = _tutorialModel.IsTutorialMode;
            if (!isTutorial)
            {
                return;
            }
            
            var tutorialStep = _tutorialModel.TutorialStep;
            var elements = tutorialStep.inputElements;
            // One coordinate per input element, in the step's order; with no input elements the
            // array is empty and the board ends with no highlights after the removal below.
            var coords = new PVector2[elements.Length];

            for (int i = 0, c = elements.Length; i < c; i++)
            {
                GElement element = elements[i];
                coords[i] = element.position;
            }
            
            // Removing first makes the step's elements the only highlighted cells.
            _highlightService.RemoveHighlight();
            _highlightService.AddHighlight(coords);
        }
    }
}
