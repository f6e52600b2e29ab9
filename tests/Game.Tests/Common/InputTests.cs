/*
 * Feeds touches and swipes to EasyTouch and counts the gesture events that EasyTouchInputManager
 * raises. Engine.Reset clears earlier frame state before the component is made.
 */
using Common.Managers.Input;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using Xunit;

namespace Game.Tests.Common
{
    public class InputTests
    {
        [Fact]
        public void GesturesStopWhileUIDetectionIsOn()
        {
            Engine.Reset();
            var input = new GameObject("Input").AddComponent<EasyTouchInputManager>();
            int touches = 0;
            int swipes = 0;
            input.OnTouchStart += gesture => touches++;
            input.OnSwipe += gesture => swipes++;

            // The test expects this one fed swipe to raise one touch start and two swipe events.
            EasyTouch.FeedSwipe(new Vector2(10, 10), new Vector2(10, 50), 2);
            Assert.Equal(1, touches);
            Assert.Equal(2, swipes);

            // A popup opens: the UI takes the gestures.
            input.SetUIDetectionEnable(true);
            EasyTouch.FeedSwipe(new Vector2(10, 10), new Vector2(10, 50), 2);
            input.SetUIDetectionEnable(false);
            EasyTouch.FeedTouchStart(new Vector2(10, 10));
            EasyTouch.FeedTouchUp(new Vector2(10, 10));

            // Only the tap fed after UI detection was turned off added a touch. The swipe fed
            // while it was on raised nothing.
            Assert.Equal(2, touches);
            Assert.Equal(2, swipes);
        }
    }
}
