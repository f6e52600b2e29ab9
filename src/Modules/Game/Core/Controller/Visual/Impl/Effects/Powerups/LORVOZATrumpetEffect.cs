/*
 * Trumpet effect that can face two ways. Setup stores the orientation flag and passes the position
 * to the base Setup. SetupEffect fetches the trumpet actor and rotates it about its local Z axis
 * according to that flag.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Extensions;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups
{
    public class LORVOZATrumpetEffect : EffectAnimation
    {
        #region Fields

        bool _isHorizontal;

        #endregion Fields

        #region Constructors

        public LORVOZATrumpetEffect(GameContext gameContext) : base(gameContext)
        {
        }

        #endregion Constructors

        #region Methods

        public void Setup(bool isHorizontal, Vector3 position)
        {
            _isHorizontal = isHorizontal;

            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetLORVOZATrumpet();

            float angle = 0f;

            // A horizontal trumpet keeps rotation 0. A vertical one is turned to 270 degrees about
            // local Z, so the actor is always given an explicit angle.
            if (!_isHorizontal)
                angle = 270f;

            _effectActor.SetLocalRotationZ(angle);
        }

        #endregion Methods
    }
}
