/*
 * Moves an actor to a local position while it pulses in scale, and builds on the timeline base.
 * Initialize multiplies the actor's current scale by the factor to get the pulse size, then builds
 * a move tween and a scale tween. Run plays both tweens together, and Release kills them and drops
 * the actor.
 */
using DG.Tweening;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Swap.Correct
{
    public class CorrectSwapMoveAnimation : AnimationTimeline
    {
        private GameActor _actor;

        private Vector3        _movePosition;
        private float          _moveTime;
        private Ease           _moveEase;

        private float          _scaleTime;
        private Vector3        _scaleFactor;
        private Ease           _scaleEase;

        private Tween[]        _tweens;

        public CorrectSwapMoveAnimation(GameContext gameContext) : base(gameContext) { }

        public void Setup
        (
            GameActor actor,
            Vector3 movePosition,
            float moveTime,
            Ease moveEase,
            float scaleTime,
            Vector3 scaleFactor,
            Ease scaleEase
        )
        {
            _actor        = actor;
            _movePosition = movePosition;
            _moveTime     = moveTime;
            _moveEase     = moveEase;
            _scaleTime    = scaleTime;
            _scaleFactor  = scaleFactor;
            _scaleEase    = scaleEase;
        }

        //----------------------------------------------------------------------------------------//

        protected override void Initialize()
        {
            base.Initialize();

            // The factor applies per axis to the scale at run start: (1, 1, 1) with factor (1.2,
            // 1.2, 1) gives (1.2, 1.2, 1).
            var currentScale = _actor.GetScale();
            var targetScale  = new Vector3(currentScale.x * _scaleFactor.x, currentScale.y * _scaleFactor.y, currentScale.z * _scaleFactor.z);
            _tweens = Construct(targetScale);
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
                    // Kill(true) sends each tween to its end before removing it.
                    tween.Kill(true);
                }
            }
            _tweens   = null;
            _actor    = null;
            base.Release();
        }

        //----------------------------------------------------------------------------------------//

        private Tween[] Construct(Vector3 targetScale)
        {
            var transform = _actor.GetCachedTransform();

            // The move and the pulse start together, and each has its own length.
            var moveTween = transform.DOLocalMove(_movePosition, _moveTime);
            moveTween.SetEase(_moveEase);

            var scaleTween = transform.DOScale(targetScale, _scaleTime);
            scaleTween.SetEase(_scaleEase);
            // Two yoyo loops grow to the target and shrink back, so the pulse takes twice
            // _scaleTime and ends at the starting scale.
            scaleTween.SetLoops(2, LoopType.Yoyo);

            return new[] { moveTween, scaleTween };
        }
    }
}
