/*
 * Shakes an actor by rotating it about Z one way and back, then the other way and back. It uses
 * two DOTween tweens, built in Initialize and played together by Run. Release kills the tweens and
 * drops the actor, and ContainsTarget matches the actor's id.
 */
using DG.Tweening;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Hint
{
    public class MatchHintShakeAnimation : GameAnimation
    {
        private GameActor _actor;
        private float     _rotationTime;
        private float     _rotationAngle;
        private Ease      _rotationEase;

        private Tween[]   _tweens;

        public MatchHintShakeAnimation(GameContext gameContext) : base(gameContext) { }

        public void Setup(GameActor actor, float rotationTime, float rotationAngle, Ease rotationEase)
        {
            _actor         = actor;
            _rotationTime  = rotationTime;
            _rotationAngle = rotationAngle;
            _rotationEase  = rotationEase;
        }

        public override bool ContainsTarget(int targetId)
        {
            if (_actor == null) return false;
            return _actor.Id == targetId;
        }

        //----------------------------------------------------------------------------------------//

        protected override void Initialize()
        {
            base.Initialize();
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
                    // Kill(true) sends each tween to its end before removing it.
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
            var transform = _actor.GetCachedTransform();

            // LocalAxisAdd rotates relative to the current rotation, and two yoyo loops go out by
            // the angle and back, taking twice the rotation time.
            var rotation1 = transform.DOLocalRotate(new Vector3(0f, 0f, _rotationAngle), _rotationTime, RotateMode.LocalAxisAdd);
            rotation1.SetDelay(0f);
            rotation1.SetEase(_rotationEase);
            rotation1.SetLoops(2, LoopType.Yoyo);

            // The second tween waits for the first one's two loops to end. With time 0.1 and angle
            // 10, the actor reaches +10 at 0.1 s, is back at 0.2 s, reaches −10 at 0.3 s and is
            // back at 0.4 s.
            var rotation2Delay = _rotationTime * 2f;
            var rotation2      = transform.DOLocalRotate(new Vector3(0f, 0f, -_rotationAngle), _rotationTime, RotateMode.LocalAxisAdd);
            rotation2.SetDelay(rotation2Delay);
            rotation2.SetEase(_rotationEase);
            rotation2.SetLoops(2, LoopType.Yoyo);

            return new[] { rotation1, rotation2 };
        }
    }
}
