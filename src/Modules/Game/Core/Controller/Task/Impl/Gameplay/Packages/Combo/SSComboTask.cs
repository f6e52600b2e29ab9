/*
 * Plays the double super combo. A swirl effect with no color plays at the cursor cell, and each
 * package unit's action is staggered outward by its distance from the cursor. All of it sits on
 * one timeline inserted at time 0 of the package timeline.
 */
using DG.Tweening;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Boosters.Combo;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Data.Types.Enum.Package;
using m3core.v3.cmp;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Combo
{
    public class SSComboTask : ActionPackageTask
    {
        public SSComboTask(GameContext gameContext) : base(gameContext)
        {

        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.CursorCenter;
        }

        protected override void HandlePackage()
        {
            // Needs at least one cursor unit; the first one is the center for both the effect and
            // the distances.
            ActionUnit cursor = _package.cursorsUnits[0].packageUnit;
            PVector2 cursorPos = cursor.getPosition;
            Vector3 cursorPosView = _gridService.GetPosition(cursorPos, SortingLayers.SBoosterActSwirlEffect);

            var timeline = _animationProviderService.GetTimeline();
            // Unlike the single booster swirl, this effect takes no color, so no unit color is
            // read.
            SSComboActSwirlEffect effect = _effectProviderService.GetSSComboActSwirlEffect(cursorPosView, true);
            timeline.Insert(0, effect);

            float[] unitsDistances = _gridService.GetDistance(_packageUnits, cursor, SortingLayers.SSComboActSwirlEffect);  // distances from cursor
            float maxDistance = Mathf.Max(unitsDistances);

            for (int i = 0, cnt = _packageUnits.Count; i < cnt; i++)
            {
                ActionUnit unit = _packageUnits[i];
                PVector2 unitPos = unit.getPosition;
                // Uses the same timing as the single booster: 0.2 on the cursor cell, otherwise
                // 0.25 + 1.05 × distance/maxDistance, so the farthest unit starts at 1.3.
                float easeTime = (unitPos == cursorPos) ? 0.2f : DOVirtual.EasedValue(0.25f, 1.3f, unitsDistances[i] / maxDistance, DG.Tweening.Ease.Linear);
                var unitTimeline = HandleAction(unit, true, true, true);
                timeline.Insert(easeTime, unitTimeline);
            }

            _packageTimeline.Insert(0, timeline);
        }
        #endregion
    }
}
