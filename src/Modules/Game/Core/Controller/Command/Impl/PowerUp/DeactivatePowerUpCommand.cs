/*
 * Deactivates the power-up in the core and the model, reports which power was active, resets the
 * selection and restores Basic highlighting with flag true.
 */
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Highlight;
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Command.Impl.PowerUp
{
    public class DeactivatePowerUpCommand : CommandBase
    {
        public DeactivatePowerUpCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute()
        {
            // Captured before the model is set to NO_POWER so the signal names the deactivated
            // power.
            var prevActivePowerUp = _powerUpModel.ActivePowerUp;

            _coreProviderService.DeactivatePowerUp();

            _powerUpModel.ActivePowerUp = m3core.v3.type.TypePower.NO_POWER;
            _powerUpModel.NeedValidate = false;
            
            _powerUpDeactivationSuccessSignal.Dispatch(prevActivePowerUp);
            _resetInputSelectionSignal.Dispatch();

            _changeHighlightSignal.Dispatch(HighlightType.Basic, true);
        }
    }
}
