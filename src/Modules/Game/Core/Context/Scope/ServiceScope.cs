/*
 * Holds one instance of each of 24 service types, each constructed with the shared context, and
 * exposes them through GameContext.ServiceScope. GameContext builds this scope after models,
 * signals and commands but before mediators, so on a fresh context only MediatorScope is still
 * null while these constructors run. Neither this scope nor GameContext calls Initialize or
 * Release on any service. Release just clears every field, so any cleanup a service needs is not
 * triggered here.
 */
using Modules.Game.Core.Service.Actor;
using Modules.Game.Core.Service.AssetLibrary;
using Modules.Game.Core.Service.Animation;
using Modules.Game.Core.Service.Binding;
using Modules.Game.Core.Service.Core;
using Modules.Game.Core.Service.Grid;
using Modules.Game.Core.Service.Heartbeat;
using Modules.Game.Core.Service.Highlight;
using Modules.Game.Core.Service.Input;
using Modules.Game.Core.Service.Task;
using Modules.Game.Core.Service.View;

namespace Modules.Game.Core.Context.Scope
{
    public class ServiceScope
    {
        /// <summary>
        /// Each field holds one instance per context, shared by every caller that goes through
        /// GameContext.ServiceScope.
        /// </summary>
        public HeartbeatService HeartbeatService;
        
        public ActorFactoryService ActorFactoryService;
        public ActorManagerService ActorManagerService;
        public ActorProviderService ActorProviderService;
        public ActorContainerService ActorContainerService;
        
        public TaskManagerService TaskManagerService;
        public TaskProviderService TaskProviderService;
        
        public AnimationManagerService AnimationManagerService;
        public AnimationProviderService AnimationProviderService;
        public AnimationBuilderService AnimationBuilderService;
        public EffectProviderService EffectProviderService;
        
        public CoreManagerService CoreManagerService;
        public CoreProviderService CoreProviderService;
        
        public BindingService BindingService;
        
        public GridService GridService;
        
        public HighlightService HighlightService;
        
        public InputManagerService InputManagerService;
        public InputSelectionService InputSelectionService;
        
        public AssetLibraryService AssetLibraryService;
        public SpriteProviderService SpriteProviderService;
        public ColorProviderService ColorProviderService;
        public MeshProviderService MeshProviderService;
        
        public TileViewProviderService TileViewProviderService;
        public ElementViewProviderService ElementViewProviderService;
        
        /// <summary>
        /// Builds services in field order. A constructor that reads another service through the
        /// context would find later ones, such as the view providers at the end, still null.
        /// </summary>
        public void Initialize(GameContext gameContext)
        {
            HeartbeatService = new HeartbeatService(gameContext);
            
            ActorFactoryService = new ActorFactoryService(gameContext);
            ActorManagerService = new ActorManagerService(gameContext);
            ActorProviderService = new ActorProviderService(gameContext);
            ActorContainerService = new ActorContainerService(gameContext);
            
            TaskManagerService = new TaskManagerService(gameContext);
            TaskProviderService = new TaskProviderService(gameContext);
            
            AnimationManagerService = new AnimationManagerService(gameContext);
            AnimationProviderService = new AnimationProviderService(gameContext);
            AnimationBuilderService = new AnimationBuilderService(gameContext);
            EffectProviderService = new EffectProviderService(gameContext);
            
            CoreManagerService = new CoreManagerService(gameContext);
            CoreProviderService = new CoreProviderService(gameContext);
            
            BindingService = new BindingService(gameContext);
            
            GridService = new GridService(gameContext);
            
            HighlightService = new HighlightService(gameContext);
            
            InputManagerService = new InputManagerService(gameContext);
            InputSelectionService = new InputSelectionService(gameContext);
            
            AssetLibraryService = new AssetLibraryService(gameContext);
            SpriteProviderService = new SpriteProviderService(gameContext);
            ColorProviderService = new ColorProviderService(gameContext);
            MeshProviderService = new MeshProviderService(gameContext);
            
            TileViewProviderService = new TileViewProviderService(gameContext);
            ElementViewProviderService = new ElementViewProviderService(gameContext);
        }

        /// <summary>
        /// Clears all 24 fields in creation order without calling anything on the services.
        /// Afterwards, any use through this scope throws NullReferenceException until Initialize
        /// runs again.
        /// </summary>
        public void Release()
        {
            HeartbeatService = null;

            ActorFactoryService = null;
            ActorManagerService = null;
            ActorProviderService = null;
            ActorContainerService = null;
            
            TaskManagerService = null;
            TaskProviderService = null;
            
            AnimationManagerService = null;
            AnimationProviderService = null;
            AnimationBuilderService = null;
            EffectProviderService = null;
            
            CoreManagerService = null;
            CoreProviderService = null;
            
            BindingService = null;
            
            GridService = null;
            
            HighlightService = null;
            
            InputManagerService = null;
            InputSelectionService = null;
            
            AssetLibraryService = null;
            SpriteProviderService = null;
            ColorProviderService = null;
            MeshProviderService = null;
            
            TileViewProviderService = null;
            // A service added to Initialize needs a matching null here, or it stays referenced
            // after GameContext.Release.
            ElementViewProviderService = null;
        }
    }
}
