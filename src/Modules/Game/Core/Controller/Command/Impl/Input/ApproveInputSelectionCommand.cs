/*
 * Turns the current input selection into parallel arrays of element ids and coordinates, reads the
 * core's input type and dispatches them with the approval flag. No selected coordinate is dropped.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Const.Input;
using Modules.Game.Core.Data.Types.Enum.Input;

using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.game.api;

using Common.Tools.Collections.List;

namespace Modules.Game.Core.Controller.Command.Impl.Input
{
    // ----------------------------------------------------------------------
    // Class : ApproveInputSelectionCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class ApproveInputSelectionCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public ApproveInputSelectionCommand(GameContext gameContext) : base(gameContext)
        {
            
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(bool isApproved)
        {
            BetterList<PVector2> inputSelection = _inputSelectionService.GetSelection();
            // Both arrays get one slot per selected coordinate, so index i in the ids matches
            // index i in the coordinates.
            int[] inputIds = new int[inputSelection.size];
            PVector2[] inputCoords = new PVector2[inputSelection.size];
            
            for (int i = 0, c = inputSelection.size; i < c; i++)
            {
                PVector2 inputCoord = inputSelection[i];
                inputCoords[i] = inputCoord;
                
                GElement targetElement = _coreProviderService.GetElement(inputCoord);
                // When no element is found at a coordinate, its id slot keeps the default 0 and
                // the arrays stay aligned; for example a selection of two cells whose second is
                // empty yields ids {7, 0}.
                if (targetElement != null)
                {
                    inputIds[i] = targetElement.id;
                }
            }

            CoreInputType coreInputType = _coreProviderService.GetCoreInputType();
            _inputSelectionApprovingSuccessSignal.Dispatch(inputIds, inputCoords, coreInputType, isApproved);
        }
    }
}
