/*
 * Grants extra moves through the core provider, then reads the extra amount from the target's
 * limitation and dispatches it as a move delta of type Extra.
 */
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Context;
using m3core.v3.api;
using m3core.v3.cmp;
using Modules.Game.Core.Data.Types.Enum.Player;

namespace Modules.Game.Core.Controller.Command.Impl.Player.Moves
{
    public class AddPlayerExtraMovesCommand : CommandBase
    {
        public AddPlayerExtraMovesCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute()
        {
            _coreProviderService.AddExtraMoves();

            ITarget target = _coreProviderService.GetTarget();
            TrLimitation trLimitation = target.limitation;
            int deltaMoves = trLimitation.extraValue;

            _changePlayerMovesSignal.Dispatch(deltaMoves, MovesChangeType.Extra);
        }
    }

}
