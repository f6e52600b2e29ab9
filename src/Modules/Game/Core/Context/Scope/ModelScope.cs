/*
 * Holds 22 models, each constructed with the shared context, and exposes them through
 * GameContext.ModelScope. GameContext builds this scope first, so on a fresh context no other
 * scope exists while these constructors run. Among these models, GameContext calls Initialize and
 * Release only on the heartbeat registry. It initializes the registry after all scopes exist and
 * releases it before this scope's Release, which itself only clears references.
 */
using Modules.Game.Core.Model.Actor;
using Modules.Game.Core.Model.AssetLibrary;
using Modules.Game.Core.Model.Animation;
using Modules.Game.Core.Model.Binding;
using Modules.Game.Core.Model.Core;
using Modules.Game.Core.Model.Field;
using Modules.Game.Core.Model.Handling;
using Modules.Game.Core.Model.Heartbeat;
using Modules.Game.Core.Model.Highlight;
using Modules.Game.Core.Model.Hint;
using Modules.Game.Core.Model.Input;
using Modules.Game.Core.Model.Player;
using Modules.Game.Core.Model.Pool;
using Modules.Game.Core.Model.PowerUp;
using Modules.Game.Core.Model.Settings;
using Modules.Game.Core.Model.State;
using Modules.Game.Core.Model.Task;
using Modules.Game.Core.Model.Tutorial;

namespace Modules.Game.Core.Context.Scope
{
    public class ModelScope
    {
        public GameSettingsModel GameSettingsModel;
        public GameStateModel GameStateModel;
        public GameCacheModel GameCacheModel;
        public GameProgressModel GameProgressModel;
        
        public HeartbeatRegistryModel HeartbeatRegistryModel;
        public TaskRegistryModel TaskRegistryModel;
        public AnimationRegistryModel AnimationRegistryModel;
        public ActorRegistryModel ActorRegistryModel;

        public InputModel InputModel;
        public InputSelectionModel InputSelectionModel;
        public BindingModel BindingModel;
        
        public AssetLibraryModel AssetLibraryModel;
        public PoolModel PoolModel;
        
        public CoreModel CoreModel;
        public CoreProcessModel CoreProcessModel;
        
        public PlayerActivityModel PlayerActivityModel;
        
        public FieldModel FieldModel;
        public HandlingModel HandlingModel;
        public HighlightModel HighlightModel;
        public HintModel HintModel;
        public PowerUpModel PowerUpModel;
        
        public TutorialModel TutorialModel;
        
        /// <summary>
        /// Order matters only if a model's constructor reads another model through the context:
        /// fields set later, such as TutorialModel, are still null while earlier ones are built.
        /// </summary>
        public void Initialize(GameContext gameContext)
        {
            GameSettingsModel = new GameSettingsModel(gameContext);
            GameStateModel = new GameStateModel(gameContext);
            GameCacheModel = new GameCacheModel(gameContext);
            GameProgressModel = new GameProgressModel(gameContext);

            // Constructed here, but its Initialize runs later from GameContext.InitializeRequired,
            // once commands, services and mediators also exist.
            HeartbeatRegistryModel = new HeartbeatRegistryModel(gameContext);
            TaskRegistryModel = new TaskRegistryModel(gameContext);
            AnimationRegistryModel = new AnimationRegistryModel(gameContext);
            ActorRegistryModel = new ActorRegistryModel(gameContext);

            InputModel = new InputModel(gameContext);
            InputSelectionModel = new InputSelectionModel(gameContext);
            BindingModel = new BindingModel(gameContext);

            AssetLibraryModel = new AssetLibraryModel(gameContext);
            PoolModel = new PoolModel(gameContext);

            CoreModel = new CoreModel(gameContext);
            CoreProcessModel = new CoreProcessModel(gameContext);

            PlayerActivityModel = new PlayerActivityModel(gameContext);

            FieldModel = new FieldModel(gameContext);
            HandlingModel = new HandlingModel(gameContext);
            HighlightModel = new HighlightModel(gameContext);
            HintModel = new HintModel(gameContext);
            PowerUpModel = new PowerUpModel(gameContext);
            
            TutorialModel = new TutorialModel(gameContext);
        }

        /// <summary>
        /// Sets all 22 fields to null and calls nothing on the models. GameCacheModel is cleared
        /// further down than it is created, which is harmless because clearing has no ordering
        /// effects.
        /// </summary>
        public void Release()
        {
            GameSettingsModel = null;
            GameStateModel = null;
            GameProgressModel = null;
            
            // By the time this runs, GameContext.ReleaseRequired has already called Release on
            // this registry.
            HeartbeatRegistryModel = null;
            TaskRegistryModel = null;
            AnimationRegistryModel = null;
            ActorRegistryModel = null;

            InputModel = null;
            InputSelectionModel = null;
            BindingModel = null;
            
            AssetLibraryModel = null;
            PoolModel = null;
            
            CoreModel = null;
            CoreProcessModel = null;
            GameCacheModel = null;
            
            PlayerActivityModel = null;
            
            FieldModel = null;
            HandlingModel = null;
            HighlightModel = null;
            HintModel = null;
            PowerUpModel = null;
            
            TutorialModel = null;
        }
    }
}
