/*
 * Effect animation for a stopper crash, built the same way as the stone crash. SetupEffect obtains
 * a CustomExplosionCrash through GetStopperCrash and sets it as the shared _effectActor while also
 * keeping it typed. Release clears that typed reference before calling the base release.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Crash;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances
{
    public class StopperCrashEffect : EffectAnimation
    {
        #region Fields

        CustomExplosionCrash _crashActor;

        #endregion Fields

        #region Constructors

        public StopperCrashEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _crashActor = _actorProviderService.GetStopperCrash();
            _effectActor = _crashActor;
        }

        protected override void Release()
        {
            _crashActor = null;

            base.Release();
        }

        #endregion Methods
    }
}
