/*
 * Animates a case power-up that moves element views out and back. Setup takes the package and its
 * shuffle units, and Initialize creates a container actor at its own depth. Run announces the
 * start and builds one timeline: an effect first, then every element moving toward a shared point
 * together, then each moving to its unit's finish cell. The timeline's end sets the completion
 * flag, Complete reports package success, and Release empties and removes the container.
 */
using System.Collections.Generic;
using Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.Base;
using Modules.Game.Core.Context;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Extensions;
using Modules.Game.Core.View.Actor.Views;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Move;
using Modules.Game.Core.Controller.Visual.Impl.Effects.Powerups;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using m3core.v3.cmp;
using m3core.v3.game.api;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Packages.PowerUp
{
    public class CasePowerUpTask : PackageTask
    {
        protected PackagePowerUpCase _package;
        /// <summary>
        /// Each shuffle unit supplies the element in gElementA and the cell in finishPos that it
        /// ends at.
        /// </summary>
        protected List<ShuffleUnit> _packageUnits;
        /// <summary>
        /// Created in Initialize and owned by this task; the element views and the effect are added
        /// to it, and Release removes them.
        /// </summary>
        protected GameActor _powerUpContainer;

        public CasePowerUpTask(GameContext gameContext) : base(gameContext)
        {

        }

        /// <summary>
        /// Must run before the task starts, because HandlePackage reads both fields.
        /// </summary>
        public void Setup(PackagePowerUpCase package)
        {
            _package = package;
            _packageUnits = package.units;
        }

        #region Overrides
        protected override void Initialize()
        {
            base.Initialize();

            _powerUpContainer = _actorProviderService.GetContainer();
            _powerUpContainer.SetLocalZ(SortingLayers.CaseShuffleAnimation);
        }

        protected override void Run()
        {
            // The started signal goes out before the animation is built.
            _packageHandlingStartedSignal.Dispatch(_package);
            HandlePackage();
        }

        protected override void Complete()
        {
            _packageHandlingSuccessSignal.Dispatch(_package);
        }

        protected override void Release()
        {
            // Views are emptied from the container before the container actor itself is removed.
            _actorContainerService.RemoveAllFromContainer(_powerUpContainer);
            _actorManagerService.Remove(_powerUpContainer, false);
            _package = null;
            
            base.Release();
        }
        #endregion

        #region Methods
        protected override void HandlePackage()
        {
            var cursorToFactionTimeline = _animationProviderService.GetTimeline();
            var factionToCursorTimeline = _animationProviderService.GetTimeline();
            // In the forward phase, every element moves toward this same point, Vector3.zero.
            Vector3 posCenter = Vector3.zero;

            for (int i = 0, cnt = _packageUnits.Count; i < cnt; i++)
            {
                ShuffleUnit unit = _packageUnits[i];
                GElement gElementB = unit.gElementA;
                PVector2 posB = unit.finishPos;
                Vector3 posBView = _gridService.GetPosition(posB);
                ElementView elementViewB = _elementViewProviderService.GetView(gElementB);
                _actorContainerService.AddToContainer(_powerUpContainer, elementViewB, true);

                var cursorToFactionMoveAnimation = _animationProviderService.GetLORVOZACaseForwardMoveAnimation(elementViewB, posCenter);
                // All forward moves sit at time 0 of their timeline, so the elements travel
                // together; the backward moves do the same.
                cursorToFactionTimeline.Insert(0, cursorToFactionMoveAnimation);

                var factionToCursorMoveAnimation = _animationProviderService.GetLORVOZACaseBackwardMoveAnimation(elementViewB, posBView);
                factionToCursorTimeline.Insert(0, factionToCursorMoveAnimation);
            }

            bool isMaster = true;
            // The effect source is fixed at (0, -1) on the case effect layer, not at any unit's
            // cell.
            Vector3 posSource = new Vector3(0, -1, SortingLayers.LORVOZACaseEffect);
            var effect = _effectProviderService.GetLORVOZACaseEffect(posSource, isMaster);
            _actorContainerService.AddToContainer(_powerUpContainer, effect, false);

            var timeline = _animationProviderService.GetTimeline();
            timeline.Insert(0, effect);
            timeline.Insert(AnimationConfigs.LORVOZACaseActionInTime, cursorToFactionTimeline);
            timeline.Insert(AnimationConfigs.LORVOZACaseActionOutTime, factionToCursorTimeline);
            // This task plays its own timeline through the animation manager rather than a package
            // timeline, so the task finishes only when this callback sets the flag.
            timeline.SetOnComplete(task => { _conditionComplete = true; });
            _animationManagerService.Start(timeline);
        }
        #endregion
    }
}
