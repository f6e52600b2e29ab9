/*
 * Keeps three task lists (the registered tasks and the tasks waiting to be added or removed) plus
 * a counter for the last task id. Initialize releases any old lists and creates three empty ones;
 * before it runs, the list properties return null. Reset empties the lists in place and sets the
 * id to 0, and Release also frees each list and sets it to null. Nothing in this class moves tasks
 * from one list to another.
 */
using Common.Tools.Collections.List;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Model.Base;

namespace Modules.Game.Core.Model.Task
{
    ///////////////////////////////////////////////////////////////////////
    /// TaskModel handles all the active tasks in the game
    public class TaskRegistryModel : ModelBase
    {
        #region Private Fields
        private BetterList<TaskBase> _registeredTasks;
        /// <summary>
        /// The pending lists are held apart from _registeredTasks; no code here transfers entries
        /// between them.
        /// </summary>
        private BetterList<TaskBase> _pendingAddTasks;
        private BetterList<TaskBase> _pendingRemoveTasks;

        /// <summary>
        /// Reset sets it back to 0.
        /// </summary>
        private int                  _lastTaskId;
        #endregion

        #region Constructor
        public TaskRegistryModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public BetterList<TaskBase> RegisteredTasks {
            get {
                return _registeredTasks;
            }
        }

        public BetterList<TaskBase> PendingAddTasks {
            get {
                return _pendingAddTasks;
            }
        }

        public BetterList<TaskBase> PendingRemoveTasks {
            get {
                return _pendingRemoveTasks;
            }
        }

        public int LastTaskId {
            get {
                return _lastTaskId;
            }
            set {
                _lastTaskId = value;
            }
        }
        #endregion

        #region Public Methods
        #region Model Lifecyle
        //////////////////////
        public override void Initialize() {
            Release();

            _registeredTasks    = new BetterList<TaskBase>();
            _pendingAddTasks    = new BetterList<TaskBase>();
            _pendingRemoveTasks = new BetterList<TaskBase>();
        }

        ////////////////
        public override void Reset() {
            // Each list is cleared only if it exists, so Reset can run before Initialize or after
            // Release without failing.
            if(_registeredTasks != null) { _registeredTasks.Clear(); }
            if(_pendingAddTasks != null) { _pendingAddTasks.Clear(); }
            if(_pendingRemoveTasks != null) { _pendingRemoveTasks.Clear(); }
            _lastTaskId = 0;
        }

        /////////////////
        public override void Release() {
            Reset();

            // Reset has already emptied the lists; each one is then released and its field set to
            // null.
            if(_registeredTasks != null) { _registeredTasks.Release(); }
            _registeredTasks = null;

            if(_pendingAddTasks != null) { _pendingAddTasks.Release(); }
            _pendingAddTasks = null;

            if(_pendingRemoveTasks != null) { _pendingRemoveTasks.Release(); }
            _pendingRemoveTasks = null;
        }
        #endregion
        #endregion
    }
}
