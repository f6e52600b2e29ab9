/*
 * Runs every active registered task once per Update and keeps the registry in step with tasks
 * starting and stopping. Start and stop signals don't touch the registered list directly. Instead
 * they queue the task in a pending-add or pending-remove list. UpdatePendingTasks folds both lists
 * in at the top of Update and at the end of StopAll. Because of that, a task that starts or stops
 * while the update loop iterates changes only the pending lists.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Service.Base;
using Modules.Game.Core.Data.Objects.Entity.Api;
using Common.Tools.Collections.List;

namespace Modules.Game.Core.Service.Task
{
    /// <summary>
    /// 任务管理器服务
    /// </summary>
    public class TaskManagerService : ServiceBase, IUpdatableEntity
    {
        public TaskManagerService(GameContext gameContext) : base(gameContext)
        {
        }

        public override void Initialize()
        {
            // Removing the listeners first keeps a repeated Initialize from attaching each
            // listener twice.
            this.Release();

            this._taskStartingSignal.AddListener(this.TaskStarting);
            this._taskStoppingSignal.AddListener(this.TaskStopping);
        }

        public override void Release()
        {
            this._taskStartingSignal.RemoveListener(this.TaskStarting);
            this._taskStoppingSignal.RemoveListener(this.TaskStopping);
        }
        
        /// <summary>
        /// Ids rise by one per call from the model's last id: if LastTaskId is 4, this returns 5
        /// and stores 5.
        /// </summary>
        public int GetId()
        {
            var id = this._taskRegistryModel.LastTaskId + 1;
            this._taskRegistryModel.LastTaskId = id;

            return id;
        }

        public void Start(TaskBase task)
        {
            if (task == null)
                return;

            task.Start();
        }

        public void Stop(TaskBase task)
        {
            if (task == null)
                return;

            task.Stop(false);
        }

        /// <summary>
        /// Permanent tasks are skipped when includePermanent is false. The final flush applies
        /// whatever the stops queued right away, instead of waiting for the next Update.
        /// </summary>
        public void StopAll(bool includePermanent = true)
        {
            this.StopAll(this._taskRegistryModel.RegisteredTasks, includePermanent);

            // Tasks started but not yet registered are stopped the same way before flushing, so only
            // the ones kept running join the registry.
            this.StopAll(this._taskRegistryModel.PendingAddTasks, includePermanent);

            this.UpdatePendingTasks();
        }

        private void StopAll(BetterList<TaskBase> tasks, bool includePermanent)
        {
            var taskItems = tasks.buffer;

            for (var i = 0; i < tasks.size; ++i)
            {
                var task = taskItems[i];

                if (task.IsPermanent && !includePermanent)
                    continue;

                this.Stop(task);
            }
        }

        public void Update()
        {
            this.UpdatePendingTasks();

            var tasks = this._taskRegistryModel.RegisteredTasks;
            var taskItems = tasks.buffer;

            for (var i = 0; i < tasks.size; ++i)
            {
                var task = taskItems[i];
                var state = task.State;

                // Tasks in any other state stay in the list but are skipped.
                if (state != TaskState.Started && state != TaskState.Running)
                    continue;

                task.Update();
            }
        }

        public void LateUpdate()
        {
        }

        public void FixedUpdate()
        {
        }

        private void TaskStarting(TaskBase task)
        {
            this.Register(task);
        }

        private void TaskStopping(TaskBase task)
        {
            this.Unregister(task);
        }

        /// <summary>
        /// A task that is already registered is queued again only if it is also pending removal, so
        /// a task stopped and restarted before a flush is queued for both adding and removal.
        /// Duplicates within the pending-add list are not checked.
        /// </summary>
        private void Register(TaskBase task)
        {
            var registeredTasks = this._taskRegistryModel.RegisteredTasks;
            var pendingAddTasks = this._taskRegistryModel.PendingAddTasks;
            var pendingRemoveTasks = this._taskRegistryModel.PendingRemoveTasks;

            if (this.Contains(registeredTasks, task))
            {
                if (!this.Contains(pendingRemoveTasks, task))
                    return;
            }

            pendingAddTasks.Add(task);
        }

        /// <summary>
        /// Tasks not yet registered are still queued for removal, so a task started and stopped
        /// before a flush is added and then removed in that same flush.
        /// </summary>
        private void Unregister(TaskBase task)
        {
            var registeredTasks = this._taskRegistryModel.RegisteredTasks;
            var pendingRemoveTasks = this._taskRegistryModel.PendingRemoveTasks;

            if (this.Contains(registeredTasks, task))
            {
                if (this.Contains(pendingRemoveTasks, task))
                    return;
            }

            pendingRemoveTasks.Add(task);
        }

        /// <summary>
        /// All queued additions are applied before all queued removals, and then both queues are
        /// cleared. A task in both queues goes through an add followed by a remove.
        /// </summary>
        private void UpdatePendingTasks()
        {
            var registeredTasks = this._taskRegistryModel.RegisteredTasks;

            var pendingAddTasks = this._taskRegistryModel.PendingAddTasks;
            var pendingAddTaskItems = pendingAddTasks.buffer;

            for (var i = 0; i < pendingAddTasks.size; ++i)
                registeredTasks.Add(pendingAddTaskItems[i]);

            var pendingRemoveTasks = this._taskRegistryModel.PendingRemoveTasks;
            var pendingRemoveTaskItems = pendingRemoveTasks.buffer;

            for (var i = 0; i < pendingRemoveTasks.size; ++i)
                registeredTasks.Remove(pendingRemoveTaskItems[i]);

            pendingAddTasks.Clear();
            pendingRemoveTasks.Clear();
        }

        /// <summary>
        /// Matches by task Id, not by reference.
        /// </summary>
        private bool Contains(BetterList<TaskBase> tasks, TaskBase task)
        {
            var contains = false;
            var taskItems = tasks.buffer;

            for (var i = 0; i < tasks.size; ++i)
            {
                var currentTask = taskItems[i];

                if (currentTask.Id == task.Id)
                {
                    contains = true;
                    break;
                }
            }

            return contains;
        }
    }
}
