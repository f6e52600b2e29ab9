/*
 * Caches the SpriteRenderer in Initialize, after the GameActor setup, and sends sprite and colour
 * changes to it.
 */
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Base.Sprites
{
    /// <summary>
    /// Actor drawn by the sprite renderer on its own object.
    /// </summary>
    public class SpriteActor : GameActor
    {
        #region Properties

        public SpriteRenderer SpriteRenderer
        {
            get
            {
                return _spriteRenderer;
            }
        }

        #endregion

        #region Variables

        protected SpriteRenderer _spriteRenderer;

        #endregion

        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            // If the object has no SpriteRenderer, SetSprite and SetColor throw when they use this
            // field.
            _spriteRenderer = GetComponent<SpriteRenderer>();
        }

        #endregion

        public void SetSprite( Sprite sprite )
        {
            _spriteRenderer.sprite = sprite;
        }

        public override void SetColor( Color color )
        {
            // The renderer is tinted before base.SetColor runs the GameActor handling.
            _spriteRenderer.color = color;

            base.SetColor( color );
        }

        #endregion
    }
}
