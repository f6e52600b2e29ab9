/*
 * Runs a fireworks package in two sequential phases. Each unit's primary action starts one
 * FireworksActionPerItemDelay after the previous one, and each start dispatches a moves change.
 * After the whole primary phase ends, every unit's chain action runs, spaced by
 * FireworksChainPerItemDelay.
 */
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Controller.Visual.Base.Types;
using Modules.Game.Core.Data.Types.Const.Animation;
using m3core.v3.cmp;
using Modules.Game.Core.Data.Types.Enum.Package;
using Modules.Game.Core.Data.Types.Enum.Player;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Fireworks
{
    public class FireworksTask : ActionPackageTask
    {
        public FireworksTask(GameContext gameContext) : base(gameContext)
        {

        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            _packageScoresType = PackageScoresHandlingType.UnitCenter;
        }

        protected override void HandlePackage()
        {
            var timeline = _animationProviderService.GetTimeline();
            var chainTimeline = _animationProviderService.GetTimeline();

            for (int i = 0, cnt = _packageUnits.Count; i < cnt; i++)
            {
                ActionUnit unit = _packageUnits[i];

                var unitPrimaryTimeline = HandleAction(unit, true, false, true);
                // The callback sits at time 0 of the unit's own timeline, so it fires when that
                // unit's staggered start is reached; four units give four dispatches of -1.
                unitPrimaryTimeline.InsertCallback(0, OnUnitStarted);
                timeline.Insert(i*AnimationConfigs.FireworksActionPerItemDelay, unitPrimaryTimeline);

                var unitChainTimeline = HandleAction(unit, false, true, false);
                chainTimeline.Insert(i*AnimationConfigs.FireworksChainPerItemDelay, unitChainTimeline);
            }

            // Taken from the finished primary timeline, so the chain phase begins when the last
            // primary action ends. Unlike the swirl combo, every unit gets a chain entry here.
            float gapTime = timeline.TotalDuration();
            _packageTimeline.Insert(0, timeline);
            _packageTimeline.Insert(gapTime, chainTimeline);
        }
        #endregion

        #region Callbacks
        private void OnUnitStarted(AnimationBase animation)
        {
            _changePlayerMovesSignal.Dispatch(-1, MovesChangeType.BoosterConversion);  // update moves count
        }
        #endregion
    }
}
