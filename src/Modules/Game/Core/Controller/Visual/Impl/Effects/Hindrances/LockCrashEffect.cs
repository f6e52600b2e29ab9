/*
 * Lock crash effect with no parameters; SetupEffect takes its actor from the actor provider.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances
{
    public class LockCrashEffect : EffectAnimation
    {
        public LockCrashEffect(GameContext gameContext) : base(gameContext) { }

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetLockCrash();
        }
    }
}
