/*
 * Swirl effect whose actor SetupEffect picks by colour from the actor provider.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation
{
    public class SBoosterActSwirlEffect : EffectAnimation
    {
        private int _color;

        public SBoosterActSwirlEffect(GameContext gameContext) : base(gameContext) { }

        public void Setup(int color, Vector3 position)
        {
            // SetupEffect reads this colour to pick the actor.
            _color = color;
            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetSBoosterActSwirl(_color);
        }
    }
}
