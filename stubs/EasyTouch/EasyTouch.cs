// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the touch device and its gesture events; tests and drivers feed touches in.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch
    {
        public enum EvtType
        {
            None,
            On_TouchStart,
            On_TouchUp,
            On_SimpleTap,
            On_SwipeStart,
            On_Swipe,
            On_SwipeEnd,
            On_Pinch,
            On_Twist
        }

        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event TouchStartHandler On_TouchStart;
        public static event TouchUpHandler On_TouchUp;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        private static readonly Gesture NoGesture = new Gesture { type = EvtType.None };
        private static Gesture _current;
        private static int _currentFrame = -1;

        // The one finger of the stand-in device.
        private static bool _touching;
        private static bool _swiping;
        private static Vector2 _lastPosition;

        /// <summary>The gesture raised during this frame; of type None when there was none.</summary>
        public static Gesture current
        {
            get { return _currentFrame == Time.frameCount ? _current : NoGesture; }
        }

        // ---- Stand-in only: tests and drivers feed the device. ----

        /// <summary>A finger goes down at a screen position (pixels).</summary>
        public static void FeedTouchStart(Vector2 position)
        {
            _touching = true;
            _swiping = false;
            _lastPosition = position;
            var gesture = Raise(EvtType.On_TouchStart, position, Vector2.zero, 1);
            if (On_TouchStart != null)
                On_TouchStart(gesture);
        }

        /// <summary>The finger moves: the first move raises On_SwipeStart, every move On_Swipe.</summary>
        public static void FeedTouchMove(Vector2 position)
        {
            if (!_touching)
                return;
            var delta = position - _lastPosition;
            _lastPosition = position;
            if (!_swiping)
            {
                if (delta == Vector2.zero)
                    return;
                _swiping = true;
                var start = Raise(EvtType.On_SwipeStart, position, delta, 1);
                if (On_SwipeStart != null)
                    On_SwipeStart(start);
            }
            var gesture = Raise(EvtType.On_Swipe, position, delta, 1);
            gesture.swipeVector = delta;
            if (On_Swipe != null)
                On_Swipe(gesture);
        }

        /// <summary>The finger lifts: a swipe ends with On_SwipeEnd, a touch that did not move is a tap.</summary>
        public static void FeedTouchUp(Vector2 position)
        {
            if (!_touching)
                return;
            if (position != _lastPosition)
                FeedTouchMove(position);
            _touching = false;
            if (_swiping)
            {
                _swiping = false;
                var end = Raise(EvtType.On_SwipeEnd, position, Vector2.zero, 1);
                if (On_SwipeEnd != null)
                    On_SwipeEnd(end);
            }
            else
            {
                Raise(EvtType.On_SimpleTap, position, Vector2.zero, 1);
            }
            var gesture = Raise(EvtType.On_TouchUp, position, Vector2.zero, 1);
            if (On_TouchUp != null)
                On_TouchUp(gesture);
        }

        /// <summary>A whole swipe: down at from, moves in steps, up at to.</summary>
        public static void FeedSwipe(Vector2 from, Vector2 to, int steps)
        {
            FeedTouchStart(from);
            for (int i = 1; i <= steps; i++)
                FeedTouchMove(from + (to - from) * ((float)i / steps));
            FeedTouchUp(to);
        }

        private static Gesture Raise(EvtType type, Vector2 position, Vector2 deltaPosition, int touchCount)
        {
            _current = new Gesture
            {
                type = type,
                position = position,
                deltaPosition = deltaPosition,
                touchCount = touchCount,
                pickedObject = Pick(position)
            };
            _currentFrame = Time.frameCount;
            return _current;
        }

        private static GameObject Pick(Vector2 position)
        {
            var camera = Camera.main;
            if (camera == null)
                return null;
            var ray = camera.ScreenPointToRay(position);
            var hits = new RaycastHit2D[1];
            if (Physics2D.RaycastNonAlloc(ray.origin, ray.direction, hits, float.PositiveInfinity, -1) == 0)
                return null;
            return hits[0].transform != null ? hits[0].transform.gameObject : null;
        }
    }
}
