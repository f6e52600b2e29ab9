/*
 * Effect animation for the plague spawn. SetupEffect pulls a PlagueTransformation from the
 * inherited actor provider through GetPlagueSpawn and stores it both in its own typed field and as
 * the shared _effectActor. Release nulls the typed field and then hands over to the base release.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Plague;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances
{
    public class PlagueSpawnEffect : EffectAnimation
    {
        #region Fields

        PlagueTransformation _transformationActor;

        #endregion Fields

        #region Constructors

        public PlagueSpawnEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _transformationActor = _actorProviderService.GetPlagueSpawn();
            _effectActor = _transformationActor;
        }

        protected override void Release()
        {
            _transformationActor = null;

            base.Release();
        }

        #endregion Methods
    }
}
