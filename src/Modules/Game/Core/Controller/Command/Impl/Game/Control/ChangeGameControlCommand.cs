/*
 * Switches the active game control: it sets the input subscription to suit the new control, stores
 * it in the game state model, then announces the change.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Game;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Control
{
    public class ChangeGameControlCommand : CommandBase
    {
        public ChangeGameControlCommand(GameContext gameContext) : base(gameContext) { }

        public void Execute(GameControlType control) {
            switch (control) {
                // Approving mode stops listening to input, while unlisted control values leave the
                // subscription as it is.
                case GameControlType.Approving:
                    _inputManagerService.Unsubscribe();
                    break;
                
                case GameControlType.Game:
                case GameControlType.Player:
                    _inputManagerService.Subscribe();
                    break;
            }
            
            _gameStateModel.Control = control;
            
            // Dispatched after the model update, so listeners see the new control there.
            _gameControlChangedSignal.Dispatch(control);
        }
    }
}
