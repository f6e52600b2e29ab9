/*
 * Declares the TaskCallback delegate, which receives a TaskBase sender, and TaskState, an enum
 * backed by short.
 */
namespace Modules.Game.Core.Controller.Task.Base.Types
{
    public delegate void TaskCallback(TaskBase sender);

    public enum TaskState : short
    {
        None = 0,

        Started = 1,
        Running = 2,
        Stopped = 3,
        Completed = 4
    }
}
