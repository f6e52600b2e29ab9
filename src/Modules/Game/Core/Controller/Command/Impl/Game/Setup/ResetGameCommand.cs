/*
 * Returns a session to a pre-start condition without tearing it down. It cancels an active
 * power-up or else clears the input selection, stops tasks and animations, removes element actors
 * and resets the gameplay models. Nothing happens in the None state. StartGameCommand and
 * ReleaseGameCommand dispatch the reset before going on.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Const.Actor;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Data.Types.Enum.Game;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Setup
{
    // ----------------------------------------------------------------------
    // Class : ResetGameCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class ResetGameCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public ResetGameCommand(GameContext gameContext) : base(gameContext)
        {
            
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute()
        {
            if (_gameStateModel.State == GameStateType.None)
            {
                return;
            }
            
            // Only one of the two signals is sent: power-up deactivation in the active-power-up
            // case, otherwise a direct selection reset.
            if (_powerUpModel.HasActivePowerUp)
            {
                _deactivatePowerUpSignal.Dispatch();
            }
            else
            {
                _resetInputSelectionSignal.Dispatch();
            }

            _taskManagerService.StopAll(false);
            _animationManagerService.StopAll();
            // Only actors labelled as element actors are removed, so tile actors and others remain
            // for the next start.
            _actorManagerService.RemoveByLabel(EntityLabels.ElementActor, true);
            
            // Models are reset only after tasks and animations have been stopped and element
            // actors removed.
            _gameStateModel.Reset();
            _gameProgressModel.Reset();
            _coreProcessModel.Reset();
            _gameCacheModel.Reset();
            _playerActivityModel.Reset();
            _inputModel.Reset();
            _inputSelectionModel.Reset();
            _handlingModel.Reset();
            
            _highlightModel.Reset();
            _hintModel.Reset();
            _powerUpModel.Reset();
            _tutorialModel.Reset();
        }
    }
}
