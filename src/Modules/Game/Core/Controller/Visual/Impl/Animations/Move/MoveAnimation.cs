/*
 * Moves an actor to a local position with one DOTween tween, eased either by an AnimationCurve or
 * by an Ease value. Initialize builds the tween, Run plays it and Release kills it and drops the
 * actor; ContainsTarget matches the actor's id.
 */
using DG.Tweening;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Move
{
    public class MoveAnimation : GameAnimation
    {
        private GameActor _actor;

        private Vector3        _movePosition;
        private float          _moveTime;
        private AnimationCurve _moveCurve;
        private Ease           _moveEase;
        private bool           _useCurve;

        private Tween          _tween;

        public MoveAnimation(GameContext gameContext) : base(gameContext) { }

        public void Setup(GameActor actor, Vector3 movePosition, float moveTime, Ease moveEase, AnimationCurve moveCurve, bool useCurve)
        {
            _actor        = actor;
            _movePosition = movePosition;
            _moveTime     = moveTime;
            _moveEase     = moveEase;
            _moveCurve    = moveCurve;
            _useCurve     = useCurve;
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
            // Kill(true) completes the tween first, so the actor is left at the target position.
            _tween?.Kill(true);

            _tween   = null;
            _actor   = null;
            base.Release();
        }

        //----------------------------------------------------------------------------------------//

        private Tween Construct()
        {
            var transform = _actor.GetCachedTransform();
            // The target is an absolute local position; the move starts from wherever the actor is
            // when Initialize builds the tween.
            var tween = transform.DOLocalMove(_movePosition, _moveTime);

            // _useCurve picks one of the two eases, and the other is ignored.
            if (_useCurve)
            {
                tween.SetEase(_moveCurve);
            }
            else
            {
                tween.SetEase(_moveEase);
            }

            return tween;
        }
    }
}
