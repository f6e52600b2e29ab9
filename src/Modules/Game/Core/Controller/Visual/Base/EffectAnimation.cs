/*
 * Base for animations that drive an effect actor. Setup stores the position, lets the subclass
 * create the actor in SetupEffect, then places the actor and hides it. Run shows the actor and
 * plays it if play-on-run is set. While ticking, it can copy chosen axes of a follow target's
 * position onto the actor. Release stops and hides the actor, removes it through the actor manager
 * when remove-on-release is set, and resets every field to its default.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Base
{
    public abstract class EffectAnimation : GameAnimation
    {
        #region Fields

        protected EffectActor _effectActor;
        protected Vector3 _position;
        protected bool _removeOnRelease;
        protected bool _playOnRun;

        protected DisplayActor _followTarget;
        protected FollowType _followType;

        #endregion

        protected EffectAnimation(GameContext gameContext) : base(gameContext)
        {
        }

        #region Properties

        public EffectActor EffectActor => _effectActor;

        public DisplayActor FollowTarget => _followTarget;

        #endregion

        #region Methods

        public virtual void SetRemoveOnRelease(bool removeOnRelease)
        {
            _removeOnRelease = removeOnRelease;
        }

        public virtual void SetPlayOnRun(bool playOnRun)
        {
            _playOnRun = playOnRun;
        }

        /// <summary>
        /// XY is the default, so a target set without a type is followed in x and y while the
        /// effect keeps its own z.
        /// </summary>
        public virtual void SetFollowTarget(DisplayActor followTarget, FollowType followType = FollowType.XY)
        {
            _followTarget = followTarget;
            _followType = followType;
        }

        /// <summary>
        /// An animation with no actor yet matches no target id.
        /// </summary>
        public override bool ContainsTarget(int targetId)
        {
            if (_effectActor == null)
            {
                return false;
            }

            return _effectActor.Id == targetId;
        }

        public virtual void Setup(Vector3 position)
        {
            _position = position;
            // SetupEffect must assign _effectActor, because the two calls after it use the actor
            // without a null check.
            SetupEffect();
            _effectActor.SetLocalPosition(_position);
            _effectActor.SetActive(false);
        }

        protected virtual void SetupEffect()
        {
        }

        #endregion

        #region TaskBase

        protected override void Run()
        {
            // The actor stays hidden from Setup until here, so it only appears once the animation
            // actually runs.
            _effectActor.SetActive(true);
            if (_playOnRun)
            {
                _effectActor.Play();
            }
        }

        protected override void Release()
        {
            _followTarget = null;
            _followType = FollowType.None;

            // Guarded so that Release also handles an animation whose actor was never created.
            if (_effectActor != null)
            {
                _effectActor.Stop();
                _effectActor.SetActive(false);
                if (_removeOnRelease)
                {
                    _actorManagerService.Remove(_effectActor);
                }
            }

            _effectActor = null;
            _position = Vector3.zero;
            _removeOnRelease = false;
            _playOnRun = false;

            base.Release();
        }

        protected override void TickEnter(float deltaTime)
        {
            // Following is skipped without a target; when a target is set, _effectActor is read
            // without a check.
            if (_followTarget != null)
            {
                Vector3 targetPosition = _followTarget.GetPosition();
                Vector3 actorPosition = _effectActor.GetPosition();

                // X copies only x, XY copies x and y and keeps the actor's z, and XYZ copies all
                // three. Any other type leaves the position unchanged, but it is still written
                // back.
                switch (_followType)
                {
                    case FollowType.X:
                        actorPosition = new Vector3(targetPosition.x, actorPosition.y, actorPosition.z);
                        break;
                    case FollowType.XY:
                        actorPosition = new Vector3(targetPosition.x, targetPosition.y, actorPosition.z);
                        break;
                    case FollowType.XYZ:
                        actorPosition = new Vector3(targetPosition.x, targetPosition.y, targetPosition.z);
                        break;
                }

                _effectActor.SetPosition(actorPosition);
            }

            base.TickEnter(deltaTime);
        }

        #endregion
    }
}
