/*
 * Base for tasks ticked by the heartbeat. A Started task waits until its delay has passed since
 * the start time, then resets the start time and switches to Running. A Running one-shot task
 * calls Execute once and stops. Otherwise the task calls TickEnter with the heartbeat delta and
 * stops when CheckCompletion reports done.
 */
using Modules.Game.Core.Service.Heartbeat;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base.Types;

namespace Modules.Game.Core.Controller.Task.Base
{
    public abstract class GameTask : TaskBase
    {
        protected bool _isOneShot;

        protected GameTask(GameContext gameContext) : base(gameContext) { }

        public bool IsOneShot => _isOneShot;

        public virtual void SetOneShot(bool oneShot)
        {
            _isOneShot = oneShot;
        }

        protected override void TickUpdate()
        {
            // There is no return after switching to Running, so the first run happens in the same
            // tick the delay ends.
            if (_state == TaskState.Started)
            {
                var time = HeartbeatService.Time;
                if (time < _startTime + _delay)
                    return;

                _startTime = time;
                ChangeState(TaskState.Running);
            }
            else if (_state != TaskState.Running)
            {
                // States other than Started and Running skip the tick entirely.
                return;
            }

            var isComplete = false;
            if (_isOneShot)
            {
                Execute();
                isComplete = true;
            }
            else
            {
                TickEnter(HeartbeatService.DeltaTime);

                var completed = CheckCompletion();
                if (completed) isComplete = true;
            }

            if (isComplete) Stop(true);
        }

        protected virtual void Execute() { }
        
        protected override void Release()
        {
            // Cleared before the base cleanup.
            _isOneShot = false;

            base.Release();
        }
    }

}
