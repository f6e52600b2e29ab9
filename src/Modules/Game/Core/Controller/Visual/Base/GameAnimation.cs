/*
 * Drives an animation's per-tick update. A started animation waits until its delay has passed
 * since _startTime. It then resets _startTime to now and its progress to 0, and switches to
 * Running on that same tick. Only running animations advance through TickEnter, and an animation
 * stops itself once CheckCompletion returns true.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Service.Heartbeat;

namespace Modules.Game.Core.Controller.Visual.Base
{
    public abstract class GameAnimation : AnimationBase, ITargetableAnimation
    {
        protected GameAnimation(GameContext gameContext) : base(gameContext)
        {
        }

        #region TaskBase

        protected override void TickUpdate()
        {
            if (_state == TaskState.Started)
            {
                float time = HeartbeatService.Time;
                if (time < _startTime + _delay)
                {
                    return;
                }

                _startTime = time;
                _normalizedTime = 0;
                ChangeState(TaskState.Running);
            }
            else if (_state != TaskState.Running)
            {
                return;
            }

            TickEnter(HeartbeatService.DeltaTime);

            bool complete = CheckCompletion();
            if (complete)
            {
                Stop(true);
            }
        }

        #endregion

        #region Methods

        public abstract bool ContainsTarget(int targetId);

        #endregion
    }
}
