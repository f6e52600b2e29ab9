// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): the finger and gesture data handed to the touch events.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class BaseFinger
    {
        public int touchCount;
        // Screen position of the finger, in pixels.
        public Vector2 position;
        // Movement since the previous event of this touch.
        public Vector2 deltaPosition;
        // The object under the finger (2D hit test from the main camera), or null.
        public GameObject pickedObject;
    }

    public class Gesture : BaseFinger
    {
        public EasyTouch.EvtType type;
        // Swipe movement since the previous event; zero when the finger has not moved.
        public Vector2 swipeVector;
        public float deltaPinch;
        public float twistAngle;
    }
}
