/*
 * Plays a swirl combo in two phases. First, each package unit's primary action is staggered
 * outward from the cursor by distance. After that phase ends, only units that report a chain
 * action get a second action, spaced evenly in the order they are found. Both phases are nested
 * under one timeline inserted at time 0 of the package timeline.
 */
using DG.Tweening;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Move;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Data.Types.Enum.Package;
using m3core.v3.cmp;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Combo
{
    public class HVBCSComboTask : ActionPackageTask
    {
        public HVBCSComboTask(GameContext gameContext) : base(gameContext)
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
            ActionUnit cursor = _package.cursorsUnits[0].packageUnit;
            PVector2 cursorPos = cursor.getPosition;
            // The color comes from the cursor when there is at most one unit, and otherwise from
            // the unit at index 1.
            int color = _packageUnits.Count <= 1 ? cursor.color : _packageUnits[1].color;
            Vector3 cursorPosView = _gridService.GetPosition(cursorPos, SortingLayers.SBoosterActSwirlEffect);

            var timeline = _animationProviderService.GetTimeline();
            var actionToFactionTimeline = _animationProviderService.GetTimeline();
            var factionToActionTimeline = _animationProviderService.GetTimeline();


            var effect = _effectProviderService.GetSBoosterActSwirlEffect(color, cursorPosView, true);
            timeline.Insert(0, effect);

            float[] unitsDistances = _gridService.GetDistance(_packageUnits, cursor, SortingLayers.SBoosterActSwirlEffect);  // distances from cursor
            float maxDistance = Mathf.Max(unitsDistances);

            int chainHandlingUnitsCount = 0;
            for (int i = 0, cnt = _packageUnits.Count; i < cnt; i++)
            {
                ActionUnit unit = _packageUnits[i];
                PVector2 unitPos = unit.getPosition;
                // The cursor cell starts at 0.2, and every other unit starts linearly between 0.25
                // and 1.3 by relative distance; for example, a ratio of 0.2 gives 0.25 + 1.05 ×
                // 0.2 = 0.46.
                float easeTime = (unitPos == cursorPos) ? 0.2f : DOVirtual.EasedValue(0.25f, 1.3f, unitsDistances[i] / maxDistance, DG.Tweening.Ease.Linear);
                var actionToFactionTimelineItem = HandleAction(unit, true, false, true);
                actionToFactionTimeline.Insert(easeTime, actionToFactionTimelineItem);

                if (_coreProviderService.HasChainAction(unit))
                {
                    var factionToActionTimelineItem = HandleAction(unit, false, true, false);
                    // Slots count only chain units. If units 0 and 3 have chain actions, they
                    // start at 0 and at one HVBCSComboChainPerItemDelay, and units without a chain
                    // leave no gap.
                    factionToActionTimeline.Insert(chainHandlingUnitsCount * AnimationConfigs.HVBCSComboChainPerItemDelay, factionToActionTimelineItem);
                    chainHandlingUnitsCount++;
                }
            }

            // Measured after the loop has filled the first phase, so the chain phase starts when
            // the last primary action ends.
            float gapTime = actionToFactionTimeline.TotalDuration();

            timeline.Insert(0, actionToFactionTimeline);
            timeline.Insert(gapTime, factionToActionTimeline);
            _packageTimeline.Insert(0, timeline);
        }
        #endregion
    }
}
