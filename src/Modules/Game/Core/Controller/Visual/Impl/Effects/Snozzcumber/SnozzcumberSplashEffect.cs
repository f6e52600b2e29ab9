/*
 * Stateless effect animation that takes the Snozzcumber splash actor from the provider in
 * SetupEffect and sets it as the shared _effectActor; the rest is inherited.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Snozzcumber
{
    public class SnozzcumberSplashEffect : EffectAnimation
    {
        #region Constructors

        public SnozzcumberSplashEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetSnozzcumberSplash();
        }

        #endregion Methods
    }
}
