/*
 * Adds a score delta to the score target in the progress model and signals the delta with the
 * updated setting; it does nothing when there is no score target or it is already complete.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;

using m3core.v3.cmp;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Progress
{
    // ----------------------------------------------------------------------
    // Class : UpdateTargetScoresProgressCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class UpdateTargetScoresProgressCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public UpdateTargetScoresProgressCommand(GameContext gameContext) : base(gameContext)
        {
        
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(int deltaCount)
        {
            var trSetting = _gameProgressModel.TargetScoresProgress;
            if (trSetting == null)
            {
                return;
            }
            
            if (!trSetting.complete)
            {
                // The delta is added as given, with no clamping at this point; for example 90
                // collected plus a delta of 30 stores 120, because completeness is checked only
                // before the addition.
                trSetting.collected += deltaCount;
            
                _targetScoresProgressChangedSignal.Dispatch(
                    deltaCount, trSetting
                );
            }
        }
    }
}
