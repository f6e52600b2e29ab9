/*
 * Stores a new game state and announces it: the state is written to the state model first, then
 * the signal matching it fires. The started and finished signals carry the core's current target,
 * and the started signal also carries whether the session is a continuation. Any other state is
 * stored without a signal.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Game;

using m3core.v3.api;
using m3core.v3.type;

namespace Modules.Game.Core.Controller.Command.Impl.Game.State
{
    // ----------------------------------------------------------------------
    // Class : ChangeGameStateCommand
    // ----------------------------------------------------------------------
    public class ChangeGameStateCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public ChangeGameStateCommand(GameContext gameContext) : base(gameContext) 
        { 
        
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(GameStateType state)
        {
            // Writing before dispatch means listeners that read the state model already see the
            // new state.
            _gameStateModel.State = state;
            
            switch (state)
            {
                case GameStateType.Initialized:
                    _gameInitializedSignal.Dispatch();
                    break;
                
                case GameStateType.Started:
                    var target = _coreProviderService.GetTarget();
                    // IsContinue is set true by ContinueGameCommand before it dispatches Started.
                    _gameStartedSignal.Dispatch(target, _gameStateModel.IsContinue);
                    break;
                
                case GameStateType.Finished:
                    var target2 = _coreProviderService.GetTarget();
                    _gameFinishedSignal.Dispatch(target2);
                    break;
                
                case GameStateType.Released:
                    _gameReleasedSignal.Dispatch();
                    break;
            }
        }
    }
}
