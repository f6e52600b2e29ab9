/*
 * Ray effect for a given colour and direction: SetupEffect gets the ray actor of that colour from
 * the actor provider and turns it about Z to match the direction.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.View.Actor.Extensions;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation
{
    public class HVBoosterActRayEffect : EffectAnimation
    {
        private int  _color;
        private bool _isHorizontal;

        public HVBoosterActRayEffect(GameContext gameContext) : base(gameContext) { }

         public void Setup(int color, bool isHorizontal, Vector3 position)
         {
             // SetupEffect reads both values, so they must be stored first.
             _color = color;
             _isHorizontal = isHorizontal;
             base.Setup(position);
         }

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetHVBoosterActRay(_color);
            var angle = 0f;

            // A horizontal ray keeps angle 0; a vertical one is turned to 270 degrees.
            if (!_isHorizontal) angle = 270f;

            _effectActor.SetLocalRotationZ(angle);
        }
    }
}
