/*
 * Adds one to the single floor target in the progress model for each substrate the core reports as
 * updated or deleted, then signals with the substrate and the setting. It returns without effect
 * when there is no floor target, no unit or substrate, or another kind of modification.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;

using m3core.v3.cmp;
using m3core.v3.type;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Progress
{
    // ----------------------------------------------------------------------
    // Class : UpdateTargetFloorsProgressCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class UpdateTargetFloorsProgressCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public UpdateTargetFloorsProgressCommand(GameContext gameContext) : base(gameContext)
        {
        
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(ActionUnitSub packageUnitSubstrate)
        {
            var trSetting = _gameProgressModel.TargetFloorsProgress;
            if (trSetting == null)
            {
                return;
            }

            if (packageUnitSubstrate == null)
            {
                return;
            }
        
            var substrate = packageUnitSubstrate.substrate;
            
            if (substrate == null)
            {
                return;
            }
        
            var typeModified = packageUnitSubstrate.typeModified;
            // UPDATE and DELETE both count, so each reported substrate change adds exactly one,
            // whatever the change was.
            if (typeModified != TypeModified.UPDATE && typeModified != TypeModified.DELETE)
            {
                return;
            }

            // Once the setting is complete, further substrate changes are neither counted nor
            // signalled.
            if (!trSetting.complete)
            {
                trSetting.collected += 1;
            
                _targetFloorsProgressChangedSignal.Dispatch(
                    substrate, trSetting
                );
            }
        }
    }
}
