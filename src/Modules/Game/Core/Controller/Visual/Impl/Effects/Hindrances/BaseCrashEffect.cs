/*
 * Crash effect for a given level: SetupEffect takes the actor for that level from the actor
 * provider, and Level exposes the stored level.
 */
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Impl.Effects.Hindrances
{
    public class BaseCrashEffect : EffectAnimation
    {
        private int _level;

        public BaseCrashEffect(GameContext gameContext) : base(gameContext) { }

        public int Level => _level;

        public void Setup(int level, Vector3 position)
        {
            // SetupEffect reads this level, so it must be stored first.
            _level = level;
            base.Setup(position);
        }

        protected override void SetupEffect()
        {
            _effectActor = _actorProviderService.GetBaseCrash(_level);
        }
    }
}
