/*
 * Builds the animation for one super booster activation. A colored swirl effect plays at the
 * cursor cell, and each package unit's action starts later the farther that unit is from the
 * cursor, so the action spreads outward. All of it goes on one local timeline that is inserted at
 * time 0 of the inherited package timeline.
 */
using DG.Tweening;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Activation;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Data.Types.Enum.Package;
using m3core.v3.cmp;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Booster
{
    public class SBoosterTask : ActionPackageTask
    {
        public SBoosterTask(GameContext gameContext) : base(gameContext)
        {

        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            // Assigned after base.Initialize(), so it replaces any value the base left, and scores
            // use the UnitCenter mode.
            _packageScoresType = PackageScoresHandlingType.UnitCenter;
        }

        protected override void HandlePackage()
        {
            ActionUnit cursor = _package.cursorsUnits[0].packageUnit;
            PVector2 cursorPos = cursor.getPosition;
            // With at most one package unit, the swirl takes the cursor's color; otherwise it
            // takes the color of the unit at index 1.
            int color = _packageUnits.Count <= 1 ? cursor.color : _packageUnits[1].color;
            Vector3 cursorPosView = _gridService.GetPosition(cursorPos, SortingLayers.SBoosterActSwirlEffect);

            var timeline = _animationProviderService.GetTimeline();
            SBoosterActSwirlEffect effect = _effectProviderService.GetSBoosterActSwirlEffect(color, cursorPosView, true);
            timeline.Insert(0, effect);

            float[] unitsDistances = _gridService.GetDistance(_packageUnits, cursor, SortingLayers.SBoosterActSwirlEffect);  // distances from cursor
            float maxDistance = Mathf.Max(unitsDistances);

            for (int i = 0, cnt = _packageUnits.Count; i < cnt; i++)
            {
                ActionUnit unit = _packageUnits[i];
                PVector2 unitPos = unit.getPosition;
                // The unit on the cursor cell starts at 0.2. Every other unit maps
                // distance/maxDistance linearly onto 0.25 to 1.3: half the farthest distance gives
                // 0.25 + 1.05 × 0.5 = 0.775, and the farthest unit gives 1.3.
                float easeTime = (unitPos == cursorPos) ? 0.2f : DOVirtual.EasedValue(0.25f, 1.3f, unitsDistances[i] / maxDistance, DG.Tweening.Ease.Linear);
                var unitTimeline = HandleAction(unit, true, true, true);
                timeline.Insert(easeTime, unitTimeline);
            }

            _packageTimeline.Insert(0, timeline);
        }
        #endregion
    }
}
