/*
 * Flash effect for a given colour: SetupEffect takes the actor of that colour from the actor
 * provider and keeps a typed reference next to _effectActor.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Boosters.Appearance;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Appearance
{
    public class HVBBoosterAppFlashEffect : EffectAnimation
    {
        /// <summary>
        /// Release clears this before the base release runs.
        /// </summary>
        private HVBBoosterAppFlash _flashActor;
        private int _color;

        public HVBBoosterAppFlashEffect(GameContext gameContext) : base(gameContext) { }

        public void Setup(int color, Vector3 position)
        {
            // SetupEffect reads this colour, so it must be set first.
            _color = color;
            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _flashActor = _actorProviderService.GetHVBBoosterAppFlash(_color);
            _effectActor = _flashActor;
        }

        protected override void Release()
        {
            _flashActor   = null;
            base.Release();
        }
    }
}
