/*
 * Plays a line booster's ray effect from the first cursor unit, horizontal when the power type is
 * BOOSTER_LINE_HOR and vertical otherwise. Each unit's timeline is delayed by its distance from
 * the booster along that line. Scores are shown once for the package at the cursor centre.
 */
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Enum.Package;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Booster
{
    public class HVBoosterTask : ActionPackageTask
    {
        public HVBoosterTask(GameContext gameContext) : base(gameContext)
        {
        }
        
        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.CursorCenter;
        }

        protected override void HandlePackage()
        {
            ActionUnit boosterUnit = _package.cursorsUnits[0].packageUnit;
            PVector2 boosterActPosition = boosterUnit.getPosition;
            bool actHorizontal = _package.typePower == m3core.v3.type.TypePower.BOOSTER_LINE_HOR;

            AnimationTimeline boosterActTimeline = _animationProviderService.GetTimeline();
            HVBoosterActRayEffect hvBoosterActRayEffect = _effectProviderService.GetHVBoosterActRayEffect(boosterUnit.color, actHorizontal, boosterActPosition, true);
            boosterActTimeline.Insert(0, hvBoosterActRayEffect);
            
            for (int i = 0, length = _packageUnits.Count; i < length; i++)
            {
                ActionUnit packageUnit = _packageUnits[i];
                PVector2 offsetPosition = packageUnit.offsetPosition;
                // Distance is the absolute offset along the ray's axis, j for a horizontal ray and
                // i otherwise; a horizontal ray with a j offset of -3 uses level 3.
                int level = actHorizontal ? offsetPosition.j : offsetPosition.i;
                level = Mathf.Abs(level);
                // The level indexes the trail delay table, so it must be smaller than the table's
                // length.
                float delay = AnimationConfigs.HVBoosterActTrailDelays[level];
                AnimationTimeline packageUnitTimeline = HandleAction(packageUnit, true, true, true);
                boosterActTimeline.Insert(delay, packageUnitTimeline);
            }
            
            _packageTimeline.Insert(0, boosterActTimeline);
        }
    }
}
