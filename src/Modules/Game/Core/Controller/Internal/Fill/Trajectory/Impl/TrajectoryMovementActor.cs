/*
 * Pairs an element view with its own MovementController and re-raises the controller's start and
 * finish events with this actor as sender. MoveTo either moves from the view's current position or
 * first places the view at a given position. UpdateMovement must be called each frame to advance
 * the controller. Clone builds a clone-marked actor for another view with the same speed settings,
 * and CopyTo pushes the speed settings, optionally with position, onto another actor.
 */
using System;
using UnityEngine;
using Modules.Game.Core.View.Actor.Views;

namespace Modules.Game.Core.Controller.Internal.Fill.Trajectory.Impl
{
    public class TrajectoryMovementActor
    {
        private ElementView     _elementView;
        private MovementController _movementController;

        private bool _isClone;

        private Action<TrajectoryMovementActor> _moveStartCallback;
        private Action<TrajectoryMovementActor> _moveFinishCallback;

        #region Getters & Setters

        public ElementView ElementView => _elementView;
        public MovementController MovementController => _movementController;

        public bool IsClone => _isClone;

        #endregion

        //---------------------------------------------//

        public void SetOnMoveStart(Action<TrajectoryMovementActor> callback)
        {
            _moveStartCallback = callback;
        }

        public void SetOnMoveFinish(Action<TrajectoryMovementActor> callback)
        {
            _moveFinishCallback = callback;
        }

        /// <summary>
        /// The view serves as the controller's actor, so moves change this view's local position.
        /// </summary>
        public void Initialize(ElementView elementView, float speed, float maxSpeed, float speedAcceleration, bool isClone = false)
        {
            _elementView = elementView;

            _movementController = new MovementController();
            _movementController.Initialize(elementView, speed, maxSpeed, speedAcceleration);
            // The lambdas drop the controller argument, so listeners receive this actor instead.
            _movementController.SetOnMoveStart((MovementController sender) => OnMoveStart());
            _movementController.SetOnMoveFinish((MovementController sender) => OnMoveFinish());

            _isClone = isClone;
        }

        public void MoveTo(Vector3 movePosition, float waitTime)
        {
            _movementController.Move(movePosition, waitTime);
        }

        public void MoveTo(Vector3 fromPosition, Vector3 movePosition, float waitTime)
        {
            // Set before Move, so during a wait the view stays at fromPosition.
            _elementView.SetLocalPosition(fromPosition);

            _movementController.Move(movePosition, waitTime);
        }

        public void UpdateMovement()
        {
            _movementController.Update();
        }

        public void Release()
        {
            // After this, MoveTo, UpdateMovement, Clone and CopyTo need Initialize again.
            _movementController?.Release();
            _movementController = null;
            
            _elementView = null;

            _isClone = false;

            _moveStartCallback = null;
            _moveFinishCallback = null;
        }

        public TrajectoryMovementActor Clone(ElementView elementView)
        {
            TrajectoryMovementActor clone = new TrajectoryMovementActor();
            // Copies the current Speed, which acceleration may already have raised above the value
            // first passed to Initialize.
            clone.Initialize(elementView, 
                _movementController.Speed, 
                _movementController.MaxSpeed, 
                _movementController.SpeedAcceleration, true);

            return clone;
        }

        /// <summary>
        /// Only speed settings and optionally position are copied. The other actor's target, state
        /// and callbacks are unchanged.
        /// </summary>
        public void CopyTo(TrajectoryMovementActor trajectoryMovementActor, bool withPosition = false)
        {
            var mc = trajectoryMovementActor.MovementController;
            mc.Speed = _movementController.Speed;
            mc.MaxSpeed = _movementController.MaxSpeed;
            mc.SpeedAcceleration = _movementController.SpeedAcceleration;

            if (withPosition)
            {
                Vector3 position = _elementView.GetLocalPosition();
                var elementView = trajectoryMovementActor.ElementView;
                elementView.SetLocalPosition(position);
            }
        }

        //---------------------------------------------//

        private void OnMoveStart()
        {
            _moveStartCallback?.Invoke(this);
        }

        private void OnMoveFinish()
        {
            _moveFinishCallback?.Invoke(this);
        }
    }
}
