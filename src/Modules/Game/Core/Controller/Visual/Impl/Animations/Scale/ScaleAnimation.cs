/*
 * Scales an actor to an absolute scale with one DOTween tween, which Initialize builds, Run plays
 * and Release kills. ContainsTarget matches the actor's id.
 */
using DG.Tweening;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Scale
{
    public class ScaleAnimation : GameAnimation
    {
        private GameActor _actor;
        private Vector3   _toScale;
        private float     _scaleTime;
        private Ease      _scaleEase;

        private Tween     _tween;

        public ScaleAnimation(GameContext gameContext) : base(gameContext) { }

        public void Setup(GameActor actor, Vector3 toScale, float scaleTime, Ease scaleEase)
        {
            _actor     = actor;
            _toScale   = toScale;
            _scaleTime = scaleTime;
            _scaleEase = scaleEase;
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

            _tween = Construct();
        }

        protected override void Run()
        {
            _tween?.Play();
        }

        protected override void Release()
        {
            // Kill(true) completes the tween first, leaving the actor at _toScale.
            _tween?.Kill(true);

            _tween   = null;
            _actor   = null;
            base.Release();
        }

        //----------------------------------------------------------------------------------------//

        private Tween Construct()
        {
            var transform = _actor.GetCachedTransform();
            // _toScale is the final scale itself, not a factor of the current one.
            var tween = transform.DOScale(_toScale, _scaleTime);
            tween.SetEase(_scaleEase);

            return tween;
        }
    }
}
