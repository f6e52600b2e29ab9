/*
 * Plays a trumpet power-up. One effect is placed from the first package unit's i or j coordinate,
 * then every package unit's action runs, starting at the crash time and spaced by a fixed interval
 * per unit.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups;
using Modules.Game.Core.Data.Types.Const.Animation;
using m3core.v3.cmp;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.PowerUp
{
    public class DreamTrumpetPowerUpTask : ActionPackageTask
    {
        public DreamTrumpetPowerUpTask(GameContext gameContext) : base(gameContext)
        {

        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();
            _packageScoresType = Game.Core.Data.Types.Enum.Package.PackageScoresHandlingType.UnitCenter;
        }

        protected override void HandlePackage()
        {
            bool isHor = _package.typePower == m3core.v3.type.TypePower.POWER_UP_TRUMPET_HOR;
            ActionUnit unit = _package.packageUnits[0];
            PVector2 position = unit.getPosition;
            // Horizontal keeps i and sets j to -1, and vertical does the reverse; a unit at (3, 5)
            // gives (3, -1) or (-1, 5).
            PVector2 crashPosition = isHor ? new PVector2(position.i, -1) : new PVector2(-1, position.j);

            var timeline = _animationProviderService.GetTimeline();

            // Add central effect
            LORVOZATrumpetEffect effect = _effectProviderService.GetLORVOZATrumpetEffect(isHor, crashPosition, true);
            timeline.Insert(0, effect);

            float onCrashTime = AnimationConfigs.LORVOZATrumpetCrashTime;
            for (int i = 0, cnt = _packageUnits.Count; i < cnt; i++)
            {
                var unitTimeline = HandleAction(_packageUnits[i], true, true, true);
                // Unit k starts at LORVOZATrumpetCrashTime + k × LORVOZATrumpetPerActionInterval,
                // so the first unit starts exactly at the crash time.
                timeline.Insert(onCrashTime + i*AnimationConfigs.LORVOZATrumpetPerActionInterval, unitTimeline);
            }

            _packageTimeline.Insert(0, timeline);
        }
#endregion
    }
}
