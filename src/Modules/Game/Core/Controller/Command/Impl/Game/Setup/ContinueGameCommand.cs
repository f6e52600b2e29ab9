/*
 * Resumes a finished game by resetting the cached target state to still playing, marking the
 * session as continued, switching the game to the started state and starting gameplay after the
 * given delay. Nothing happens unless the game is currently finished.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Enum.Game;

using m3core.v3.type;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Setup
{
    // ----------------------------------------------------------------------
    // Class : ContinueGameCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class ContinueGameCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public ContinueGameCommand(GameContext gameContext) : base(gameContext)
        {

        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(float delay)
        {
            if (_gameStateModel.State != GameStateType.Finished)
            {
                return;
            }
            
            // CheckGameTargetStateCommand compares against this cached value, so after a continue
            // the next end state counts as a fresh change and fires its completed or failed signal
            // again.
            _gameCacheModel.TargetState = LevelState.STILL_PLAYING;
            _gameStateModel.IsContinue = true;

            _changeGameStateSignal.Dispatch(
                GameStateType.Started
            );
            
            // True marks this start as a continuation, unlike the false that StartGameCommand
            // passes for a fresh start.
            _startGamePlaySignal.Dispatch(true, delay);
        }
    }
}
