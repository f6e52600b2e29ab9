/*
 * Builds the animation for a powerup package whose units come in keyed groups. Initialize reads
 * the groups from the package, cast to FrobscottlePackage, and works out one placement center per
 * group key. HandlePackage then gives each group its own timeline: a bubble effect at that center
 * starts at zero, and every unit's action in the group starts at the bubble crash time. Group
 * timelines are staggered on the package timeline by a fixed interval in the dictionary's
 * enumeration order. Release drops both dictionaries before the base cleanup runs.
 */
using System.Collections.Generic;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups;
using Modules.Game.Core.Controller.Visual.Base.Timeline;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.Data.Types.Enum.Package;
using Modules.Game.Core.View.Actor.Base;
using m3core.v3.cmp;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.PowerUp
{
    public class FrobscottlePowerUpTask : ActionPackageTask
    {
        #region Fields

        protected Dictionary<int, List<ActionUnit>> _packageUnitsGroups;
        /// <summary>
        /// Keyed like _packageUnitsGroups and filled once in Initialize, so HandlePackage can look
        /// up each group's center by key instead of computing it again.
        /// </summary>
        protected Dictionary<int, Vector3> _placementCenters;

        #endregion

        public FrobscottlePowerUpTask(GameContext gameContext) : base(gameContext)
        {
        }

        #region Task

        protected override void Initialize()
        {
            base.Initialize();

            // This is an explicit cast, so a non-null package of any other type throws
            // InvalidCastException here.
            _packageUnitsGroups = ((FrobscottlePackage) _package).frobscottleParts;
            _placementCenters = new Dictionary<int, Vector3>();
            foreach (var unitsGroupPair in _packageUnitsGroups)
            {
                // One position for the whole group, computed from all of the group's units at the
                // bubble effect's sorting layer.
                var placementCenter =
                    _gridService.GetPosition(unitsGroupPair.Value, SortingLayers.FrobscottleBubbleEffect);
                _placementCenters[unitsGroupPair.Key] = placementCenter;
            }

            _packageScoresType = PackageScoresHandlingType.UnitCenter;
        }

        protected override void Release()
        {
            _packageUnitsGroups = null;
            _placementCenters = null;

            base.Release();
        }

        #endregion

        #region ActionPackageTask

        protected override void HandlePackage()
        {
            var groupIndex = 0;
            foreach (var unitsGroupPair in _packageUnitsGroups)
            {
                var units = unitsGroupPair.Value;
                var key = unitsGroupPair.Key;
                var placementCenter = _placementCenters[key];

                AnimationTimeline groupTimeline = _animationProviderService.GetTimeline();
                FrobscottleBubbleEffect effect = _effectProviderService.GetFrobscottleBubbleEffect(placementCenter);
                groupTimeline.Insert(0, effect);
                for (int i = 0, n = units.Count; i < n; i++)
                {
                    AnimationTimeline animationTimeline = HandleAction(units[i], true, true, true);
                    // Every unit in a group gets the same offset, so the units react together when
                    // the bubble crashes, not one after another.
                    groupTimeline.Insert(AnimationConfigs.FrobscottleBubbleCrashTime, animationTimeline);
                }

                // groupIndex counts enumeration order, not the dictionary key. Example: the first,
                // second and third groups enumerated start at 0, 1×interval and 2×interval.
                float at = groupIndex * AnimationConfigs.FrobscottleBubblesInterval;
                groupIndex++;
                _packageTimeline.Insert(at, groupTimeline);
            }
        }

        #endregion
    }
}
