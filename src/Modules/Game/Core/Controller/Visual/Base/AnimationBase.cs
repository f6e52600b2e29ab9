/*
 * Base for animations built on TaskBase. Progress is tracked as a normalized time from 0 to 1,
 * advanced by deltaTime over _duration. An animation finishes when that value reaches 1, or
 * through the task's condition check when it is not based on time. Start and Stop state changes
 * dispatch the animation starting and stopping signals before the OnStart and OnStop hooks.
 * Release resets duration, progress and the time-based flag to their defaults.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Task.Base.Types;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Base
{
    public abstract class AnimationBase : TaskBase
    {
        #region Fields

        protected float _normalizedTime;
        protected float _duration;
        protected bool _basedOnTime;

        #endregion

        protected AnimationBase(GameContext gameContext) : base(gameContext)
        {
            // Animations are time-based unless SetBasedOnTime(false) switches them to
            // condition-based completion; Release restores this default.
            _basedOnTime = true;
        }

        #region Properties

        public float NormalizedTime => _normalizedTime;

        public float Duration => _duration;

        public bool BasedOnTime => _basedOnTime;

        #endregion

        #region Methods

        public virtual void SetDuration(float duration)
        {
            _duration = duration;
        }

        public virtual void SetBasedOnTime(bool basedOnTime)
        {
            _basedOnTime = basedOnTime;
        }

        /// <summary>
        /// Delay plus duration. Example: a delay of 0.2 and a duration of 0.5 give 0.7.
        /// </summary>
        public virtual float TotalDuration()
        {
            float duration = _delay + _duration;
            return duration;
        }

        #endregion

        #region TaskBase

        protected override void TickEnter(float deltaTime)
        {
            base.TickEnter(deltaTime);
            // MoveTowards clamps the value at 1. Example: a duration of 0.5 and a deltaTime of 0.1
            // add 0.2 per tick, so the value reaches 1 after five ticks. With a zero duration and
            // a nonzero deltaTime, the step is infinite and the value jumps straight to 1.
            _normalizedTime = Mathf.MoveTowards(_normalizedTime, 1, deltaTime / _duration);
        }

        protected override bool CheckCompletion()
        {
            bool result = !_basedOnTime ? CheckConditionCompletion() : CheckTimeCompletion();
            return result;
        }

        protected virtual bool CheckTimeCompletion()
        {
            return _normalizedTime >= 1;
        }

        protected override void Initialize()
        {
            base.Initialize();

            _normalizedTime = 0;
        }

        protected override void Release()
        {
            _normalizedTime = 0;
            _duration = 0;
            _basedOnTime = true;

            base.Release();
        }

        protected override void StateChanged(TaskState state)
        {
            switch (state)
            {
                // Started and Stopped are handled here without calling base.StateChanged; every
                // other state goes to the base handler.
                case TaskState.Started:
                    _animationStartingSignal.Dispatch(this);
                    OnStart();
                    break;
                case TaskState.Stopped:
                    _animationStoppingSignal.Dispatch(this);
                    OnStop();
                    break;
                default:
                    base.StateChanged(state);
                    break;
            }
        }

        #endregion
    }
}
