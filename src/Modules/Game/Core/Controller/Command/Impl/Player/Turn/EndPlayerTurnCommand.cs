/*
 * Ends a turn by dispatching a one-move decrement of type Turn. It ends the tutorial step when in
 * tutorial mode, resets the input selection, and announces the turn number.
 */
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Player;
using Modules.Game.Core.Context;

namespace Modules.Game.Core.Controller.Command.Impl.Player.Turn
{
    public class EndPlayerTurnCommand : CommandBase
    {
        public EndPlayerTurnCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute()
        {
            _changePlayerMovesSignal.Dispatch(-1, MovesChangeType.Turn);

            bool tutorialMode = _tutorialModel.IsTutorialMode;
            if (tutorialMode)
                _endTutorialStepSignal.Dispatch();

            _resetInputSelectionSignal.Dispatch();

            _playerTurnEndedSignal.Dispatch(_playerActivityModel.TurnNumber, _tutorialModel.IsTutorialMode);
        }
    }
}
