/*
 * Keeps the registry of game actors and runs their lifecycle. Create takes an actor from the pool
 * through ActorFactoryService and registers it; Remove walks an actor tree breadth first, detaches
 * every actor, drops its bindings and only then unregisters each one. Unregister leaves an actor
 * in RegisteredActors and RegistryIndex and changes its marker, either releasing it to the pool at
 * once or queuing it in PendingUnregisterActors, which Update drains a share at a time each frame.
 * Lookups scan RegisteredActors and match only actors whose marker is Registered.
 */
using System;
using System.Collections.Generic;
using Common.Tools.Collections.List;
using Common.Utils;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Modules.Game.Core.Data.Types.Const.Actor;
using Modules.Game.Core.Data.Types.Const.Entity;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Extensions;
using UnityEngine;

namespace Modules.Game.Core.Service.Actor
{
    public class ActorManagerService : ServiceBase, IUpdatableEntity
    {
        public ActorManagerService(GameContext gameContext) : base(gameContext)
        {
        }

        public int GetId()
        {
            // Pre-increment: with LastActorId at 0 the first id handed out is 1, and the counter
            // keeps the last id issued.
            var id = ++_actorRegistryModel.LastActorId;
            return id;
        }

        public T Create<T>(string name) where T : GameActor
        {
            var actor = _actorFactoryService.Retain<T>(name, _fieldModel.Stage);
            if (actor == null)
            {
                return null;
            }
            actor.SetLabel(EntityLabels.None);
            // Clears label and local transform state left over from an earlier use of the pooled
            // instance before registering it.
            actor.ResetLocal();

            var registeredActors = _actorRegistryModel.RegisteredActors;
            var registryIndex = _actorRegistryModel.RegistryIndex;
            IIdentifiableEntity existingActor;
            registryIndex.TryGetValue(actor.Id, out existingActor);
            // Because Unregister leaves index entries in place, an entry under this actor's Id
            // with the same Timestamp is treated as this instance returning from the pool; no
            // entry, or a different Timestamp, gets a fresh Id, a new Timestamp and new list and
            // index entries.
            if (existingActor == null || existingActor.Timestamp != actor.Timestamp)
            {
                actor.SetId(GetId());
                actor.SetMarker(ActorMarkers.Registered);
                actor.SetTimestamp(DateTimeUtils.GetCurrentMilliseconds());
                registeredActors.Add(actor);
                registryIndex.Add(actor.Id, actor);
            }
            else if (existingActor.Marker != ActorMarkers.Registered)
            {
                // The returning instance already sits in the list and the index, so only its
                // marker changes.
                existingActor.SetMarker(ActorMarkers.Registered);
            }
            else
            {
                // A matching entry that is still Registered means a live actor was handed out
                // again; Create throws rather than registering it twice.
                throw new Exception("Actor with same Id already exists in registry");
            }
            return actor;
        }

        public void Remove(GameActor actor, bool immediate = false)
        {
            if (actor == null)
            {
                return;
            }

            // Actors are collected first and unregistered only after the whole tree has been
            // detached.
            var actorsToRemove = new BetterList<GameActor>();
            var queueToRemove = new Queue<GameActor>();
            queueToRemove.Enqueue(actor);

            while (queueToRemove.Count > 0)
            {
                var child = queueToRemove.Dequeue();
                child.SetLocalPosition(ActorConfigs.RemoveActorsTempPosition);
                var parent = child.Parent;
                if (parent != null)
                {
                    // Detaching through the container service also reparents the actor to the
                    // stage and resets its local Z.
                    _actorContainerService.RemoveFromContainer(parent, child);
                }
                var childrenOfchild = child.GetChildren();
                if (childrenOfchild != null)
                {
                    // Children are taken from the end and detached one at a time;
                    // RemoveFromContainer shrinks the list, which ends the loop, and each child is
                    // queued so its own children are handled later. For A with children B and C: A
                    // is processed, C then B are queued, then C and B are processed in that order.
                    while (childrenOfchild.size > 0)
                    {
                        var gameActor = childrenOfchild[childrenOfchild.size - 1] as GameActor;
                        queueToRemove.Enqueue(gameActor);
                        _actorContainerService.RemoveFromContainer(child, gameActor);
                    }
                }
                // Bindings whose second side is this actor, keyed by its label and Id, are
                // dropped.
                _bindingService.RemoveBindingBySecond(child.Label, child.Id);

                child.Clear();
                actorsToRemove.Add(child);
            }
            for (int i = 0, count = actorsToRemove.size; i < count; i++)
            {
                var actorToRemove = actorsToRemove[i];
                Unregister(actorToRemove, immediate);
            }

            actorsToRemove.Release();
        }

        public void RemoveByLabel(int label, bool immediate)
        {
            // FindAllByLabel builds a separate list, so removals during the loop do not change
            // what is iterated; null means no live actor carries the label.
            var foundActors = FindAllByLabel(label);
            if (foundActors == null)
            {
                return;
            }

            for (int i = 0, count = foundActors.size; i < count; i++)
            {
                var actor = foundActors[i];
                Remove(actor, immediate);
            }

            foundActors.Release();
        }

        public void RemoveAll(bool immediate)
        {
            var foundActors = _actorRegistryModel.RegisteredActors;
            if (foundActors == null)
            {
                return;
            }

            // Actors already waiting for removal go back to the pool first when removal is immediate.
            if (immediate)
            {
                UnregisterPendingActors(_actorRegistryModel.PendingUnregisterActors.size);
            }

            // The count is read once before the loop; this list is walked directly, not copied.
            // Only live actors (marker 1) are removed; released ones and children already removed
            // with their parent are skipped.
            for (int i = 0, count = foundActors.size; i < count; i++)
            {
                var actor = foundActors[i];
                if (actor == null || actor.Marker != ActorMarkers.Registered)
                {
                    continue;
                }
                // Nothing in Remove's own body edits RegisteredActors, so the count read before
                // the loop matches the entries walked.
                Remove(actor, immediate);
            }
        }

        public GameActor FindFirstById(int id)
        {
            GameActor result = null;
            var registeredActors = _actorRegistryModel.RegisteredActors;
            // The backing buffer is read directly; only its first size entries are live, so the
            // loop stops at size.
            var actors = registeredActors.buffer;
            for (int i = 0, count = registeredActors.size; i < count; i++)
            {
                var actor = actors[i];
                // Actors pending release or already released keep their Id in the list, so the
                // marker check keeps them from matching.
                if (actor.Id == id && actor.Marker == ActorMarkers.Registered)
                {
                    result = actor;
                    break;
                }
            }   
            return result;
        }

        public GameActor FindFirstByLabel(int label)
        {
            GameActor result = null;
            var registeredActors = _actorRegistryModel.RegisteredActors;
            var actors = registeredActors.buffer;
            for (int i = 0, count = registeredActors.size; i < count; i++)
            {
                var actor = actors[i];
                if (actor.Label == label && actor.Marker == ActorMarkers.Registered)
                {
                    result = actor;
                    break;
                }
            }
            return result;
        }

        public BetterList<GameActor> FindAllByLabel(int label)
        {
            // The list is made only on the first match, so the result is null, not empty, when
            // nothing matches.
            BetterList<GameActor> result = null;
            var registeredActors = _actorRegistryModel.RegisteredActors;
            var actors = registeredActors.buffer;
            for (int i = 0, count = registeredActors.size; i < count; i++)
            {
                var actor = actors[i];
                if (actor.Label == label && actor.Marker == ActorMarkers.Registered)
                {
                    if (result == null)
                    {
                        result = new BetterList<GameActor>();
                    }
                    result.Add(actor);
                }
            }
            return result;
        }

        public void Update()
        {
            var pendingToUnregister = _actorRegistryModel.PendingUnregisterActors;
            var unregisterCount = pendingToUnregister.size;
            if (unregisterCount > 0)
            {
                // Releases a share of the queue each frame, rounded up so at least one actor goes
                // whenever the share is positive: 10 pending with a share of 0.25 gives
                // CeilToInt(2.5) = 3.
                var portionCount = Mathf.CeilToInt(unregisterCount * ActorConfigs.RemoveActorsPerFramePercent);
                UnregisterPendingActors(portionCount);
            }
        }

        /// <summary>
        /// Does nothing; all per-frame work of this service is in Update.
        /// </summary>
        public void LateUpdate()
        {
            
        }

        public void FixedUpdate()
        {
            
        }

        private void Unregister(DisplayActor actor, bool immediate)
        {
            if (actor == null)
            {
                return;
            }
            // In both branches the actor stays in RegisteredActors and RegistryIndex; only its
            // marker tells the finders and Create whether it is live.
            if (immediate)
            {
                actor.SetMarker(ActorMarkers.Unregistered);
                _actorFactoryService.Release(actor);
            }
            else
            {
                // Queued actors stay out of the pool until Update or RemoveAll with immediate set
                // drains them.
                actor.SetMarker(ActorMarkers.PendingUnregister);
                var pendingToUnregister = _actorRegistryModel.PendingUnregisterActors;
                pendingToUnregister.Add(actor);
            }
        }

        private void UnregisterPendingActors(int count)
        {
            var pendingToUnregister = _actorRegistryModel.PendingUnregisterActors;
            // The clamp keeps Pop from running on an empty queue for any requested count; zero or
            // a negative count releases nothing.
            count = Math.Min(count, pendingToUnregister.size);
            for (int i = 0, iCount = count; i < iCount; i++)
            {
                var actor = pendingToUnregister.Pop();
                Unregister(actor, true);
            }
        }
    }
}
