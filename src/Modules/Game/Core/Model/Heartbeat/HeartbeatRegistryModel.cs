/*
 * Keeps three lists of IUpdatableEntity: the registered entities plus one list of entities waiting
 * to be added and one waiting to be removed. The model only stores them; the properties return the
 * live lists for other code to change, and all three are null until Initialize. Reset empties
 * them, and Release also releases and nulls them.
 */
using Common.Tools.Collections.List;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Heartbeat
{
    ///////////////////////////////////////////////////////////////////////
    /// HeartbeatRegistryModel holds the entities the heartbeat updates every frame
    public class HeartbeatRegistryModel : ModelBase
    {
        #region Private Fields
        private BetterList<IUpdatableEntity> _registeredEntities;
        private BetterList<IUpdatableEntity> _pendingAddEntities;
        private BetterList<IUpdatableEntity> _pendingRemoveEntities;
        #endregion

        #region Constructor
        public HeartbeatRegistryModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public BetterList<IUpdatableEntity> RegisteredEntities {
            get {
                return _registeredEntities;
            }
        }

        public BetterList<IUpdatableEntity> PendingAddEntities {
            get {
                return _pendingAddEntities;
            }
        }

        public BetterList<IUpdatableEntity> PendingRemoveEntities {
            get {
                return _pendingRemoveEntities;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            // Release first clears and frees any lists from an earlier Initialize, so calling
            // Initialize twice leaves only the new empty lists; its null checks let it run on a
            // fresh model.
            Release();

            _registeredEntities    = new BetterList<IUpdatableEntity>();
            _pendingAddEntities    = new BetterList<IUpdatableEntity>();
            _pendingRemoveEntities = new BetterList<IUpdatableEntity>();
        }

        ////////////////
        public override void Reset() {
            if(_registeredEntities != null) { _registeredEntities.Clear(); }
            if(_pendingAddEntities != null) { _pendingAddEntities.Clear(); }
            if(_pendingRemoveEntities != null) { _pendingRemoveEntities.Clear(); }
        }

        /////////////////
        public override void Release() {
            // Reset runs before each list's own Release, so every list is empty when it is
            // released.
            Reset();

            if(_registeredEntities != null) { _registeredEntities.Release(); }
            _registeredEntities = null;

            if(_pendingAddEntities != null) { _pendingAddEntities.Release(); }
            _pendingAddEntities = null;

            if(_pendingRemoveEntities != null) { _pendingRemoveEntities.Release(); }
            // Nulling the fields makes the properties return null until Initialize runs again.
            _pendingRemoveEntities = null;
        }
        #endregion
        #endregion
    }
}
