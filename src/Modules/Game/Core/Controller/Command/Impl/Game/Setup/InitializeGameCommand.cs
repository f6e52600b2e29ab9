/*
 * Prepares a game session from an initialization payload. Every model is initialized first, then
 * the task and animation manager services, then four managers are registered with the heartbeat
 * service. Last, a prepare-field task is started, and its completion switches the game state to
 * initialized. The core model receives its settings before any query to the core provider, since
 * tutorial need, core logic, tiles and field size are all read after it. ReleaseGameCommand undoes
 * these steps.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Command.Base;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Field;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Objects.VO.Initialize;
using Modules.Game.Core.Data.Types.Enum.Game;

using m3core.v3.game;

namespace Modules.Game.Core.Controller.Command.Impl.Game.Setup
{
    // ----------------------------------------------------------------------
    // Class : InitializeGameCommand
    // ----------------------------------------------------------------------
    // Implementation of command.
    // ----------------------------------------------------------------------
    public class InitializeGameCommand : CommandBase
    {
        // Constructor ----------------------------------------------------
        public InitializeGameCommand(GameContext gameContext) : base(gameContext)
        {
            
        }
        
        
        
        // Functions ------------------------------------------------------
        public void Execute(InitializeGameVO payload)
        {
            // The task manager is initialized and registered before the field task is handed to it
            // below.
            InitializeModels(payload);
            InitializeServices();
            RegisterUpdatable();

            var taskInit = _taskProviderService.GetPrepareFieldTask();
            // The initialized state is dispatched from the task's completion callback, so
            // listeners see Initialized only after the field has been prepared.
            taskInit.SetOnComplete(delegate(TaskBase task)
            {
                _changeGameStateSignal.Dispatch(GameStateType.Initialized);
            });

            _taskManagerService.Start(taskInit);
        }
        
        
        
        private void InitializeModels(InitializeGameVO payload)
        {
            _gameSettingsModel.Initialize(payload);
            _gameStateModel.Initialize();
            _taskRegistryModel.Initialize();
            _animationRegistryModel.Initialize();
            _actorRegistryModel.Initialize();
            _bindingModel.Initialize();
            _playerActivityModel.Initialize();
            _inputSelectionModel.Initialize();
            _coreProcessModel.Initialize();
            
            // The models that take payload settings follow the parameterless ones; the core model
            // gets its settings here, ahead of the core provider queries further down.
            _inputModel.Initialize(payload.InputSettings);
            _poolModel.Initialize(payload.PoolSettings);
            _assetLibraryModel.Initialize(payload.AssetLibrarySettings);
            _coreModel.Initialize(payload.CoreSettings);
            
            _highlightModel.Initialize();
            _powerUpModel.Initialize();
            _tutorialModel.Initialize(_coreProviderService.NeedTutorial());

            var debugSettings = payload.DebugSettings;
            var coreLogic = _coreProviderService.GetCoreLogic();
            // The free-swap debug flag is copied directly onto the core logic object.
            coreLogic.isDebugSwap = debugSettings.FreeSwapEnabled;
            
            var tiles = _coreProviderService.GetTiles();
            // The cache is seeded with the tiles the core reports.
            _gameCacheModel.Initialize(tiles);
            
            var fieldSize = _coreProviderService.GetFieldSize();
            // The field size's i and j values are passed as the two grid dimensions together with
            // the field settings.
            _fieldModel.Initialize(fieldSize.i, fieldSize.j, payload.FieldSettings);
        }
        
        private void InitializeServices()
        {
            _taskManagerService.Initialize();
            _animationManagerService.Initialize();
        }
        
        private void RegisterUpdatable()
        {
            // ReleaseGameCommand unregisters these same four managers.
            _heartbeatService.Register(_taskManagerService);
            _heartbeatService.Register(_animationManagerService);
            _heartbeatService.Register(_actorManagerService);
            _heartbeatService.Register(_coreManagerService);
        }
    }
}
