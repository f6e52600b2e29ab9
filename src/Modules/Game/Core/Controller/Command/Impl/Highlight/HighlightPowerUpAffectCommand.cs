/*
 * While a power-up is active, it copies the current input selection into a coordinate array. For
 * the trumpet power-up only, it asks the core which positions would be affected and highlights
 * them. Other power-ups leave highlighting untouched, and no existing highlight is removed first.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;

using Common.Tools.Collections.List;
using m3core.v3.type;
using m3core.v3.api;
using m3core.v3.cmp;

namespace Modules.Game.Core.Controller.Command.Impl.Highlight
{
    // ----------------------------------------------------------------------
    // Class : HighlightPowerUpAffectCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class HighlightPowerUpAffectCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public HighlightPowerUpAffectCommand(GameContext gameContext) : base(gameContext)
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute()
        {
            if (!_powerUpModel.HasActivePowerUp)
            {
                return;
            }
            
            BetterList<PVector2> selected = _inputSelectionService.GetSelection();
            // The selection is copied item by item into an array of exactly size entries, the form
            // GetPowerUpAffect takes.
            var inputCoords = new PVector2[selected.size];
        
            for (int i = 0, c = selected.size; i < c; i++)
            {
                inputCoords[i] = selected[i];
            }
            
            if (_powerUpModel.ActivePowerUp == TypePower.POWER_UP_TRUMPET)
            {
                var powerUp = _coreProviderService.GetPowerUpAffect(inputCoords);
                var affectedElements = powerUp.positions;
            
                // Existing highlights are not cleared, unlike in HighlightTutorialHintsCommand;
                // the affected positions are added to whatever is already highlighted.
                _highlightService.AddHighlight(affectedElements.ToArray());
            }
        }
    }
}
