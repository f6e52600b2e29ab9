/*
 * Ends a running game: only when the state is started, it stops input subscription, hands control
 * to the game and switches the state to finished.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Game;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Setup
{
    // ----------------------------------------------------------------------
    // Class : FinishGameCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class FinishGameCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public FinishGameCommand(GameContext gameContext) : base(gameContext)
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute()
        {
            if (_gameStateModel.State != GameStateType.Started)
            {
                return;
            }
            
            // This undoes the Subscribe call made at the end of StartGameCommand.
            _inputManagerService.Unsubscribe();
            
            // Control changes before the state, so handlers of the finished state already see game
            // control rather than player control.
            _changeGameControlSignal.Dispatch(GameControlType.Game);
            _changeGameStateSignal.Dispatch(GameStateType.Finished);
        }
    }
}
