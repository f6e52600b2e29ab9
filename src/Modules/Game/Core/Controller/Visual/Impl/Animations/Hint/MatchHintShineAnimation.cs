/*
 * Sweeps a mask across a sprite by swapping in a shine material and moving the mask's texture
 * offset over time. Initialize saves the renderer's shared material, puts the library's shine
 * material in its place and takes a per-renderer instance of it. Run sets the mask's tiling and
 * offset and the sprite's atlas rectangle, and each TickEnter moves the offset. Release resets the
 * mask and restores the saved material, so Initialize must have run before Release.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Data.Types.Const.Assets;
using Modules.Game.Core.View.Actor.Base.Sprites;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Animations.Hint
{
    public class MatchHintShineAnimation : GameAnimation
    {
        private SpriteActor _actor;

        private Vector2 _startTiling;
        private Vector2 _startOffset;
        private Vector2 _endOffset;
        private Vector2 _offsetSpeed;

        private SpriteRenderer _spriteRenderer;
        /// <summary>
        /// The renderer's material before the swap, which Release puts back.
        /// </summary>
        private Material       _sharedMaterial;
        private Material       _material;
        /// <summary>
        /// Current mask offset: it starts at _startOffset and TickEnter advances it.
        /// </summary>
        private Vector2        _offset;


        public MatchHintShineAnimation(GameContext gameContext) : base(gameContext) { }

        public void Setup
        (
            SpriteActor actor,
            Vector2 startTiling,
            Vector2 startOffset,
            Vector2 endOffset,
            Vector2 offsetSpeed
        )
        {
            _actor       = actor;
            _startTiling = startTiling;
            _startOffset = startOffset;
            _endOffset   = endOffset;
            _offsetSpeed = offsetSpeed;
        }

        //----------------------------------------------------------------------------------------//

        protected override void Initialize()
        {
            base.Initialize();

            _spriteRenderer               = _actor.SpriteRenderer;
            _sharedMaterial               = _spriteRenderer.sharedMaterial;
            _spriteRenderer.sharedMaterial = _assetLibraryService.GetMaterial(MaterialLibrary.HintShine);
            // Reading material after the swap gives this renderer its own instance of the shine
            // material, so the mask changes below touch no other sprite.
            _material                      = _spriteRenderer.material;
            _offset                        = _startOffset;
        }

        protected override void Run()
        {
            _material.SetTextureScale("_Mask", _startTiling);
            _material.SetTextureOffset("_Mask", _offset);

            var sprite     = _spriteRenderer.sprite;
            var texture    = sprite.texture;
            var textureRect = sprite.textureRect;
            // Normalises the sprite's rectangle within its atlas texture: x 64, y 0 and size 32×32
            // in a 256×256 texture give (0.25, 0, 0.125, 0.125).
            var atlasedRect = new Vector4(textureRect.x / texture.width, textureRect.y / texture.height, textureRect.width / texture.width, textureRect.height / texture.height);
            // Set only when the shine material has this property.
            if (_material.HasProperty("_AtlasedRect"))
            {
                _material.SetVector("_AtlasedRect", atlasedRect);
            }
        }

        public override bool ContainsTarget(int targetId)
        {
            if (_actor == null) return false;
            return _actor.Id == targetId;
        }

        protected override void Release()
        {
            // Clears the mask on the instance, then gives the renderer its saved material back.
            _material.SetTextureScale("_Mask", Vector2.zero);
            _material.SetTextureOffset("_Mask", Vector2.zero);
            _spriteRenderer.material = _sharedMaterial;

            _spriteRenderer   = null;
            _sharedMaterial   = null;
            _material         = null;
            _actor            = null;
            base.Release();
        }

        protected override void TickEnter(float deltaTime)
        {
            base.TickEnter(deltaTime);

            // Mathf.Lerp clamps its factor to 0..1, so each axis reaches its end offset after
            // 1/speed seconds and stays there. With speed 2, the x offset is halfway at 0.25 s and
            // done at 0.5 s.
            _offset.x = Mathf.Lerp(_startOffset.x, _endOffset.x, _elapsedTime * _offsetSpeed.x);
            _offset.y = Mathf.Lerp(_startOffset.y, _endOffset.y, _elapsedTime * _offsetSpeed.y);

            _material.SetTextureOffset("_Mask", _offset);
        }
    }
}
