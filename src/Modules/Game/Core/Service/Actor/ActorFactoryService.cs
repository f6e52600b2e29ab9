/*
 * Wraps the pool manager: Retain spawns a prefab instance by name under a parent and returns its
 * component of type T, and Release despawns an actor's cached transform back to the pool.
 */
using Common.Managers.Pool.Impl;
using Modules.Game.Core.Context;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Service.Actor
{
    public class ActorFactoryService : ServiceBase
    {
        public ActorFactoryService(GameContext gameContext) : base(gameContext)
        {
        }

        public T Retain<T>(string prefabName, Transform parent) where T : DisplayActor
        {
            var poolManager = _poolModel.PoolManager;
            var transform = poolManager.Spawn(prefabName, parent, true);
            // The as-cast yields null when the spawned object has no component of type T;
            // ActorManagerService.Create checks for that case.
            var actor = transform.GetComponent(typeof(T)) as T;
            return actor;
        }

        public void Release(DisplayActor actor)
        {
            var poolManager = _poolModel.PoolManager;
            poolManager.Despawn(actor.GetCachedTransform());
        }
    }
}
