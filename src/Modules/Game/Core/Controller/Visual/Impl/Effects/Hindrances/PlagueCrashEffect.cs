/*
 * Effect animation for the plague crash. SetupEffect asks the inherited actor provider service for
 * the plague crash PlagueTransformation and keeps it in a typed field as well as in the shared
 * _effectActor. Release drops the typed reference before the base release runs.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Effects.Plague;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances
{
    public class PlagueCrashEffect : EffectAnimation
    {
        #region Fields

        PlagueTransformation _transformationActor;

        #endregion Fields

        #region Constructors

        public PlagueCrashEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        protected override void SetupEffect()
        {
            _transformationActor = _actorProviderService.GetPlagueCrash();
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
