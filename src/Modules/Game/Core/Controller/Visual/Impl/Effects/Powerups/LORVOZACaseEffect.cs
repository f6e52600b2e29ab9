/*
 * Stateless effect animation whose only work is in SetupEffect, which takes the LORVOZA case actor
 * from the provider and makes it the shared _effectActor.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups
{
    public class LORVOZACaseEffect : EffectAnimation
    {
        #region Constructors

        public LORVOZACaseEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetLORVOZACase();
        }

        #endregion Methods
    }
}
