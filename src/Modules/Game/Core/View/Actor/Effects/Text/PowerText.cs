/*
 * Wraps the first TextMeshPro found under the effect, inactive children included, and gives
 * setters for its text and its face, outline and underlay colours. Every setter uses the field
 * that Initialize fills, so none of them can be called before Initialize.
 */
using Modules.Game.Core.View.Actor.Base;
using TMPro;
using UnityEngine;

namespace Modules.Game.Core.View.Actor.Effects.Text
{
    /// <summary>
    /// A floating text, such as the scores of a match, with its face, outline and underlay colours.
    /// </summary>
    public class PowerText : EffectActor
    {
        #region Variables

        protected TextMeshPro _text;

        #endregion

        #region Methods
        #region Inherited methods

        protected override void Initialize()
        {
            base.Initialize();

            _text = GetComponentInChildren<TextMeshPro>( true );
        }

        #endregion

        public void SetText( string text )
        {
            _text.text = text;
        }

        public override void SetColor( Color color )
        {
            _text.color = color;
        }

        public void SetOutlineColor( Color color )
        {
            _text.outlineColor = color;
        }

        public void SetUnderlayColor( Color color )
        {
            // The underlay colour is set through the shader property on fontMaterial. In TextMesh
            // Pro, fontMaterial gives this text its own material instance, so other texts that
            // share the font keep their underlay.
            _text.fontMaterial.SetColor( "_UnderlayColor", color );
        }

        #endregion
    }
}
