/*
 * Animates a valid swap of two element views. Initialize builds a container on the
 * CorrectSwapAnimation sorting layer that holds a front and a back sub-container, offset in
 * opposite local z directions. Run moves the primary view to the secondary's position and the
 * secondary to the primary's, both from time zero, and moves each view into its sub-container as
 * its animation starts, so the two views sit at different depths while they cross. Completion of
 * the timeline sets the condition flag, Complete dispatches the success signal, and Release
 * empties both sub-containers and removes the swap container.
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
    public class CorrectSwapInputTask : GameTask
    {
        private int _primaryId;
        private int _secondaryId;
        private GameActor _swapContainer;
        private GameActor _swapFrontContainer;
        private GameActor _swapBackContainer;

        public CorrectSwapInputTask(GameContext gameContext) : base(gameContext)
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
            _swapContainer.SetLocalZ(SortingLayers.CorrectSwapAnimation);
            _swapFrontContainer = _actorProviderService.GetContainer();
            _swapBackContainer = _actorProviderService.GetContainer();
            _actorContainerService.AddToContainer(_swapContainer, _swapFrontContainer);
            _actorContainerService.AddToContainer(_swapContainer, _swapBackContainer);
            // The primary view goes into the front sub-container and the secondary into the back
            // one, so these offsets decide which gem is drawn over the other.
            _swapFrontContainer.SetLocalZ(-0.1f);
            _swapBackContainer.SetLocalZ(0.1f);
        }

        protected override void Run()
        {
            GameActor primaryActor = _elementViewProviderService.GetView(_primaryId);
            GameActor secondaryActor = _elementViewProviderService.GetView(_secondaryId);

            Vector3 secondaryActorPosition = secondaryActor.GetLocalPosition();
            // Targets keep only x and y; depth comes from the containers.
            secondaryActorPosition.z = 0;
            Vector3 primaryActorPosition = primaryActor.GetLocalPosition();
            primaryActorPosition.z = 0;

            CorrectSwapMoveAnimation swapMovePrimaryAnimation = _animationProviderService.GetCorrectSwapMoveAnimation(primaryActor, SwapMovePriority.Primary, secondaryActorPosition);
            swapMovePrimaryAnimation.SetOnStart(ignored =>
            {
                // Reparenting waits until the animation starts rather than happening when the
                // timeline is built.
                _actorContainerService.AddToContainer(_swapFrontContainer, primaryActor, true);
            });

            CorrectSwapMoveAnimation swapMoveSecondaryAnimation = _animationProviderService.GetCorrectSwapMoveAnimation(secondaryActor, SwapMovePriority.Secondary, primaryActorPosition);
            swapMoveSecondaryAnimation.SetOnStart(ignored =>
            {
                _actorContainerService.AddToContainer(_swapBackContainer, secondaryActor, true);
            });

            AnimationTimeline correctSwapTimeline = _animationProviderService.GetTimeline();
            correctSwapTimeline.Insert(0, swapMovePrimaryAnimation);
            correctSwapTimeline.Insert(0, swapMoveSecondaryAnimation);
            correctSwapTimeline.SetOnComplete(ignored =>
            {
                _conditionComplete = true;
            });

            _animationManagerService.Start(correctSwapTimeline);

            // The true flag, here and in Complete, marks this as a correct swap; the idle swap
            // passes false.
            _inputHandlingStartedSignal.Dispatch(CoreInputType.Swap, true);
        }

        protected override void Complete()
        {
            _inputHandlingSuccessSignal.Dispatch(CoreInputType.Swap, true);
        }

        protected override void Release()
        {
            // Sub-containers are emptied before the swap container itself is removed.
            _actorContainerService.RemoveAllFromContainer(_swapFrontContainer);
            _actorContainerService.RemoveAllFromContainer(_swapBackContainer);
            _actorManagerService.Remove(_swapContainer, false);
            
            base.Release();
        }
    }
}
