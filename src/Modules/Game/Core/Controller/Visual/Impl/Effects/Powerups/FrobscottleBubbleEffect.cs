/*
 * Effect animation with no extra state: SetupEffect simply makes the provider's Frobscottle bubble
 * actor the shared _effectActor, and everything else comes from EffectAnimation.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups
{
    public class FrobscottleBubbleEffect : EffectAnimation
    {
        #region Constructors

        public FrobscottleBubbleEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetFrobscottleBubble();
        }

        #endregion Methods
    }
}
