/*
 * Animates a powerup package by splashing each unit in turn. For every unit in _packageUnits it
 * builds a timeline with a splash effect at the unit's position, and the unit's action is delayed
 * to the splash crash time. The timelines go onto the package timeline staggered by index, so the
 * first splash starts at zero.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Snozzcumber;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Enum.Package;
using m3core.v3.cmp;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.PowerUp
{
    public class SnozzcumberPowerUpTask : ActionPackageTask
    {
        public SnozzcumberPowerUpTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region ActionPackageTask

        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.UnitCenter;
        }

        protected override void HandlePackage()
        {
            int unitsCount = _packageUnits.Count;
            for (int i = 0, n = unitsCount; i < n; i++)
            {
                ActionUnit unit = _packageUnits[i];
                PVector2 unitPosition = unit.getPosition;

                AnimationTimeline timeline = _animationProviderService.GetTimeline();
                SnozzcumberSplashEffect lorvozaNetEffect = _effectProviderService.GetSnozzcumberSplashEffect(unitPosition);
                timeline.Insert(0, lorvozaNetEffect);

                AnimationTimeline actionTimeline = HandleAction(unit, true, true, true);
                timeline.Insert(AnimationConfigs.SnozzcumberSplashCrashTime, actionTimeline);

                // Example: with an interval of 0.1, units at indices 0, 1 and 2 start at 0, 0.1
                // and 0.2. Each unit's action then follows its own splash by the crash time.
                float at = i * AnimationConfigs.SnozzcumberSplashesPerActionInterval;
                _packageTimeline.Insert(at, timeline);
            }
        }

        #endregion
    }
}
