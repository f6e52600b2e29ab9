/*
 * Animates a powerup package that acts on one unit. Only the first entry of _packageUnits is used:
 * a net effect is placed at that unit's position at time zero, and the unit's action starts at the
 * net crash time inside the same timeline. That timeline is inserted at the start of the package
 * timeline, and any further units are not handled here.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Enum.Package;
using m3core.v3.cmp;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.PowerUp
{
    public class NetPowerUpTask : ActionPackageTask
    {
        public NetPowerUpTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region ActionPackageTask

        protected override void Initialize()
        {
            base.Initialize();

            // Scores for this package are handled at the unit center, the same as the other
            // powerup tasks.
            _packageScoresType = PackageScoresHandlingType.UnitCenter;
        }

        protected override void HandlePackage()
        {
            // This assumes the package has at least one unit; an empty collection fails at this
            // index.
            ActionUnit unit = _packageUnits[0];
            PVector2 unitPosition = unit.getPosition;

            AnimationTimeline timeline = _animationProviderService.GetTimeline();
            LORVOZANetEffect lorvozaNetEffect = _effectProviderService.GetLORVOZANetEffect(unitPosition);
            timeline.Insert(0, lorvozaNetEffect);

            AnimationTimeline actionTimeline = HandleAction(unit, true, true, true);
            // The unit's action is delayed by LORVOZANetCrashTime so that it starts when the net
            // effect hits, not when the net effect starts.
            timeline.Insert(AnimationConfigs.LORVOZANetCrashTime, actionTimeline);

            _packageTimeline.Insert(0, timeline);
        }

        #endregion
    }
}
