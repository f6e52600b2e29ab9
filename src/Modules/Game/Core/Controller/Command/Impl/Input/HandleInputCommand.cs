/*
 * Acts on an approved input. For swaps, it stops the hint animation when a swapped cell lies in
 * the current hint, then starts a correct or idle swap task according to the core's input result.
 * For the power-up input types it dispatches started and success signals at once and starts no
 * task. Any other combination does nothing.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Data.Types.Enum.Input;

using m3core.v3.type;
using m3core.v3.cmp;
using m3core.v3.api;

namespace Modules.Game.Core.Controller.Command.Impl.Input
{
    // ----------------------------------------------------------------------
    // Class : HandleInputCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class HandleInputCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public HandleInputCommand(GameContext gameContext) : base(gameContext)
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(int[] inputIds, PVector2[] inputCoords, CoreInputType inputType, TypeInputResult inputResult)
        {
            GameTask task = null;
            
            switch (inputType)
            {
                case CoreInputType.Swap:
                    
                    // The hint animation stops only when at least one input coordinate matches the
                    // position of a hinted element's box.
                    var containsInputCoords = HintContainsInputCoords(inputCoords);
                    if (containsInputCoords)
                    {
                        _animationManagerService.StopByLabel(EntityLabels.HintAnimation);
                    }

                    // Results other than CORRECT and IDLING leave the task null, so nothing is
                    // started below.
                    switch (inputResult)
                    {
                        case TypeInputResult.CORRECT:
                            task = _taskProviderService.GetCorrectSwapInputTask(
                                inputIds
                            );
                            break;
                        
                        case TypeInputResult.IDLING:
                            task = _taskProviderService.GetIdleSwapInputTask(
                                inputIds
                            );
                            break;
                    }
                    break;
                
                case CoreInputType.NetPowerUp:
                case CoreInputType.DreamTrumpetPowerUp:
                case CoreInputType.SnozzcumberPowerUp:
                case CoreInputType.FrobscottlePowerUp:
                case CoreInputType.CasePowerUp:
                    
                    // Power-up input reports started and then success immediately, both with true;
                    // no task is run for it here.
                    _inputHandlingStartedSignal.Dispatch(inputType, true);
                    _inputHandlingSuccessSignal.Dispatch(inputType, true);
                    break;
            }
            
            if (task != null)
            {
                _taskManagerService.Start(task);
            }
        }

        
        
        /// <summary>
        /// Returns true when any hint element's parent box has a position equal to any input
        /// coordinate; null coordinates, no hint, a null element list or elements without a parent
        /// all give false. For example, hint boxes at (1,1), (1,2), (1,3) and a swap of (1,3) with
        /// (2,3) give true.
        /// </summary>
        private bool HintContainsInputCoords(PVector2[] inputCoords)
        {
            if (inputCoords == null)
            {
                return false;
            }
            
            var hint = _handlingModel.HandlingPossibleMatch;
            if (hint == null)
            {
                return false;
            }
            
            var result = false;
            var elements = hint.elements;
            
            if (elements != null)
            {
                for (int i = 0, elements_c = elements.Count; i < elements_c; i++)
                {
                    var element = elements[i];
                    var box = element.parent;
                    
                    if (box != null)
                    {
                        var position = box.position;
                        
                        for (int j = 0, coords_c = inputCoords.Length; j < coords_c; j++)
                        {
                            var inputCoord = inputCoords[j];
                            
                            if (position == inputCoord)
                            {
                                result = true;
                                break;
                            }
                        }

                        // The match found in the inner loop also ends the outer loop, so the
                        // search stops at the first hit.
                        if (result)
                        {
                            break;
                        }
                    }
                }
            }
            
            return result;
        }
    }
}
