/*
 * Drives one game actor toward a target local position, frame by frame. Move sets the target and
 * either starts moving at once or waits waitTime seconds of Time.time first. Each Update advances
 * the wait or steps the actor with MoveTowards, raising speed toward the maximum. The start
 * callback fires when moving begins and the finish callback when the actor comes within a small
 * distance, leaving the state Idling. Initialize must precede Move, and Release resets the fields.
 */
using System;
using UnityEngine;
using Modules.Game.Core.View.Actor.Base;

namespace Modules.Game.Core.Controller.Internal.Fill.Trajectory.Impl
{
    public class MovementController
    {
        /// <summary>
        /// Arrival tolerance, squared when compared with sqrMagnitude: arrival means within 0.01
        /// local units of the target.
        /// </summary>
        private const float DistanceSqrtDelta = .01f;

        /// <summary>
        /// None after Release, Waiting during the delay, Moving while stepping, Idling after
        /// arrival. Update does work only in Waiting and Moving.
        /// </summary>
        private MovementState _state;
        private MovementType _type;

        private GameActor _actor;

        private float _speed;
        private float _maxSpeed;
        private float _speedAcceleration;

        /// <summary>
        /// Time.time when waiting began. Waiting ends once Time.time exceeds this plus _waitTime.
        /// </summary>
        private float _waitStartTime;
        private float _waitTime;

        private Vector3 _toPosition;

        private Action<MovementController> _moveStartCallback;
        private Action<MovementController> _moveFinishCallback;

        #region Getters & Setters

        public MovementState State => _state;
        public MovementType Type => _type;

        public GameActor Actor => _actor;

        public float Speed
        {
            get => _speed;
            set => _speed = value;
        }

        public float MaxSpeed
        {
            get => _maxSpeed;
            set => _maxSpeed = value;
        }

        public float SpeedAcceleration
        {
            get => _speedAcceleration;
            set => _speedAcceleration = value;
        }

        #endregion

        //---------------------------------------------//

        public void SetOnMoveStart(Action<MovementController> callback)
        {
            _moveStartCallback = callback;
        }

        public void SetOnMoveFinish(Action<MovementController> callback)
        {
            _moveFinishCallback = callback;
        }

        public void Initialize(GameActor actor, float speed, float maxSpeed, float speedAcceleration)
        {
            _actor = actor;
            _speed = speed; _maxSpeed = maxSpeed; _speedAcceleration = speedAcceleration; 
        }

        public void Release()
        {
            _state = MovementState.None;
            _type = MovementType.None;
            _actor = null;
            _speed = 0; _maxSpeed = 0; _speedAcceleration = 0;
            _toPosition = Vector3.zero;
            _moveStartCallback = null;
            _moveFinishCallback = null;
        }

        /// <summary>
        /// Two separate checks rather than else-if, so a wait that expires in this frame also moves
        /// the actor in the same frame.
        /// </summary>
        public void Update()
        {
            if (_state == MovementState.Waiting)
                UpdateWaiting();
            
            if (_state == MovementState.Moving)
            {
                // Acceleration is added per frame, not scaled by deltaTime. Speed 2, acceleration
                // 0.5 and max 3 give 2.5, then 3, then stay at 3.
                _speed = Mathf.Clamp(_speed + _speedAcceleration, 0.0f, _maxSpeed);
                UpdateMoving();
            }
        }

        /// <summary>
        /// A call during a move replaces the target. The start callback fires again when the new
        /// move begins.
        /// </summary>
        public void Move(Vector3 toPosition, float waitTime)
        {
            _type = MovementType.Normal;
            MoveNextTo(toPosition, waitTime);
        }

        //---------------------------------------------//

        private void MoveNextTo(Vector3 toPosition, float waitTime)
        {
            _toPosition = toPosition;
            _waitTime = waitTime;

            // A zero or negative waitTime starts moving immediately and fires the start callback
            // inside this call.
            if (waitTime > 0.0f)
            {
                _waitStartTime = Time.time;
                _state = MovementState.Waiting;
            }
            else
            {
                _state = MovementState.Moving;
                
                OnMoveStart();
            }
        }

        private void UpdateWaiting()
        {
            float currTime = Time.time;
            // The comparison is strict: a 0.2 wait started at 1.0 begins moving on the first frame
            // after 1.2.
            if (currTime > _waitStartTime + _waitTime)
            {
                _waitStartTime = 0.0f;
                _waitTime = 0.0f;
                _state = MovementState.Moving;
                
                OnMoveStart();
            }
        }

        private void UpdateMoving()
        {
            // Distance per frame is speed times Time.deltaTime. MoveTowards does not overshoot, so
            // the last step lands on the target.
            float deltaMove = _speed * Time.deltaTime;

            Vector3 position = _actor.GetLocalPosition();
            Vector3 newPosition = Vector3.MoveTowards(position, _toPosition, deltaMove);

            _actor.SetLocalPosition(newPosition);

            Vector3 diff = (newPosition - _toPosition);
            bool reached = diff.sqrMagnitude < DistanceSqrtDelta * DistanceSqrtDelta;
            
            // Once Idling, Update does nothing until the next Move.
            if (reached)
            {
                _state = MovementState.Idling;
                
                OnMoveFinish();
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
