/*
 * Tears down a session built by InitializeGameCommand. A running game is finished first, then
 * reset. After that, all tasks are stopped and the task and animation managers released, all
 * actors removed, the four managers unregistered from the heartbeat and the models released.
 * Nothing happens when the state is None.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Data.Types.Const.Actor;
using Modules.Game.Core.Data.Types.Enum.Game;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Setup
{
    // ----------------------------------------------------------------------
    // Class : ReleaseGameCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class ReleaseGameCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public ReleaseGameCommand(GameContext gameContext) : base(gameContext)
        {
            
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute()
        {
            if (_gameStateModel.State == GameStateType.None)
            {
                return;
            }
            
            if (_gameStateModel.State == GameStateType.Started)
            {
                // Finishing first means a running game gets input unsubscription and its finished
                // state before anything is torn down.
                _finishGameSignal.Dispatch();
            }
            
            // Reset runs while services and models still exist, because ResetGameCommand stops
            // tasks and animations and resets models that are released only afterwards.
            _resetGameSignal.Dispatch();
            ReleaseServices();
            RemoveActors();
            UnregisterUpdatable();
            ReleaseModels();
        }
        
        
        
        private void ReleaseServices()
        {
            // Tasks are stopped before the task manager is released; teardown passes true here,
            // while ResetGameCommand calls StopAll(false).
            _taskManagerService.StopAll(true);
            _taskManagerService.Release();
            _animationManagerService.Release();
        }
        
        private void RemoveActors()
        {
            // Every actor is removed here, whereas a reset removes only element actors.
            _actorManagerService.RemoveAll(true);
        }
        
        private void UnregisterUpdatable()
        {
            _heartbeatService.Unregister(_taskManagerService);
            _heartbeatService.Unregister(_animationManagerService);
            _heartbeatService.Unregister(_actorManagerService);
            _heartbeatService.Unregister(_coreManagerService);
        }
        
        private void ReleaseModels()
        {
            // Models are released last, after the managers are released and unregistered from the
            // heartbeat.
            _fieldModel.Release();
            _playerActivityModel.Release();
            _gameCacheModel.Release();
            _coreProcessModel.Release();
            _coreModel.Release();
            _poolModel.Release();
            _assetLibraryModel.Release();
            _bindingModel.Release();
            _inputSelectionModel.Release();
            _inputModel.Release();
            _actorRegistryModel.Release();
            _animationRegistryModel.Release();
            _taskRegistryModel.Release();
            _gameStateModel.Release();
            _gameProgressModel.Release();
            _gameSettingsModel.Release();
            
            _highlightModel.Release();
            _hintModel.Release();
            _powerUpModel.Release();
            _tutorialModel.Release();
        }
    }
}
