/*
 * Writes one sprite to every sprite renderer under this effect. Initialize collects the renderers
 * once, and SetSprite loops over that array, so SetSprite needs Initialize to have run first.
 */
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Effects.Boosters.Appearance
{
    /// <summary>
    /// Flash of a super booster appearing, showing the booster's sprite.
    /// </summary>
    public class SBoosterAppFlash : EffectActor
    {
        #region Variables

        protected SpriteRenderer[] _spriteRenderers;

        #endregion

        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            // Passing true also collects renderers on inactive children, so parts that are hidden
            // at setup still get the sprite.
            _spriteRenderers = GetComponentsInChildren<SpriteRenderer>( true );
        }

        #endregion

        public void SetSprite( Sprite sprite )
        {
            for ( int i = 0, n = _spriteRenderers.Length; i < n; i++ )
            {
                _spriteRenderers[ i ].sprite = sprite;
            }
        }

        #endregion
    }
}
