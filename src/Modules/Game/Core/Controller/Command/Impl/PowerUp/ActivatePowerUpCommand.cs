/*
 * Tries to activate a power-up while the game is Started and the player has control. Any active
 * power-up is deactivated first, then the core is asked to activate the new one. On ACTIVATE, the
 * selection is reset, the highlight is set by power type, and the model stores the power and
 * whether it needs validation. Whenever the game is Started, a result signal follows, with
 * isActivated false if control was elsewhere or the core refused.
 */
using m3core.v3.api;
using m3core.v3.type;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Game;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Highlight;

namespace Modules.Game.Core.Controller.Command.Impl.PowerUp
{
    public class ActivatePowerUpCommand : CommandBase
    {
        public ActivatePowerUpCommand(GameContext gameContext) : base(gameContext) { }
        
        public void Execute(TypePower typePower)
        {
            if (_gameStateModel.State != GameStateType.Started)
                return;

            bool isActivated = false;
            // Stays true when activation does not happen, so such a dispatch carries needValidate
            // true.
            bool needValidate = true;

            if (_gameStateModel.Control == GameControlType.Player)
            {
                if (_powerUpModel.HasActivePowerUp)
                    _deactivatePowerUpSignal.Dispatch();

                TypeActivePowerUp typeActivate = _coreProviderService.ActivatePowerUp(typePower);
                if (typeActivate == TypeActivePowerUp.ACTIVATE)
                {
                    _resetInputSelectionSignal.Dispatch();

                    switch (typePower)
                    {
                        // Net and trumpet both use Basic highlighting and need validation,
                        // differing only in the flag. Every other power type skips validation.
                        case TypePower.POWER_UP_NET:
                            _changeHighlightSignal.Dispatch(HighlightType.Basic, true);
                            break;
                        case TypePower.POWER_UP_TRUMPET:
                            _changeHighlightSignal.Dispatch(HighlightType.Basic, false);
                            break;
                        default:
                            needValidate = false;
                            break;
                    }

                    _powerUpModel.ActivePowerUp = typePower;
                    _powerUpModel.NeedValidate = needValidate;

                    isActivated = true;
                }
            }

            _powerUpActivationSuccessSignal.Dispatch(typePower, isActivated, needValidate);
        }
    }
}
