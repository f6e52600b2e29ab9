/*
 * Counts collected target elements when the core reports an element deleted. It uses the element's
 * last state when one is present, decides by type whether the deletion counts, finds the first
 * element target in the progress model with the same type and color, and increments it unless it
 * is complete. Each increment is followed by a signal carrying the element and the setting.
 * Nothing happens when the progress model holds no element targets.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;

using m3core.v3.cmp;
using m3core.v3.type;
using m3core.v3.game.api;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Progress
{
    // ----------------------------------------------------------------------
    // Class : UpdateTargetElementsProgressCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class UpdateTargetElementsProgressCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public UpdateTargetElementsProgressCommand(GameContext gameContext) : base(gameContext)
        {
        
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(ActionUnit packageUnit)
        {
            var trSettings = _gameProgressModel.TargetElementsProgress; 
            if (trSettings == null)
            {
                return;
            }
            
            // Only deletions count; updates and any other modification leave progress untouched.
            var typeModified = packageUnit.typeModified;
            if (typeModified != TypeModified.DELETE)
            {
                return;
            }
            
            var lastState = packageUnit.lastState;
            // lastState is preferred, so the type and color matched are the ones the element had
            // when it was removed; the element itself is used only when no last state was
            // recorded.
            var element = lastState ?? packageUnit.element;
            
            if (element == null)
            {
                return;
            }
            
            var success = false;
            
            // GRAB elements always count, JEWEL elements count only when the unit flags a recipe
            // target change, and every other type is ignored.
            switch (element.type)
            {
                case TypeElement.GRAB:
                    success = true;
                    break;
                
                case TypeElement.JEWEL:
                    success = packageUnit.isChangeRecipeTarget;
                    break;
            }
            
            if (success)
            {
                TrSetting targetSettings = null;
                
                // The search stops at the first setting with equal type and color, so a later
                // duplicate setting for the same element is never incremented.
                for (int i = 0, c = trSettings.Count; i < c; i++)
                {
                    var trSetting = trSettings[i];
                    var trComponent = trSetting.component;

                    if (trComponent.typeElement == element.type && trComponent.color == element.color)
                    {
                        targetSettings = trSetting;
                        break; 
                    }
                }
                
                // With no match or a complete setting, nothing is incremented and no signal fires;
                // otherwise each counted deletion adds exactly one.
                if (targetSettings != null && !targetSettings.complete)
                {
                    targetSettings.collected += 1;
                    
                    _targetElementsProgressChangedSignal.Dispatch(
                        element, targetSettings
                    );
                }
            }
        }
    }
}
