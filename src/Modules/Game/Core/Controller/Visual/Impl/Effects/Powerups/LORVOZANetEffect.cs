/*
 * Stateless effect animation: SetupEffect assigns the provider's LORVOZA net actor to the shared
 * _effectActor, and the rest of the behaviour is inherited.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups
{
    public class LORVOZANetEffect : EffectAnimation
    {
        #region Constructors

        public LORVOZANetEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetLORVOZANet();
        }

        #endregion Methods
    }
}
