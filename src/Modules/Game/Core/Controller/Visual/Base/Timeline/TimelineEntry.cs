/*
 * One item on an animation timeline, placed at AtTime, that holds either an animation or a
 * callback depending on IsCallback. Entries compare only by AtTime, so sorting orders them by
 * start time, and entries at the same time compare as equal.
 */
using Modules.Game.Core.Controller.Visual.Base;
using Modules.Game.Core.Controller.Visual.Base.Types;

namespace Modules.Game.Core.Controller.Visual.Base.Timeline
{
    public struct TimelineEntry : System.IComparable<TimelineEntry>
    {
        public float AtTime;
        public bool IsCallback;
        public AnimationBase Animation;
        public AnimationCallback Callback;

        public int CompareTo(TimelineEntry other)
        {
            return AtTime.CompareTo(other.AtTime);
        }
    }
}
