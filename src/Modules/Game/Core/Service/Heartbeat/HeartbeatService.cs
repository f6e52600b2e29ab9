/*
 * Drives per-frame updates for the entities registered with it. Register and Unregister only queue
 * changes in _heartbeatRegistryModel. Each Update first stores Unity's time and delta time in
 * static fields, then applies queued adds before queued removes, then calls Update on every
 * registered entity in list order. Because changes are only queued, an entity that registers or
 * unregisters during the update pass changes the list only at the next Update call.
 */
namespace Modules.Game.Core.Service.Heartbeat
{
    using Common.Tools.Collections.List;
    using Modules.Game.Core.Context;
    using Modules.Game.Core.Data.Objects.Entity.Api;
    using Modules.Game.Core.Service.Base;
    using UnityEngine;

    public class HeartbeatService : ServiceBase, IUpdatableEntity
    {
        #region Public static info

        /// <summary>
        /// Static, so they are shared by every instance and readable without a reference. They keep
        /// the values from the most recent Update until it runs again.
        /// </summary>
        public static float Time;
        public static float DeltaTime;

        #endregion

        #region Constructors

        public HeartbeatService(GameContext gameContext) : base(gameContext) { }

        #endregion

        #region Public behaviours

        /// <summary>
        /// Ignored when the entity is already queued for adding, or when it is registered and not
        /// queued for removal. An entity that is registered but queued for removal gets queued for
        /// adding too, while staying in the removal queue.
        /// </summary>
        public void Register(IUpdatableEntity entity)
        {
            BetterList<IUpdatableEntity> registeredEntities = _heartbeatRegistryModel.RegisteredEntities;
            BetterList<IUpdatableEntity> pendingAddEntities = _heartbeatRegistryModel.PendingAddEntities;
            BetterList<IUpdatableEntity> pendingRemoveEntities = _heartbeatRegistryModel.PendingRemoveEntities;
            if (pendingAddEntities.Contains(entity) ||
                (registeredEntities.Contains(entity) && !pendingRemoveEntities.Contains(entity)))
            {
                return;
            }

            pendingAddEntities.Add(entity);
        }

        public void Unregister(IUpdatableEntity entity)
        {
            BetterList<IUpdatableEntity> registeredEntities = _heartbeatRegistryModel.RegisteredEntities;
            BetterList<IUpdatableEntity> pendingRemoveEntities = _heartbeatRegistryModel.PendingRemoveEntities;
            BetterList<IUpdatableEntity> pendingAddEntities = _heartbeatRegistryModel.PendingAddEntities;
            // An entity still waiting in the add queue is cancelled there; otherwise entities that
            // are not registered are ignored.
            if (pendingAddEntities.Contains(entity))
            {
                pendingAddEntities.Remove(entity);
                return;
            }

            // Registered entities already queued for removal are not queued twice.
            if (!registeredEntities.Contains(entity) || pendingRemoveEntities.Contains(entity))
            {
                return;
            }

            pendingRemoveEntities.Add(entity);
        }

        /// <summary>
        /// Delegates wholly to the registry model's Reset instead of queueing removals one by one.
        /// </summary>
        public void UnregisterAll()
        {
            _heartbeatRegistryModel.Reset();
        }

        public void Update()
        {
            // Stored before anything else, so entities updated below read this frame's values.
            Time = UnityEngine.Time.time;
            DeltaTime = UnityEngine.Time.deltaTime;

            // Pending changes are applied before the pass, so an entity registered since the last
            // Update is updated in this call.
            UpdatePendingEntities();

            BetterList<IUpdatableEntity> registeredEntities = _heartbeatRegistryModel.RegisteredEntities;

            // Reads the list's backing array directly, up to the size captured when the loop
            // starts.
            IUpdatableEntity[] buffer = registeredEntities.buffer;
            for (int i = 0, count = registeredEntities.size; i < count; i++)
            {
                IUpdatableEntity entity = buffer[i];
                entity.Update();
            }
        }

        public void LateUpdate() { }

        public void FixedUpdate() { }

        #endregion

        #region Non-public members

        /// <summary>
        /// Adds are applied before removals; both queues are cleared only after both passes.
        /// </summary>
        private void UpdatePendingEntities()
        {
            BetterList<IUpdatableEntity> registeredEntities = _heartbeatRegistryModel.RegisteredEntities;
            BetterList<IUpdatableEntity> pendingAddEntities = _heartbeatRegistryModel.PendingAddEntities;
            IUpdatableEntity[] pendingAddBuffer = pendingAddEntities.buffer;
            for (int i = 0, count = pendingAddEntities.size; i < count; i++)
            {
                IUpdatableEntity entity = pendingAddBuffer[i];
                // Not checked for duplicates here; Register keeps the add queue free of them.
                registeredEntities.Add(entity);
            }

            BetterList<IUpdatableEntity> pendingRemoveEntities = _heartbeatRegistryModel.PendingRemoveEntities;
            IUpdatableEntity[] pendingRemoveBuffer = pendingRemoveEntities.buffer;
            for (int i = 0, count = pendingRemoveEntities.size; i < count; i++)
            {
                IUpdatableEntity entity = pendingRemoveBuffer[i];
                registeredEntities.Remove(entity);
            }

            pendingAddEntities.Clear();
            pendingRemoveEntities.Clear();
        }

        #endregion
    }
}
