/*
 * Colored hint effect: the color given to Setup is kept in a field, and SetupEffect uses it to
 * fetch the matching hint actor.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Hints
{
    public class HintDreamEffect : EffectAnimation
    {
        #region Fields

        int _color;

        #endregion Fields

        #region Constructors

        public HintDreamEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        public void Setup(int color, Vector3 position)
        {
            // Assigned before base.Setup, so a SetupEffect run from inside that call already reads
            // this color rather than a stale one.
            _color = color;

            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetHintDream(_color);
        }

        #endregion Methods
    }
}
