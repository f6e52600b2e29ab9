/*
 * Keeps the shared collections for game actors: a list of registered actors, a list of display
 * actors waiting to be unregistered, and an index from int id to entity, plus a counter for the
 * last id handed out. The model only stores them; other code fills and reads them through the
 * properties, which return the live collections, not copies. Initialize must run before use, since
 * until then every collection is null.
 */
using System.Collections.Generic;
using Common.Tools.Collections.List;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Modules.Game.Core.Model.Base;
using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.Model.Actor
{
    ///////////////////////////////////////////////////////////////////////
    /// ActorRegistryModel holds every actor the game has spawned, indexed by id
    public class ActorRegistryModel : ModelBase
    {
        #region Private Fields
        private BetterList<GameActor>              _registeredActors;
        private BetterList<DisplayActor>           _pendingUnregisterActors;
        /// <summary>
        /// Values are typed as IIdentifiableEntity rather than GameActor, so the index can hold any
        /// entity with that interface, not only entries of RegisteredActors.
        /// </summary>
        private Dictionary<int, IIdentifiableEntity> _registryIndex;

        /// <summary>
        /// Only the setter changes this; Reset and Release leave it as it is, so after a Reset it
        /// still holds the last value set.
        /// </summary>
        private int                                _lastActorId;
        #endregion

        #region Constructor
        public ActorRegistryModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public BetterList<GameActor> RegisteredActors {
            get {
                return _registeredActors;
            }
        }

        public BetterList<DisplayActor> PendingUnregisterActors {
            get {
                return _pendingUnregisterActors;
            }
        }

        public Dictionary<int, IIdentifiableEntity> RegistryIndex {
            get {
                return _registryIndex;
            }
        }

        public int LastActorId {
            get {
                return _lastActorId;
            }
            set {
                _lastActorId = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            // Release runs first, so a second Initialize empties and drops the old collections
            // before new ones replace them; Release and Reset check for null, so this also works
            // on a fresh model.
            Release();

            _registeredActors        = new BetterList<GameActor>();
            _pendingUnregisterActors = new BetterList<DisplayActor>();
            _registryIndex           = new Dictionary<int, IIdentifiableEntity>();
        }

        ////////////////
        public override void Reset() {
            if(_registeredActors != null) { _registeredActors.Clear(); }
            if(_pendingUnregisterActors != null) { _pendingUnregisterActors.Clear(); }
            if(_registryIndex != null) { _registryIndex.Clear(); }
        }

        /////////////////
        public override void Release() {
            Reset();

            if(_registeredActors != null) { _registeredActors.Release(); }
            _registeredActors = null;

            if(_pendingUnregisterActors != null) { _pendingUnregisterActors.Release(); }
            _pendingUnregisterActors = null;

            _registryIndex = null;
        }
        #endregion
        #endregion
    }
}
