/*
 * Attaches and detaches display actors to and from containers. Adding goes through the container's
 * AddChild and can then zero chosen local axes. Removing detaches through RemoveChild, reparents
 * the actor's transform to the field model's stage and sets its local Z to the default sorting
 * layer, so a removed actor stays in the scene at a known depth. Clearing a container repeats
 * single removal until its child list is empty.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Extensions;
using UnityEngine;

namespace Modules.Game.Core.Service.Actor
{
    public class ActorContainerService : ServiceBase
    {
        public ActorContainerService(GameContext gameContext) : base(gameContext)
        {
        }

        public void AddToContainer(DisplayActorContainer container, DisplayActor actor)
        {
            // Keeps the actor's current local coordinates on all three axes.
            AddToContainer(container, actor, false);
        }

        public void AddToContainer(DisplayActorContainer container, DisplayActor actor, bool resetLocalZ)
        {
            AddToContainer(container, actor, false, false, resetLocalZ);
        }

        /// <summary>
        /// Adds the animation's EffectActor rather than the animation itself; only local Z can be
        /// reset through this overload.
        /// </summary>
        public void AddToContainer(DisplayActorContainer container, EffectAnimation animation, bool resetLocalZ)
        {
            AddToContainer(container, animation.EffectActor, false, false, resetLocalZ);
        }

        public void AddToContainer(DisplayActorContainer container, DisplayActor actor, bool resetLocalX, bool resetLocalY, bool resetLocalZ)
        {
            // A null container or actor makes the call a no-op rather than an error.
            if (container == null || actor == null)
            {
                return;
            }
            container.AddChild(actor);

            // Resets run after AddChild, so the zeroed values are local to the new parent.
            if (resetLocalX)
            {
                actor.SetLocalX(0f);
            }
            if (resetLocalY)
            {
                actor.SetLocalY(0f);
            }
            if (resetLocalZ)
            {
                actor.SetLocalZ(0f);
            }
        }

        public void RemoveFromContainer(DisplayActorContainer container, DisplayActor actor)
        {
            if (container == null || actor == null)
            {
                return;
            }
            // Reparenting comes before the Z reset so that the Z value is local to the stage, not
            // to the old container.
            container.RemoveChild(actor);
            ParentToStage(actor);
            actor.SetLocalZ(SortingLayers.Default);
        }

        public void RemoveAllFromContainer(DisplayActorContainer container)
        {
            if (container == null)
            {
                return;
            }
            var children = container.GetChildren();
            if (children == null)
            {
                return;
            }
            // Always takes index 0; the loop ends only because RemoveChild shrinks the same list
            // GetChildren returned, so it runs once per child.
            while (children.size > 0)
            {
                var child = children[0];
                RemoveFromContainer(container, child);
            }
        }

        private void ParentToStage(DisplayActor actor)
        {
            var transform = actor.GetCachedTransform();
            transform.SetParent(_fieldModel.Stage);
        }
    }
}
