/*
 * Forwards EasyTouch's static touch and swipe events to five instance events. OnEnable subscribes
 * the five forwarders and OnDisable removes them. Each forwarder passes its event and gesture to
 * HandOn, which checks the UI-detection flag at the moment of every gesture. SetUIDetectionEnable
 * is the only way that flag changes.
 */
using System;
using HedgehogTeam.EasyTouch;
using UnityEngine;

namespace Common.Managers.Input
{
    /// <summary>
    /// Hands on EasyTouch's touch and swipe gestures to the app through instance events, while the
    /// object is enabled. While UI detection is on (a popup is open), gestures belong to the UI
    /// and none is handed on.
    /// </summary>
    public class EasyTouchInputManager : MonoBehaviour
    {
        #region Events

        public event Action<Gesture> OnTouchStart;
        public event Action<Gesture> OnTouchUp;
        public event Action<Gesture> OnSwipeStart;
        public event Action<Gesture> OnSwipe;
        public event Action<Gesture> OnSwipeEnd;

        #endregion

        #region Fields

        /// <summary>
        /// Starts false, so gestures are handed on as soon as the object is enabled, until
        /// SetUIDetectionEnable(true) is called.
        /// </summary>
        private bool _isUIDetectionEnabled;

        #endregion

        #region Properties

        public bool IsUIDetectionEnabled
        {
            get
            {
                return _isUIDetectionEnabled;
            }
        }

        #endregion

        #region API methods

        public void SetUIDetectionEnable(bool isEnabled)
        {
            _isUIDetectionEnabled = isEnabled;
        }

        #endregion

        #region Unity methods

        private void OnEnable()
        {
            EasyTouch.On_TouchStart += EasyTouch_TouchStart;
            EasyTouch.On_TouchUp += EasyTouch_TouchUp;
            EasyTouch.On_SwipeStart += EasyTouch_SwipeStart;
            EasyTouch.On_Swipe += EasyTouch_Swipe;
            EasyTouch.On_SwipeEnd += EasyTouch_SwipeEnd;
        }

        /// <summary>
        /// EasyTouch's events are static, so without these removals a disabled or destroyed manager
        /// would stay subscribed and keep being called.
        /// </summary>
        private void OnDisable()
        {
            EasyTouch.On_TouchStart -= EasyTouch_TouchStart;
            EasyTouch.On_TouchUp -= EasyTouch_TouchUp;
            EasyTouch.On_SwipeStart -= EasyTouch_SwipeStart;
            EasyTouch.On_Swipe -= EasyTouch_Swipe;
            EasyTouch.On_SwipeEnd -= EasyTouch_SwipeEnd;
        }

        #endregion

        #region Methods

        private void EasyTouch_TouchStart(Gesture gesture)
        {
            HandOn(OnTouchStart, gesture);
        }

        private void EasyTouch_TouchUp(Gesture gesture)
        {
            HandOn(OnTouchUp, gesture);
        }

        private void EasyTouch_SwipeStart(Gesture gesture)
        {
            HandOn(OnSwipeStart, gesture);
        }

        private void EasyTouch_Swipe(Gesture gesture)
        {
            HandOn(OnSwipe, gesture);
        }

        private void EasyTouch_SwipeEnd(Gesture gesture)
        {
            HandOn(OnSwipeEnd, gesture);
        }

        /// <summary>
        /// A gesture dropped here is not queued or replayed; turning UI detection off later only
        /// affects gestures that come after it.
        /// </summary>
        private void HandOn(Action<Gesture> handler, Gesture gesture)
        {
            // A null handler means no listener is attached to that event, so the gesture is simply
            // skipped rather than invoked on null.
            if (_isUIDetectionEnabled || handler == null)
            {
                return;
            }

            handler(gesture);
        }

        #endregion
    }
}
