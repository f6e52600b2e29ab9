/*
 * Plays the explosion effect of the booster in the first cursor unit, at its position and in its
 * colour, from time zero, and starts every package unit's timeline together at
 * BBoosterActStartTime after it. Everything goes into one nested timeline inserted at zero in the
 * package timeline. Scores are shown once for the package at the cursor centre.
 */
using m3core.v3.cmp;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Enum.Package;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Booster
{
    public class BBoosterTask : ActionPackageTask
    {
        public BBoosterTask(GameContext gameContext) : base(gameContext)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            
            _packageScoresType = PackageScoresHandlingType.CursorCenter;
        }

        protected override void HandlePackage()
        {
            // Requires at least one cursor unit; the first is taken as the booster.
            ActionUnit boosterUnit = _package.cursorsUnits[0].packageUnit;
            PVector2 boosterActPosition = boosterUnit.getPosition;

            AnimationTimeline boosterActTimeline = _animationProviderService.GetTimeline();
            BBoosterActExplosionEffect bBoosterActExplosionEffect = _effectProviderService.GetBBoosterActExplosionEffect(boosterUnit.color, boosterActPosition, true);
            boosterActTimeline.Insert(0, bBoosterActExplosionEffect);
            
            for (int i = 0, length = _packageUnits.Count; i < length; i++)
            {
                ActionUnit packageUnit = _packageUnits[i];
                AnimationTimeline packageUnitTimeline = HandleAction(packageUnit, true, true, true);
                // All units share one offset, so they fire together.
                boosterActTimeline.Insert(AnimationConfigs.BBoosterActStartTime, packageUnitTimeline);
            }

            _packageTimeline.Insert(0, boosterActTimeline);
        }
    }
}
