/*
 * Flash effect with no parameters: SetupEffect takes its actor from the actor provider and keeps a
 * typed reference, which Release clears before the base release.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Boosters.Appearance;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Appearance
{
    public class SBoosterAppFlashEffect : EffectAnimation
    {
        private SBoosterAppFlash _flashActor;

        public SBoosterAppFlashEffect(GameContext gameContext) : base(gameContext) { }

        protected override void SetupEffect()
        {
            _flashActor = _actorProviderService.GetSBoosterAppFlash();
            _effectActor = _flashActor;
        }

        protected override void Release()
        {
            _flashActor = null;

            base.Release();
        }
    }
}
