/*
 * Moves a target transform's local z along a map between a first and a last position, each shifted
 * by a serialized offset, turning drag deltas into smoothed motion. Callers run Setup first to set
 * the bounds and target, then MapScrollStart, MapScroll for each drag step and MapScrollEnd on
 * release, while LateUpdate advances the motion each frame according to the current scroll type.
 * While dragging, z follows a low-pass filtered virtual position; after release it glides with a
 * decaying step, and if it stops beyond a bound it rolls back with a cosine ease. Dragging past a
 * bound by a share of the spring offset fires the next or previous location callback once per
 * drag. MoveTo eases toward a target and raises MoveToEnded, while SetTo jumps there.
 */
using Common.Extensions;
using System;
using UnityEngine;

namespace Modules.States.Map.Cameras {
    public class MapCameraController : MonoBehaviour {
        #region Fields

        /// <summary>
        /// Share of the spring offset past a bound at which a location callback fires, e.g. a
        /// spring of 4 fires 3 units past the bound.
        /// </summary>
        private const float TriggerTreshold = 0.75f;

        [SerializeField] private float _firstZOffset;
        [SerializeField] private float _lastZOffset;
        [SerializeField] private float _springOffset;
        [SerializeField] private float _moveSpeed;
        [SerializeField] private float _rollBackSpeed = 1f;
        [SerializeField] private float _moveToSpeed = 1f;
        [SerializeField] private float _lowPassFilterFactor = 3;
        private float _firstZ;
        private float _lastZ;
        /// <summary>
        /// _virtualZ is where motion is heading, and _lowPassZ is the smoothed position applied
        /// while scrolling or the start point of an eased move.
        /// </summary>
        private float _virtualZ;
        private float _lowPassZ;
        /// <summary>
        /// _lastStep is the movement of the latest Scroll frame, reused as the glide velocity;
        /// _fade is its decay rate and _lerpFactor is the 0 to 1 progress of Rollback and
        /// RollMoveTo.
        /// </summary>
        private float _lastStep;
        private float _fade;
        private float _lerpFactor;
        private bool _isMoving;
        /// <summary>
        /// Replaced by 1/_lowPassFilterFactor in Start and MapScrollStart, so the default filter
        /// factor of 3 gives about 0.333.
        /// </summary>
        private float _lowPassFactor = 0.333333f;

        private enum ScrollType {
            Scroll,
            Glide,
            Rollback,
            RollMoveTo
        }

        private ScrollType _scrollType;
        private Transform _targetTransform;

        private Action _nextLocationCallBack;
        private Action _prevLocationCallBack;

        private bool _nextEventLock;
        private bool _prevEventLock;

        #endregion

        public event Action MoveToEnded;

        public void SetNextLocationCallBack(Action callback) {
            _nextLocationCallBack = callback;
        }

        public void SetPrevLocationCallBack(Action callback) {
            _prevLocationCallBack = callback;
        }

        /// <summary>
        /// Stays true until LateUpdate finishes a motion; SetTo and MoveTo are ignored while it is
        /// true.
        /// </summary>
        public bool isMoving {
            get { return _isMoving; }
        }

        private void Start() {
            _nextEventLock = false;
            _prevEventLock = false;

            _lowPassFactor = 1.0f/_lowPassFilterFactor;
        }

        public void SetTo(Transform toTransform) {
            if (toTransform == null || _isMoving)
                return;

            Vector3 position = toTransform.position;
            // Both values jump together, so the Scroll filter starts with no gap; the scroll type
            // and _isMoving are left unchanged.
            _lowPassZ = _virtualZ = position.z - _firstZOffset;
            _targetTransform.SetLocalZ(_virtualZ);
        }

        public void MoveTo(Transform toTransform) {
            if (toTransform == null || _isMoving)
                return;

            Vector3 position = toTransform.position;
            _scrollType = ScrollType.RollMoveTo;
            // Only the destination is set here; LateUpdate eases from _lowPassZ to this value.
            _virtualZ = position.z - _lastZOffset;
            _lerpFactor = 0;
            _isMoving = true;
        }

        public void Setup(float first, float last, Transform targetTransform) {
            _firstZ = first;
            _lastZ = last;
            _targetTransform = targetTransform;
            // The target starts at the first bound minus its offset.
            _virtualZ = _firstZ - _firstZOffset;
            _targetTransform.SetLocalZ(_virtualZ);
            _isMoving = false;
        }

        #region Scroll

        public void MapScrollStart() {
            _lowPassFactor = 1.0f/_lowPassFilterFactor;


            // During Rollback, _lowPassZ holds the rollback's start point rather than the shown
            // position, so both values are resynced from the transform and the new drag begins
            // where the camera actually is.
            if (_scrollType == ScrollType.Rollback) {
                _lowPassZ = _virtualZ = _targetTransform.position.z;
            }
            _scrollType = ScrollType.Scroll;
        }

        public void MapScroll(float delta) {
            // A positive delta lowers z; the result is clamped to the spring range, e.g. lastZ
            // 100, offset 10 and spring 4 cap it at 94.
            _virtualZ -= delta * _moveSpeed;

            if (_virtualZ > _lastZ - _lastZOffset + _springOffset) {
                _virtualZ = _lastZ - _lastZOffset + _springOffset;
            }

            if (_virtualZ < _firstZ - _firstZOffset - _springOffset) {
                _virtualZ = _firstZ - _firstZOffset - _springOffset;
            }


            // With those numbers the next callback fires above 93; the lock keeps it to one call
            // per drag until MapScrollEnd clears it.
            if (!_nextEventLock && _virtualZ > _lastZ - _lastZOffset + _springOffset * TriggerTreshold) {
                _nextEventLock = true;
                if (_nextLocationCallBack != null)
                    _nextLocationCallBack();
            }

            if (!_prevEventLock && _virtualZ < _firstZ - _firstZOffset - _springOffset * TriggerTreshold) {
                _prevEventLock = true;
                if (_prevLocationCallBack != null)
                    _prevLocationCallBack();
            }

            _isMoving = true;
        }

        public void MapScrollEnd(float endSpeed) {
            _nextEventLock = false;
            _prevEventLock = false;

            _scrollType = ScrollType.Glide;

            // endSpeed is clamped to 0.06 to 0.11, so fade runs from about 4.73 to 8.67, and a
            // slower release makes the glide stop sooner.
            _fade = 0.52f/Mathf.Clamp(Mathf.Abs(endSpeed), 0.06f, 0.11f);

            // If released past a bound, the glide is replaced by a rollback to that bound.
            if (_lowPassZ > _lastZ - _lastZOffset) {
                _virtualZ = _lastZ - _lastZOffset;
                _scrollType = ScrollType.Rollback;
                _lerpFactor = 0;
            }

            if (_lowPassZ < _firstZ - _firstZOffset) {
                _virtualZ = _firstZ - _firstZOffset;
                _scrollType = ScrollType.Rollback;
                _lerpFactor = 0;
            }
        }

        private void OnMoveToEnded() {
            if (MoveToEnded != null)
                MoveToEnded();
        }

        private void LateUpdate() {
            if (!_isMoving || _targetTransform == null)
                return;

            switch (_scrollType) {
                case ScrollType.Glide:
                    // _lastStep is the previous position minus the new one, so subtracting it
                    // keeps moving in the same direction.
                    _lowPassZ = _virtualZ = _targetTransform.position.z - _lastStep;

                    // Gliding past the spring limit clamps there and rolls back to the bound
                    // itself.
                    if (_lowPassZ > _lastZ - _lastZOffset + _springOffset) {
                        _lowPassZ = _lastZ - _lastZOffset + _springOffset;
                        _virtualZ = _lastZ - _lastZOffset;
                        _scrollType = ScrollType.Rollback;
                        _lerpFactor = 0;
                        _targetTransform.SetLocalZ(_lowPassZ);
                    }
                    else if (_lowPassZ < _firstZ - _firstZOffset - _springOffset) {
                        _lowPassZ = _firstZ - _firstZOffset - _springOffset;
                        _virtualZ = _firstZ - _firstZOffset;
                        _scrollType = ScrollType.Rollback;
                        _lerpFactor = 0;
                        _targetTransform.SetLocalZ(_lowPassZ);
                    }
                    else {
                        _targetTransform.SetLocalZ(_lowPassZ);

                        // The step decays toward zero; once below 0.01 the glide either rolls back
                        // from beyond a bound or stops.
                        _lastStep = Mathf.Lerp(_lastStep, 0, _fade*Time.deltaTime);
                        if (Mathf.Abs(_lastStep) < 0.01f) {
                            if (_lowPassZ > _lastZ - _lastZOffset) {
                                _virtualZ = _lastZ - _lastZOffset;
                                _scrollType = ScrollType.Rollback;
                                _lerpFactor = 0;
                            }
                            else if (_lowPassZ < _firstZ - _firstZOffset) {
                                _virtualZ = _firstZ - _firstZOffset;
                                _scrollType = ScrollType.Rollback;
                                _lerpFactor = 0;
                            }
                            else {
                                _scrollType = ScrollType.Scroll;
                                _isMoving = false;
                            }
                        }
                    }
                    break;

                case ScrollType.Scroll:
                    // With a factor of 1/3 each frame closes a third of the gap, e.g. from 0
                    // toward 9 it moves to 3, then 5, then about 6.33.
                    _lowPassZ = Mathf.Lerp(_lowPassZ, _virtualZ, _lowPassFactor);
                    _lastStep = _targetTransform.position.z - _lowPassZ;
                    _targetTransform.SetLocalZ(_lowPassZ);
                    break;

                case ScrollType.Rollback:
                    // A rollback lasts about 1/_rollBackSpeed seconds.
                    _lerpFactor += Time.deltaTime * _rollBackSpeed;

                    if (_lerpFactor > 1f) {
                        _lerpFactor = 1f;
                        _scrollType = ScrollType.Scroll;
                        // Setting _lowPassZ to the target makes the lerp below land exactly on it.
                        _lowPassZ = _virtualZ;
                        _isMoving = false;
                    }

                    // -cos(f·π/2 + π/2) equals sin(f·π/2), an ease-out: f of 0, 0.5 and 1 gives 0,
                    // about 0.707 and 1.
                    float rollbackCos = Mathf.Cos(_lerpFactor*Mathf.PI/2 + Mathf.PI/2);
                    float z = Mathf.Lerp(_lowPassZ, _virtualZ, -rollbackCos);
                    _targetTransform.SetLocalZ(z);
                    break;

                case ScrollType.RollMoveTo:

                    _lerpFactor += Time.smoothDeltaTime * _moveToSpeed;

                    if (_lerpFactor > 1) {
                        _lerpFactor = 1f;
                        _scrollType = ScrollType.Scroll;
                        _lowPassZ = _virtualZ;
                        _isMoving = false;

                        // Listeners are called after the state is reset, so they see isMoving as
                        // false, and before the final position is written this frame.
                        OnMoveToEnded();
                    }

                    float moveToCos = Mathf.Cos(_lerpFactor*Mathf.PI);
                    // 0.5 - 0.5·cos(f·π) eases in and out: f of 0, 0.5 and 1 gives 0, 0.5 and 1.
                    float moveToZ = Mathf.Lerp(_lowPassZ, _virtualZ, 0.5f - 0.5f*moveToCos);
                    _targetTransform.SetLocalZ(moveToZ);
                    break;
            }
        }

        #endregion
    }
}
