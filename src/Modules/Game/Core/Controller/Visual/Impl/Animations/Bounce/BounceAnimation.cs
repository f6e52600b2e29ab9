/*
 * Lifts an actor's local Y by a set height and then lowers it back, using two DOTween tweens that
 * are built when the run initializes and that Run plays together. The class extends the timeline,
 * so its completion still goes through the timeline's checks. Release kills the tweens and drops
 * the actor, and ContainsTarget tells callers whether the animation acts on a given actor id.
 */
using DG.Tweening;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Bounce
{
    public class BounceAnimation : AnimationTimeline, ITargetableAnimation
    {
        private GameActor _actor;
        private float     _bounceUpTime;
        private Ease      _bounceUpEase;
        private float     _bounceDownTime;
        private Ease      _bounceDownEase;
        private float     _bounceHeight;

        /// <summary>
        /// Holds the up tween first, then the down tween.
        /// </summary>
        private Tween[]   _tweens;

        public BounceAnimation(GameContext gameContext) : base(gameContext) { }

        public void Setup
        (
            GameActor actor,
            float bounceUpTime,
            Ease bounceUpEase,
            float bounceDownTime,
            Ease bounceDownEase,
            float bounceHeight
        )
        {
            _actor          = actor;
            _bounceUpTime   = bounceUpTime;
            _bounceUpEase   = bounceUpEase;
            _bounceDownTime = bounceDownTime;
            _bounceDownEase = bounceDownEase;
            _bounceHeight   = bounceHeight;
        }

        public bool ContainsTarget(int targetId)
        {
            // With no actor set, no id matches.
            if (_actor == null) return false;
            return _actor.Id == targetId;
        }

        //----------------------------------------------------------------------------------------//

        protected override void Initialize()
        {
            base.Initialize();
            // Built at run start, so the tweens use the actor's position at that moment, not at
            // Setup.
            _tweens = Construct();
        }

        protected override void Run()
        {
            if (_tweens != null)
            {
                for (int i = 0, count = _tweens.Length; i < count; i++)
                {
                    var tween = _tweens[i];
                    tween.Play();
                }
            }
        }

        protected override void Release()
        {
            if (_tweens != null)
            {
                for (int i = 0, count = _tweens.Length; i < count; i++)
                {
                    var tween = _tweens[i];
                    // Kill(true) first sends each tween to its end value; the down tween comes
                    // last, so the actor finishes at its base height.
                    tween.Kill(true);
                }
            }
            _tweens   = null;
            _actor    = null;
            base.Release();
        }

        //----------------------------------------------------------------------------------------//

        private Tween[] Construct()
        {
            var startPosition  = _actor.GetLocalPosition();
            var transform      = _actor.GetCachedTransform();

            // Both tweens target absolute heights from this start Y. With Y 2, height 0.5 and up
            // time 0.2, the actor rises to 2.5 over 0.2 seconds, then falls back to 2.
            var baseLocalY     = startPosition.y;
            var targetLocalY   = baseLocalY + _bounceHeight;
            var moveUpTween    = transform.DOLocalMoveY(targetLocalY, _bounceUpTime);
            moveUpTween.SetEase(_bounceUpEase);

            var moveDownTween = transform.DOLocalMoveY(baseLocalY, _bounceDownTime);
            // Run plays both tweens at once, so delaying the down tween by the up time makes it
            // begin just as the rise ends.
            moveDownTween.SetDelay(_bounceUpTime);
            moveDownTween.SetEase(_bounceDownEase);

            return new[] { moveUpTween, moveDownTween };
        }
    }
}
