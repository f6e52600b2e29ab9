/*
 * Animates a fill: each traffic instruction becomes a TrajectoryMovement that carries one element
 * view through a list of grid steps. Setup must come before Initialize, which turns the
 * instructions into steps, views and movements. Run starts all movements, and TickEnter advances
 * the unfinished ones each frame. When a movement ends, the element may bounce and is then counted
 * on the handling model; once the model reports filling complete, _conditionComplete is set.
 * Complete dispatches the fill success signal, and Release tears down the container, masks and
 * movements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using m3core.v3.cmp;
using m3core.v3.game.api;
using Modules.Game.Core.Controller.Internal.Fill.Trajectory.Impl;
using Modules.Game.Core.Controller.Task.Base;
using Modules.Game.Core.Controller.Visual.Base.Types;
using Modules.Game.Core.Controller.Visual.Impl.Animations.Bounce;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Grid.Types;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Data.Types.Const.Animation;
using Modules.Game.Core.Data.Types.Const.Layer;
using Modules.Game.Core.View.Actor.Base;
using Modules.Game.Core.View.Actor.Extensions;
using Modules.Game.Core.View.Actor.Views;
using UnityEngine;

namespace Modules.Game.Core.Controller.Task.Impl.Gameplay.Fill
{
    public class FillTask : GameTask
    {
        #region Fields

        /// <summary>
        /// Set by Setup with one entry per element to move. Initialize reads it without a null
        /// check.
        /// </summary>
        private List<TrafficInstruction> _fillInstructions;
        private List<TrajectoryMovement> _trajectoryMovements;
        /// <summary>
        /// Shared container that holds every moving view during the fill; Release empties and
        /// removes it.
        /// </summary>
        private GameActor _fillContainer;

        #endregion

        #region Fields public methods

        public FillTask(GameContext gameContext)
            : base(gameContext)
        {
        }

        public void Setup(List<TrafficInstruction> fillInstructions)
        {
            _fillInstructions = fillInstructions;
        }

        protected override void Initialize()
        {
            base.Initialize();

            _fillContainer = _actorProviderService.GetContainer();
            _fillContainer.SetLocalZ(SortingLayers.FillAnimation);

            var trajectoriesCount = _fillInstructions.Count;
            // Progress is tracked on the handling model: one completion is needed per instruction,
            // and the count restarts at zero for each fill.
            _handlingModel.NeedFillElementsCount = trajectoriesCount;
            _handlingModel.FilledElementsCount = 0;

            _trajectoryMovements = new List<TrajectoryMovement>(trajectoriesCount);

            var trajectoryMovementStartSpeed = AnimationConfigs.FillStartSpeed;
            var trajectoryMovementMaxSpeed = AnimationConfigs.FillMaxSpeed;
            var trajectoryMovementAcceleration = AnimationConfigs.FillSpeedAcceleration;

            for (int i = 0, imax = trajectoriesCount; i < imax; i++)
            {
                var fillInstruction = _fillInstructions[i];
                var traffic = fillInstruction.instruction;
                var trajectory = new List<TrajectoryMovementStep>(traffic.Count);

                var tunnelsUsesCount = 0;
                for (int j = 0, jmax = traffic.Count; j < jmax; j++)
                {
                    var traficNode = traffic[j];
                    var currentTrajectoryMovementStep = new TrajectoryMovementStep();
                    currentTrajectoryMovementStep.Traffic = traficNode;
                    currentTrajectoryMovementStep.ToPosition = _gridService.GetPosition(traficNode.position);

                    // A portal step needs two extra points. OutPosition is offset by 1 from the
                    // entrance tile in the input link's direction, and InPosition is offset by 1
                    // from the exit tile in the output link's direction.
                    if (traficNode.isPortalTraffic)
                    {
                        tunnelsUsesCount += 1;

                        var svPortalInputTile = traficNode.fromTile;
                        var svPortalInputLink = traficNode.portalInputLink;
                        var svPortalInputDirection = _gridService.GetDirection(svPortalInputLink.direction);
                        currentTrajectoryMovementStep.OutPosition = _gridService.GetPosition(svPortalInputTile.position, 1,
                            svPortalInputDirection);

                        var svPortalOutputTile = traficNode.toTile;
                        var svPortalOutputLink = traficNode.portalOutputLink;
                        var svPortalOutputDirection = _gridService.GetDirection(svPortalOutputLink.direction);
                        currentTrajectoryMovementStep.InPosition = _gridService.GetPosition(svPortalOutputTile.position, 1,
                            svPortalOutputDirection);
                    }

                    // A nonzero offset delays the step; for example, an offset of 3 waits 3 times
                    // FillWaypointWaitTime. An offset of 0 leaves WaitTime unset.
                    if (traficNode.offset != 0)
                    {
                        currentTrajectoryMovementStep.WaitTime = traficNode.offset * AnimationConfigs.FillWaypointWaitTime;
                    }

                    trajectory.Add(currentTrajectoryMovementStep);
                }

                var element = fillInstruction.element;

                ElementView elementView;
                // A new element gets a hidden view. An existing element's view is snapped to the
                // element's grid position, and any running PLACE animation on it is stopped.
                if (element.isCreate)
                {
                    elementView = _elementViewProviderService.CreateView(element, true, true);
                    elementView.SetActive(false);
                }
                else
                {
                    var elementPosition = (Vector2) _gridService.GetPosition(element.position);
                    elementView = _elementViewProviderService.GetView(element);
                    elementView.SetLocalPosition(elementPosition);
                    _animationManagerService.StopByLabelAndTargetId(AnimationLabelTypes.PLACE, elementView.Id);
                }

                _actorContainerService.AddToContainer(_fillContainer, elementView, true);

                ElementView elementViewWithMask = null;
                // Only trajectories that pass through a portal get a second, hidden view, created
                // with false as the last argument instead of true. It is passed to the movement
                // alongside the main view.
                if (tunnelsUsesCount > 0)
                {
                    elementViewWithMask = _elementViewProviderService.CreateView(element, true, false);
                    elementViewWithMask.SetActive(false);
                    _actorContainerService.AddToContainer(_fillContainer, elementViewWithMask, true);
                }

                var trajectoryMovement = new TrajectoryMovement();
                trajectoryMovement.Initialize(trajectory, element,
                    elementView, elementViewWithMask,
                    trajectoryMovementStartSpeed, trajectoryMovementMaxSpeed, trajectoryMovementAcceleration);
                // Start routes into the same handler used between steps.
                trajectoryMovement.SetOnStart(TrajectoryMovementStart);
                trajectoryMovement.SetOnNext(TrajectoryMovementNext);
                trajectoryMovement.SetOnComplete(TrajectoryMovementComplete);
                _trajectoryMovements.Add(trajectoryMovement);
            }
        }

        protected override void Run()
        {
            for (int i = 0, imax = _trajectoryMovements.Count; i < imax; i++)
            {
                var trajectoryMovement = _trajectoryMovements[i];
                trajectoryMovement.Start();
            }
        }

        protected override void TickEnter(float deltaTime)
        {
            for (int i = 0, imax = _trajectoryMovements.Count; i < imax; i++)
            {
                var trajectoryMovement = _trajectoryMovements[i];
                // Finished movements are skipped; the others advance before the base tick runs.
                if (!trajectoryMovement.IsCompleted)
                {
                    trajectoryMovement.Update();
                }
            }

            base.TickEnter(deltaTime);
        }

        protected override void Complete()
        {
            _fillHandlingSuccessSignal.Dispatch();
        }

        protected override void Release()
        {
            // The views are detached from the fill container before the container itself is
            // removed.
            _actorContainerService.RemoveAllFromContainer(_fillContainer);
            _actorManagerService.Remove(_fillContainer, false);

            _fillInstructions = null;

            if (_trajectoryMovements != null)
            {
                for (int i = 0, imax = _trajectoryMovements.Count; i < imax; i++)
                {
                    var trajectoryMovement = _trajectoryMovements[i];
                    var trajectoryMovementActor = trajectoryMovement.TrajectoryMovementActor;
                    var elementView = trajectoryMovementActor.ElementView;

                    // The mask is turned off on each main view before its movement is released.
                    elementView.SetMask(false);
                    trajectoryMovement.Release();
                }

                _trajectoryMovements.Clear();
            }

            _trajectoryMovements = null;
            base.Release();
        }

        #endregion

        #region Fields private methods

        private void TrajectoryMovementStart(TrajectoryMovement trajectoryMovement)
        {
            TrajectoryMovementNext(trajectoryMovement);
        }

        private void TrajectoryMovementNext(TrajectoryMovement trajectoryMovement)
        {
        }

        /// <summary>
        /// Removes the clone view if there is one, then either bounces the element or counts it at
        /// once. The bounce factor is the number of Down steps at the end of the trajectory: Right,
        /// Down, Down gives 2, and Down, Right gives 0.
        /// </summary>
        private void TrajectoryMovementComplete(TrajectoryMovement trajectoryMovement)
        {
            var trajectoryMovementActor = trajectoryMovement.TrajectoryMovementActor;
            var elementView = trajectoryMovementActor.ElementView;

            var trajectoryMovementActorClone = trajectoryMovement.TrajectoryMovementActorClone;
            if (trajectoryMovementActorClone != null)
            {
                var elementViewClone = trajectoryMovementActorClone.ElementView;
                _elementViewProviderService.RemoveView(elementViewClone, false);
            }

            var element = trajectoryMovement.Element;
            var trajectory = trajectoryMovement.Trajectory;
            var bounceHeightFactor = GetTrajectoryDirectLength(trajectory, GridDirection.Down);
            if (bounceHeightFactor > 0)
            {
                // With a bounce, the element is counted from a callback at FillBounceExitTime into
                // the bounce animation.
                BounceElement(bounceHeightFactor, elementView, (sender) => { ElementFilled(element); });
            }
            else
            {
                ElementFilled(element);
            }
        }

        private void BounceElement(int trajectoryLength, ElementView elementView, AnimationCallback bounceExitCallback)
        {
            // Height grows with the fall length and is capped. For a length of 4 it is
            // FillBounceMinHeight + 4 × FillBounceHeightFactor, or FillBounceMaxHeight if that is
            // smaller.
            var bounceHeight = AnimationConfigs.FillBounceMinHeight + trajectoryLength * AnimationConfigs.FillBounceHeightFactor;
            bounceHeight = Math.Min(bounceHeight, AnimationConfigs.FillBounceMaxHeight);

            var bounce = _animationProviderService.GetFillBounceAnimation(elementView, bounceHeight);
            if (bounceExitCallback != null)
            {
                var bounceExitTime = AnimationConfigs.FillBounceExitTime;
                bounce.InsertCallback(bounceExitTime, bounceExitCallback);
            }

            _animationManagerService.Start(bounce);
        }

        private void ElementFilled(GElement element)
        {
            // A null element is not counted.
            if (element == null)
            {
                return;
            }

            _handlingModel.FilledElementsCount += 1;

            // The model's target was set to the instruction count in Initialize. With no
            // instructions no movement exists, so this method never runs.
            if (_handlingModel.FillingElementsComplete)
            {
                _conditionComplete = true;
            }
        }

        /// <summary>
        /// Walks backwards from the last step, counts steps in the given direction and stops at the
        /// first step that goes another way.
        /// </summary>
        private int GetTrajectoryDirectLength(List<TrajectoryMovementStep> trajectory, GridDirection gridDirection)
        {
            var result = 0;
            for (int i = trajectory.Count - 1; i >= 0; i--)
            {
                var trajectoryMovementStep = trajectory[i];
                var traffic = trajectoryMovementStep.Traffic;
                var direction = _gridService.GetDirection(traffic.direction);
                if (direction == gridDirection)
                {
                    result += 1;
                }
                else
                {
                    break;
                }
            }

            return result;
        }

        #endregion
    }
}
