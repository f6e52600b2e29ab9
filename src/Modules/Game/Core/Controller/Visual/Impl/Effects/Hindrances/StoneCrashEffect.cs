/*
 * Effect animation for a stone crash. SetupEffect takes a CustomExplosionCrash from the actor
 * provider's GetStoneCrash and stores it both typed and as the shared _effectActor. Release clears
 * the typed field first and then defers to the base release.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Crash;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances
{
    public class StoneCrashEffect : EffectAnimation
    {
        #region Fields

        CustomExplosionCrash _crashActor;

        #endregion Fields

        #region Constructors

        public StoneCrashEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _crashActor = _actorProviderService.GetStoneCrash();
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
