/*
 * Fades a sprite actor's alpha from one value to another with a DOTween tween on its material.
 * Initialize takes the renderer's material, sets its alpha to the start value at once and builds
 * the tween. Run plays the tween, and Release kills it and drops every reference.
 */
using DG.Tweening;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Base.Sprites;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Fade
{
    public class FadeAnimation : GameAnimation
    {
        private SpriteActor _actor;
        private float       _fadeFrom;
        private float       _fadeTo;
        private float       _fadeTime;
        private Ease        _fadeEase;

        private SpriteRenderer _renderer;
        private Material       _material;

        private Tween          _tween;

        public FadeAnimation(GameContext gameContext) : base(gameContext) { }

        public void Setup(SpriteActor actor, float fadeFrom, float fadeTo, float fadeTime, Ease fadeEase)
        {
            _actor   = actor;
            _fadeFrom = fadeFrom;
            _fadeTo   = fadeTo;
            _fadeTime = fadeTime;
            _fadeEase = fadeEase;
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
            _renderer = _actor.SpriteRenderer;
            // Unity's renderer.material gives an instance for this renderer, so the fade changes
            // only this sprite and not others sharing the material.
            _material = _renderer.material;

            // Only alpha is overwritten; the colour's RGB stays as it was.
            var startColor = _material.color;
            startColor.a   = _fadeFrom;
            _material.color = startColor;

            _tween = Construct();
        }

        protected override void Run()
        {
            _tween?.Play();
        }

        protected override void Release()
        {
            // Kill(true) completes the tween first, so the sprite keeps the end alpha even when
            // released early.
            _tween?.Kill(true);

            _tween    = null;
            _renderer = null;
            _material = null;
            _actor    = null;
            base.Release();
        }

        //----------------------------------------------------------------------------------------//

        private Tween Construct()
        {
            // DOFade tweens the colour's alpha to _fadeTo, starting from the _fadeFrom value that
            // Initialize wrote.
            var tween = _material.DOFade(_fadeTo, _fadeTime);
            tween.SetEase(_fadeEase);

            return tween;
        }
    }
}
