/*
 * Plays the shuffle animation for the elements given to Setup, which must be called before the
 * task runs. Initialize gets a container actor and sets its z to the shuffle sorting layer. Run
 * stops each element view's running animations and moves the view into that container. It then
 * builds a forward phase that moves every view to one hover point and a backward phase that moves
 * each view to its grid position. The backward phase starts after the whole forward phase plus a
 * wait. When the timeline completes, the task's completion condition is set and Complete
 * dispatches the shuffle success signal. Release empties and removes the container.
 */
using System.Collections.Generic;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Move;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Extensions;
using Modules.Game.Core.View.Actor.Views;
using m3core.v3.game.api;
using Vector3 = UnityEngine.Vector3;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Shuffle
{
    public class ShuffleTask : GameTask
    {
        #region Fields

        private List<GElement> _elements;
        private GameActor _shuffleContainer;

        #endregion

        public ShuffleTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region Methods

        public void Setup(List<GElement> elements)
        {
            _elements = elements;
        }

        #endregion

        #region TaskBase

        protected override void Initialize()
        {
            base.Initialize();

            _shuffleContainer = _actorProviderService.GetContainer();
            _shuffleContainer.SetLocalZ(SortingLayers.ShuffleAnimation);
        }

        protected override void Run()
        {
            // One shared point: in the forward phase every element moves to (0,0), then out again
            // to the grid position of its own element.position.
            Vector3 hoverPosition = new Vector3(0, 0);

            AnimationTimeline forwardTimeline = _animationProviderService.GetTimeline();
            AnimationTimeline backwardTimeline = _animationProviderService.GetTimeline();

            for (int i = 0, n = _elements.Count; i < n; i++)
            {
                GElement element = _elements[i];
                m3core.v3.cmp.PVector2 unitPosition = element.position;
                Vector3 position = _gridService.GetPosition(unitPosition);

                ElementView elementView = _elementViewProviderService.GetView(element);
                // Stops any animation already targeting this view, so it does not run alongside
                // the shuffle moves.
                _animationManagerService.StopByTargetId(elementView.Id);

                _actorContainerService.AddToContainer(_shuffleContainer, elementView);

                MoveAnimation forwardMoveAnimation =
                    _animationProviderService.GetShuffleForwardPhaseMoveAnimation(elementView, hoverPosition);

                MoveAnimation backwardMoveAnimation =
                    _animationProviderService.GetShuffleBackwardPhaseMoveAnimation(elementView, position);

                forwardTimeline.Insert(0, forwardMoveAnimation);
                backwardTimeline.Insert(0, backwardMoveAnimation);
            }

            AnimationTimeline shuffleTimeline = _animationProviderService.GetTimeline();
            shuffleTimeline.Insert(0, forwardTimeline);
            // Example: a forward Duration of 0.4 and a mix wait of 0.3 start the backward phase at
            // 0.7.
            shuffleTimeline.Insert(forwardTimeline.Duration + AnimationConfigs.ShuffleMixPhaseWaitTime,
                backwardTimeline);

            // The completion condition is set only once the whole shuffle has played, both phases
            // included.
            shuffleTimeline.SetOnComplete(task => { _conditionComplete = true; });
            _animationManagerService.Start(shuffleTimeline);
        }

        protected override void Complete()
        {
            _shuffleHandlingSuccessSignal.Dispatch();
        }

        protected override void Release()
        {
            // The views are taken out of the container before the container itself is removed.
            _actorContainerService.RemoveAllFromContainer(_shuffleContainer);
            _actorManagerService.Remove(_shuffleContainer);

            _elements = null;

            base.Release();
        }

        #endregion
    }
}
