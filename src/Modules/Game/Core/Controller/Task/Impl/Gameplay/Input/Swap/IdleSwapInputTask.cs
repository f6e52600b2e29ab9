/*
 * Animates a swap that plays out and is then undone, returning both element views to where they
 * began. Setup, Initialize and Release follow the correct-swap task, with the container on the
 * IdleSwapAnimation sorting layer. Run queues four moves on one timeline: the two outbound moves
 * start at zero, and each view's return move starts when its own outbound move ends. On the way
 * back the views trade sub-containers, so the view that went in front travels behind and the other
 * way round. The started and success signals carry false for this swap.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Swap.Correct;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Swap.Types;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Data.Types.Enum.Input;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Extensions;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Input.Swap
{
    public class IdleSwapInputTask : GameTask
    {
        private int _primaryId;
        private int _secondaryId;
        private GameActor _swapContainer;
        private GameActor _swapFrontContainer;
        private GameActor _swapBackContainer;

        public IdleSwapInputTask(GameContext gameContext) : base(gameContext)
        {
        }

        /// <summary>
        /// Expects at least two ids: index 0 is the primary element and index 1 the secondary.
        /// </summary>
        public void Setup(int[] inputIds)
        {
            _primaryId = inputIds[0];
            _secondaryId = inputIds[1];
        }

        protected override void Initialize()
        {
            base.Initialize();

            _swapContainer = _actorProviderService.GetContainer();
            _swapContainer.SetLocalZ(SortingLayers.IdleSwapAnimation);
            _swapFrontContainer = _actorProviderService.GetContainer();
            _swapBackContainer = _actorProviderService.GetContainer();
            _actorContainerService.AddToContainer(_swapContainer, _swapFrontContainer);
            _actorContainerService.AddToContainer(_swapContainer, _swapBackContainer);
            _swapFrontContainer.SetLocalZ(-0.1f);
            _swapBackContainer.SetLocalZ(0.1f);
        }

        protected override void Run()
        {
            GameActor primaryActor = _elementViewProviderService.GetView(_primaryId);
            GameActor secondaryActor = _elementViewProviderService.GetView(_secondaryId);
            
            // Start positions are captured before any move so the return moves aim at the original
            // spots; z is zeroed because depth comes from the containers.
            Vector3 secondaryActorPosition = secondaryActor.GetLocalPosition();
            secondaryActorPosition.z = 0;
            Vector3 primaryActorPosition = primaryActor.GetLocalPosition();
            primaryActorPosition.z = 0;
            CorrectSwapMoveAnimation swapMovePrimaryAnimation = _animationProviderService.GetCorrectSwapMoveAnimation(primaryActor, SwapMovePriority.Primary, secondaryActorPosition);
            swapMovePrimaryAnimation.SetOnStart(ignored =>
            {
                _actorContainerService.AddToContainer(_swapFrontContainer, primaryActor, true);
            });

            CorrectSwapMoveAnimation swapMoveSecondaryAnimation = _animationProviderService.GetCorrectSwapMoveAnimation(secondaryActor, SwapMovePriority.Secondary, primaryActorPosition);
            swapMoveSecondaryAnimation.SetOnStart(ignored =>
            {
                _actorContainerService.AddToContainer(_swapBackContainer, secondaryActor, true);
            });
            
            // Return move for the primary view: back to its own start, with Secondary priority and
            // the back sub-container.
            CorrectSwapMoveAnimation swapMoveSecondaryReverseAnimation = _animationProviderService.GetCorrectSwapMoveAnimation(primaryActor, SwapMovePriority.Secondary, primaryActorPosition);
            swapMoveSecondaryReverseAnimation.SetOnStart(ignored =>
            {
                _actorContainerService.AddToContainer(_swapBackContainer, primaryActor, true);
            });
            
            // Return move for the secondary view: back to its own start, now with Primary priority
            // and the front sub-container.
            CorrectSwapMoveAnimation swapMovePrimaryReverseAnimation = _animationProviderService.GetCorrectSwapMoveAnimation(secondaryActor, SwapMovePriority.Primary, secondaryActorPosition);
            swapMovePrimaryReverseAnimation.SetOnStart(ignored =>
            {
                _actorContainerService.AddToContainer(_swapFrontContainer, secondaryActor, true);
            });

            AnimationTimeline idleSwapTimeline = _animationProviderService.GetTimeline();
            idleSwapTimeline.Insert(0, swapMovePrimaryAnimation);
            idleSwapTimeline.Insert(0, swapMoveSecondaryAnimation);
            // Each return starts at its own view's outbound duration; if every move lasts 0.2,
            // both returns start at 0.2 and the views are home at 0.4.
            idleSwapTimeline.Insert(swapMovePrimaryAnimation.Duration, swapMoveSecondaryReverseAnimation);
            idleSwapTimeline.Insert(swapMoveSecondaryAnimation.Duration, swapMovePrimaryReverseAnimation);
            // The completion callback comes only after the return moves, since they extend the
            // timeline.
            idleSwapTimeline.SetOnComplete(ignored =>
            {
                _conditionComplete = true;
            });

            _animationManagerService.Start(idleSwapTimeline);
            
            _inputHandlingStartedSignal.Dispatch(CoreInputType.Swap, false);
        }

        protected override void Complete()
        {
            _inputHandlingSuccessSignal.Dispatch(CoreInputType.Swap, false);
        }
        
        protected override void Release()
        {
            // Views are taken out of the sub-containers before the swap container is removed.
            _actorContainerService.RemoveAllFromContainer(_swapFrontContainer);
            _actorContainerService.RemoveAllFromContainer(_swapBackContainer);
            _actorManagerService.Remove(_swapContainer, false);
            
            base.Release();
        }
    }
}
