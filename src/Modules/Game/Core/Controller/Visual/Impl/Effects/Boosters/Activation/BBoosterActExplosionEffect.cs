/*
 * Explosion effect for a given colour: SetupEffect gets the explosion actor of that colour from
 * the actor provider, uses it as the effect actor and keeps a typed reference too.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Boosters.Activation;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation
{
    public class BBoosterActExplosionEffect : EffectAnimation
    {
        /// <summary>
        /// Same object as _effectActor, kept with its own type; Release clears it before the base
        /// release.
        /// </summary>
        private BBoosterActExplosion _explosionActor;
        private int _color;

        public BBoosterActExplosionEffect(GameContext gameContext) : base(gameContext) { }

        public void Setup(int color, Vector3 position)
        {
            // SetupEffect reads this colour to pick the actor, so it must be set first.
            _color = color;
            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _explosionActor = _actorProviderService.GetBBoosterActExplosion(_color);
            _effectActor = _explosionActor;
        }

        protected override void Release()
        {
            _explosionActor = null;

            base.Release();
        }
    }
}
