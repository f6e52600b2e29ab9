/*
 * Applies a signed delta to the player's move count, clamping at zero, and dispatches the count,
 * delta and change type.
 */
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Types.Enum.Player;

namespace Modules.Game.Core.Controller.Command.Impl.Player.Moves
{
    public class ChangePlayerMovesCommand : CommandBase
    {

        public ChangePlayerMovesCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute(int deltaCount, MovesChangeType changeType)
        {
            int moves = _gameProgressModel.PlayerMovesCount;
            moves += deltaCount;

            // With 1 move and delta -3 this stores 0, yet the signal still carries -3.
            if (moves < 0) moves = 0;

            _gameProgressModel.PlayerMovesCount = moves;

            _playerMovesCountChangedSignal.Dispatch(moves, deltaCount, changeType);
        }
    }
}
