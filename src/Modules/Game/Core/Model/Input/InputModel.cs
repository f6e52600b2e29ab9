/*
 * Holds the state of one touch gesture: the touch manager and camera taken from InputSettings, the
 * raycast hits, the position and actor where the touch began and where it is now, and the swipe
 * flag, direction and squared length. The class computes none of these values; they are set and
 * read through its properties. Initialize calls Release first, so a second call drops the old
 * gesture state and references before it stores the new ones. Reset clears only the gesture fields
 * and keeps the manager and camera, while Release clears both.
 */
using Common.Managers.Input;
using Modules.Game.Core.Context;
using Modules.Game.Core.Data.Objects.Settings;
using Modules.Game.Core.Model.Base;
using Modules.Game.Core.View.Actor.Base;
using UnityEngine;

namespace Modules.Game.Core.Model.Input
{
    ///////////////////////////////////////////////////////////////////////
    public class InputModel : ModelBase
    {
        #region Private Fields
        /// <summary>
        /// Taken from InputSettings in Initialize and set to null by Release; Reset leaves it
        /// alone, so it survives from one gesture to the next.
        /// </summary>
        private EasyTouchInputManager _inputManager;

        private Camera _inputCamera;

        /// <summary>
        /// Neither Reset nor Release touches this array, so stored hits outlive both until they are
        /// replaced through RaycastResults.
        /// </summary>
        private RaycastHit2D[] _raycastResults;

        private Vector2 _startPosition;
        private GameActor _startActor;

        private Vector2 _currentPosition;
        private GameActor _currentActor;
        #endregion

        #region Swipe Detection
        //-------------------
        private bool _isSwipe;

        private Vector2 _swipeDirection;
        /// <summary>
        /// Stored squared, so any threshold it is compared with must be squared too; Reset sets it
        /// to 0.
        /// </summary>
        private float   _swipeSqrLength;
        #endregion

        #region Constructor
        public InputModel(GameContext gameContext) : base(gameContext) {
        }
        #endregion

        #region Public Properties
        public EasyTouchInputManager InputManager {
            get {
                return _inputManager;
            }
        }

        public Camera InputCamera {
            get {
                return _inputCamera;
            }
        }

        public    RaycastHit2D[] RaycastResults {
            get {
                return _raycastResults;
            }
            set {
                _raycastResults = value;
            }
        }

        public Vector2 StartPosition {
            get {
                return _startPosition;
            }
            set {
                _startPosition = value;
            }
        }

        public GameActor StartActor {
            get {
                return _startActor;
            }
            set {
                _startActor = value;
            }
        }

        public Vector2 CurrentPosition {
            get {
                return _currentPosition;
            }
            set {
                _currentPosition = value;
            }
        }

        public GameActor CurrentActor {
            get {
                return _currentActor;
            }
            set {
                _currentActor = value;
            }
        }

        public bool IsSwipe {
            get {
                return _isSwipe;
            }
            set {
                _isSwipe = value;
            }
        }

        public Vector2 SwipeDirection {
            get {
                return _swipeDirection;
            }
            set {
                _swipeDirection = value;
            }
        }

        public float SwipeSqrLength {
            get {
                return _swipeSqrLength;
            }
            set {
                _swipeSqrLength = value;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Release runs first, so earlier gesture state and references are cleared before the
        /// manager and camera from the settings are stored; inputSettings must not be null.
        /// </summary>
        public void Initialize(InputSettings inputSettings) {
            Release();

            _inputManager = inputSettings.InputManager;
            _inputCamera  = inputSettings.InputCamera;
        }

        #region Model Lifecyle
        ////////////////
        public override void Reset() {
            // Returns the gesture to no touch: zero positions, no actors and no swipe, with the
            // manager, camera and raycast results kept as they are.
            _startPosition = Vector2.zero;
            _startActor    = null;

            _currentPosition = Vector2.zero;
            _currentActor    = null;

            _isSwipe         = false;
            _swipeDirection  = Vector2.zero;
            _swipeSqrLength  = 0.0f;
        }

        /////////////////
        public override void Release() {
            // Reset runs before the references are dropped, so after Release both the gesture
            // state and the settings references are empty.
            Reset();

            _inputManager = null;
            _inputCamera  = null;
        }
        #endregion
        #endregion
    }
}
