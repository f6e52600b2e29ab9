/*
 * Moves one board element's view along a list of trajectory steps, one at a time. Initialize
 * builds a movement actor for the view and, when a clone view is given, a clone actor. Start
 * begins the first step, and each finish of the main actor starts the next one until the list runs
 * out and the completion callback fires. On portal steps, the main view jumps to the in position
 * and moves to the target, while the clone moves from the main view's old position to the out
 * position. The owner calls Update every frame, and only the main actor raises the start, next and
 * complete callbacks.
 */
using System;
using System.Collections.Generic;
using m3core.v3.cmp;
using m3core.v3.game.api;
using Modules.Game.Core.View.Actor.Views;

namespace Modules.Game.Core.Controller.Internal.Fill.Trajectory.Impl
{
    public class TrajectoryMovement
    {
        private GElement _element;
        
        /// <summary>
        /// The index is -1 until Start. TryMoveNext increments it before reading, so the first step
        /// used is index 0.
        /// </summary>
        private List<TrajectoryMovementStep>  _trajectory;
        private int                           _trajectoryIndex;
        private TrajectoryMovementStep        _trajectoryStep;

        private TrajectoryMovementActor       _trajectoryMovementActor;
        /// <summary>
        /// Created only when a clone view is given. Portal steps move it, so trajectories with
        /// portal steps need a clone view.
        /// </summary>
        private TrajectoryMovementActor       _trajectoryMovementActorClone;

        private bool _isStarted;
        private bool _isCompleted;

        private Action<TrajectoryMovement> _startCallback;
        private Action<TrajectoryMovement> _nextCallback;
        private Action<TrajectoryMovement> _completeCallback;

        #region Getters & Setters

        public GElement Element => _element;

        public List<TrajectoryMovementStep>  Trajectory     => _trajectory;
        public TrajectoryMovementStep        TrajectoryStep => _trajectoryStep;

        public TrajectoryMovementActor TrajectoryMovementActor      => _trajectoryMovementActor;
        public TrajectoryMovementActor TrajectoryMovementActorClone => _trajectoryMovementActorClone;

        public bool IsStarted => _isStarted;
        public bool IsCompleted => _isCompleted;

        #endregion

        //---------------------------------------------//

        public void SetOnStart(Action<TrajectoryMovement> callback) { _startCallback = callback; }
        public void SetOnNext(Action<TrajectoryMovement> callback) { _nextCallback = callback; }
        public void SetOnComplete(Action<TrajectoryMovement> callback) { _completeCallback = callback; }

        /// <summary>
        /// Stores the trajectory list itself; nothing moves until Start is called.
        /// </summary>
        public void Initialize(
            List<TrajectoryMovementStep> trajectory, GElement element,
            ElementView elementView,
            ElementView elementViewClone,
            float startSpeed, float maxSpeed, float speedAcceleration)
        {
            _trajectory = trajectory;
            _trajectoryIndex = -1; 
            _trajectoryStep = null;

            _element = element;

            _trajectoryMovementActor = CreateMovementActor(elementView, startSpeed, maxSpeed, speedAcceleration);
            // Both actors report to the same handlers, which tell them apart through IsClone.
            _trajectoryMovementActor.SetOnMoveStart(MoveStart);
            _trajectoryMovementActor.SetOnMoveFinish(MoveFinish);
            
            if (elementViewClone != null)
            {
                _trajectoryMovementActorClone = _trajectoryMovementActor.Clone(elementViewClone);
                _trajectoryMovementActorClone.SetOnMoveStart(MoveStart);
                _trajectoryMovementActorClone.SetOnMoveFinish(MoveFinish);
            }

            _isStarted = false;
            _isCompleted = false;
        }

        public void Start()
        {
            // With an empty trajectory, nothing moves and no callback fires, and IsCompleted stays
            // false.
            TryMoveNext();
        }

        public void Release()
        {
            _trajectory = null; _trajectoryIndex = -1; _trajectoryStep = null;

            _element = null;

            // Each actor's Release drops its controller, view and callbacks.
            _trajectoryMovementActorClone?.Release();
            _trajectoryMovementActorClone = null;

            _trajectoryMovementActor?.Release();
            _trajectoryMovementActor = null;

            _isStarted = false;
            _isCompleted = false;
        }

        public void Update()
        {
            // Both calls do nothing after Release because of the null-conditional operator.
            _trajectoryMovementActorClone?.UpdateMovement();
            _trajectoryMovementActor?.UpdateMovement();
        }

        //---------------------------------------------//

        private void MoveStart(TrajectoryMovementActor trajectoryMovementActor)
        {
            // The mask is on for input or portal traffic while the step runs and is switched off
            // in MoveFinish.
            Traffic traffic = _trajectoryStep.Traffic;
            var mask = traffic.isInputTraffic || traffic.isPortalTraffic;

            var elementView = trajectoryMovementActor.ElementView;
            elementView.SetActive(true);
            elementView.SetMask(mask);

            // Clone starts raise no callback. Index 0 marks the trajectory started, and later
            // steps raise the next callback.
            if (!trajectoryMovementActor.IsClone)
            {
                if (_trajectoryIndex == 0)
                {
                    _isStarted = true;

                    OnStartCallback();
                }
                else
                {
                    OnNextCallback();
                }
            }
        }

        private void MoveFinish(TrajectoryMovementActor trajectoryMovementActor)
        {
            var elementView = trajectoryMovementActor.ElementView;
            elementView.SetMask(false);

            // A finishing clone hides its view and never advances the trajectory.
            if (trajectoryMovementActor.IsClone)
            {
                elementView.SetActive(false);
            }
            else
            {
                // The next step starts from inside this callback. With 3 steps, completion fires
                // on the third finish, when no step is left.
                bool moveNext = TryMoveNext();
                if (!moveNext)
                {
                    _isCompleted = true;
                    
                    OnCompleteCallback();
                }
            }
        }

        private bool TryMoveNext()
        {
            bool moveNext = false;

            int trajectoryCount = _trajectory.Count;
            // With Count 3 and index 2, 3 < 3 is false, so no step follows.
            if (_trajectoryIndex + 1 < trajectoryCount)
            {
                moveNext = true;

                _trajectoryIndex += 1;
                _trajectoryStep = _trajectory[_trajectoryIndex];

                Traffic traffic = _trajectoryStep.Traffic;
                if (traffic.isPortalTraffic) PortalMovement();
                else NormalMovement();
            }

            return moveNext;
        }
        
        private void NormalMovement()
        {
            // Moves from wherever the view is, normally where the previous step ended.
            _trajectoryMovementActor.MoveTo(_trajectoryStep.ToPosition, _trajectoryStep.WaitTime);
        }

        private void PortalMovement()
        {
            // The clone takes the main actor's current speed and position, so it continues from
            // there while the main view jumps to the in position.
            _trajectoryMovementActor.CopyTo(_trajectoryMovementActorClone, true);
            _trajectoryMovementActor.MoveTo(_trajectoryStep.InPosition, _trajectoryStep.ToPosition, _trajectoryStep.WaitTime);
            _trajectoryMovementActorClone.MoveTo(_trajectoryStep.OutPosition, _trajectoryStep.WaitTime);
        }

        private TrajectoryMovementActor CreateMovementActor(ElementView elementView, float speed, float maxSpeed, float speedAcceleration)
        {
            TrajectoryMovementActor trajectoryMovementActor = new TrajectoryMovementActor();
            trajectoryMovementActor.Initialize(elementView, speed, maxSpeed, speedAcceleration);

            return trajectoryMovementActor;
        }

        //---------------------------------------------//

        private void OnStartCallback()
        {
            _startCallback?.Invoke(this);
        }

        private void OnNextCallback()
        {
            _nextCallback?.Invoke(this);
        }

        private void OnCompleteCallback()
        {
            _completeCallback?.Invoke(this);
        }
    }
}
