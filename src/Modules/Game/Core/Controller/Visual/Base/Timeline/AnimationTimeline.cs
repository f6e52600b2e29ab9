/*
 * Schedules child animations and callbacks at time offsets and runs them as one animation.
 * Prepend, Append and the two Insert methods add entries to _entries and grow _duration. Start
 * copies the entries into _pendingEntries, sorts them and adds the delay. Each TickUpdate then
 * starts every entry whose time has come and moves it to _triggeredEntries. The run ends once the
 * base check passes, nothing is pending and every fired child animation has stopped or completed;
 * Stop then stops all children and empties both run lists, while _entries is kept for a later
 * Start.
 */
using Common.Tools.Collections.List;
using Modules.Game.Core.Controller.Task.Base.Types;
using Modules.Game.Core.Controller.Visual.Base.Types;
using Modules.Game.Core.Service.Heartbeat;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Modules.Game.Core.Controller.Visual.Base.Timeline
{
    public class AnimationTimeline : AnimationBase
    {
        /// <summary>
        /// Every scheduled entry, in insertion order; each Start copies from it, and only Release
        /// empties it.
        /// </summary>
        private BetterList<TimelineEntry> _entries;
        /// <summary>
        /// Entries of the current run not yet fired, with the delay already in their times;
        /// TickUpdate takes them from the front.
        /// </summary>
        private List<TimelineEntry>       _pendingEntries;
        /// <summary>
        /// Entries of the current run already fired; CheckEntriesCompletion looks at their
        /// animations to decide when the run is done.
        /// </summary>
        private BetterList<TimelineEntry> _triggeredEntries;

        public AnimationTimeline(Context.GameContext gameContext) : base(gameContext)
        {
            _entries          = new BetterList<TimelineEntry>();
            _pendingEntries   = new List<TimelineEntry>();
            _triggeredEntries = new BetterList<TimelineEntry>();
        }

        //----------------------------------------------------------------------------------------//

        public float Prepend(AnimationBase animation)
        {
            // Places the animation at time 0 and pushes every existing entry later by its
            // TotalDuration, e.g. entries at 0 and 0.5 with a 1.0-long animation move to 1.0 and
            // 1.5. Returns 0 in every case, and adds nothing for a null animation.
            if (animation == null) return 0f;

            var duration = 0f;
            var previousDuration = animation.TotalDuration();

            TimelineEntry[] arrayEntries;
            int i, arrayCount;

            // Shifts through the backing buffer, so the stored entries themselves change.
            for (i = 0, arrayEntries = _entries.buffer, arrayCount = _entries.size; i < arrayCount; i++)
            {
                arrayEntries[i].AtTime += previousDuration;
            }

            var animationEntry = CreateTimelineEntry(duration, animation, null);
            _entries.Add(animationEntry);

            _duration += previousDuration;

            return duration;
        }

        public float PrependCallback(AnimationCallback callback)
        {
            // Adds the callback at time 0 without shifting existing entries, so it fires together
            // with whatever already starts at 0.
            if (callback == null) return 0f;

            var duration = 0f;

            InsertCallback(duration, callback);

            return duration;
        }

        public float Append(AnimationBase animation)
        {
            if (animation == null) return 0f;

            // Appends after the timeline's current length, e.g. length 1.0 places the entry at 1.0;
            // Start adds the delay.
            var duration    = _duration;
            var animEntry   = CreateTimelineEntry(duration, animation, null);

            _entries.Add(animEntry);
            // Grows the length by the animation's TotalDuration, so the next Append lands right
            // after this one, e.g. 1.0 + 0.5 places it at 1.5.
            _duration += animation.TotalDuration();

            return duration;
        }

        public float AppendCallback(AnimationCallback callback)
        {
            if (callback == null) return 0f;

            // A callback adds no length, so several AppendCallback calls in a row all fire at the
            // same time.
            var duration    = _duration;
            InsertCallback(duration, callback);

            return duration;
        }

        public float Insert(float time, AnimationBase animation)
        {
            if (animation == null) return 0f;

            var animEntry   = CreateTimelineEntry(time, animation, null);
            _entries.Add(animEntry);
            // The length only grows: with length 1.0, inserting at 0.5 an animation with delay 0.2
            // and duration 0.8 gives max(1.0, 1.5) = 1.5, while an insert ending earlier leaves it
            // at 1.0.
            _duration       = Math.Max(_duration, time + animation.Delay + animation.Duration);
            return time;
        }

        public float InsertCallback(float time, AnimationCallback callback)
        {
            if (callback == null) return 0f;

            var animEntry   = CreateTimelineEntry(time, null, callback);
            _entries.Add(animEntry);
            // A callback counts as a single point in time, so it stretches the length only when
            // placed past the current end.
            _duration       = Math.Max(_duration, time);
            return time;
        }

        public override void SetTickOnStart(bool tickOnStart)
        {
            base.SetTickOnStart(tickOnStart);

            TimelineEntry[] arrayEntries;
            int i, arrayCount;

            // Passes the flag on to each child animation; callback entries have no animation and
            // the null check skips them.
            for (i = 0, arrayEntries = _entries.buffer, arrayCount = _entries.size; i < arrayCount; i++)
            {
                var entry = arrayEntries[i];
                entry.Animation?.SetTickOnStart(tickOnStart);
            }
        }

        public override float TotalDuration()
        {
            // Recomputes the length from the entries instead of reading _duration. Each callback
            // counts its time and each animation its start plus its own TotalDuration, and the
            // timeline's delay goes on top. An animation at 0 lasting 1.0 plus a callback at 1.5,
            // with delay 0.25, gives 1.75; no entries give just the delay.
            var totalDuration = 0f;

            for (var i = 0; i < _entries.size; i++)
            {
                var entry = _entries[i];
                var startTime = entry.AtTime;

                if (entry.IsCallback)
                {
                    totalDuration = Mathf.Max(totalDuration, startTime);
                }
                else
                {
                    var animation = entry.Animation;
                    totalDuration = Math.Max(totalDuration, startTime + animation.TotalDuration());
                }
            }

            return _delay + totalDuration;
        }

        public override void Start()
        {
            TimelineEntry[] entries;
            int i, count;

            for (i = 0, entries = _entries.buffer, count = _entries.size; i < count; i++)
            {
                _pendingEntries.Add(entries[i]);
            }

            // TickUpdate takes entries from the front and stops at the first one not yet due, so
            // it relies on this sort putting earlier times first.
            _pendingEntries.Sort();
            // Forgets what an earlier run fired, so completion only looks at this run's
            // animations.
            _triggeredEntries.Clear();

            // Adds the delay to entry times for this run. The pending entries are copies, so
            // _entries keep their times and each Start adds the delay once.
            if (_delay > 0f)
            {
                for (i = 0, count = _pendingEntries.Count; i < count; i++)
                {
                    var entry = _pendingEntries[i];
                    entry.AtTime += _delay;
                    _pendingEntries[i] = entry;
                }
            }

            // Subclasses build their tweens here, before the state moves to Started and Running.
            Initialize();
            OnInitialize();
            ChangeState(TaskState.Started);

            ChangeState(TaskState.Running);
            // With tick-on-start, entries at time 0 fire inside Start instead of waiting for the
            // next tick.
            if (_tickOnStart) TickUpdate();
        }

        public override void Stop(bool complete)
        {
            // A second Stop does nothing, which matters because TickUpdate itself calls Stop(true)
            // on completion.
            if (_state == TaskState.Stopped || _state == TaskState.Completed) return;

            TimelineEntry[] arrayEntries;
            int i, arrayCount;

            // Every child is stopped with the same complete flag, including children that have not
            // started yet.
            for (i = 0, arrayEntries = _entries.buffer, arrayCount = _entries.size; i < arrayCount; i++)
            {
                var entry = arrayEntries[i];
                entry.Animation?.Stop(complete);
            }

            // Only the run lists are emptied; _entries stays, so the timeline can be started
            // again.
            _pendingEntries.Clear();
            _triggeredEntries.Clear();
            base.Stop(complete);
        }

        //----------------------------------------------------------------------------------------//

        protected override void Release()
        {
            // Unlike Stop, this also drops the scheduled entries themselves.
            _entries.Release();
            _pendingEntries.Clear();
            _triggeredEntries.Release();
            base.Release();
        }

        protected override void TickUpdate()
        {
            if (_state != TaskState.Started && _state != TaskState.Running) return;

            // Fires every entry whose time is at or before the elapsed time, so one large tick can
            // start several entries. An entry at 0.5 fires on the first tick where the elapsed
            // time has reached 0.5.
            while (_pendingEntries.Count > 0)
            {
                var entry = _pendingEntries[0];
                if (entry.AtTime > _elapsedTime) break;

                _pendingEntries.RemoveAt(0);
                // Recorded before firing, so the completion check sees this animation even if it
                // stops during its own Start.
                _triggeredEntries.Add(entry);

                if (entry.IsCallback)
                {
                    var callback = entry.Callback;
                    callback?.Invoke(this);
                }
                else
                {
                    var animation = entry.Animation;
                    animation?.Start();
                }
            }

            // Entries are fired against the elapsed time as it stood before this tick's TickEnter.
            TickEnter(HeartbeatService.DeltaTime);

            // Checked on every tick; a finished run ends through Stop(true).
            var animCompletion = CheckCompletion();
            if (animCompletion) Stop(true);
        }

        protected override bool CheckCompletion()
        {
            var baseCompl = base.CheckCompletion();
            var timelineCompl = CheckEntriesCompletion();

            return baseCompl && timelineCompl;
        }

        private bool CheckEntriesCompletion()
        {
            // An empty timeline counts as done at once. Otherwise any pending entry, or any fired
            // animation not yet Stopped or Completed, keeps the run going; fired callbacks have no
            // animation and never hold it up.
            if (_entries.size == 0) return true;
            if (_pendingEntries.Count > 0) return false;

            TimelineEntry[] arrayEntries;
            int i, arrayCount;

            for (i = 0, arrayEntries = _triggeredEntries.buffer, arrayCount = _triggeredEntries.size; i < arrayCount; i++)
            {
                var entry = arrayEntries[i];

                var animation = entry.Animation;
                if (animation == null) continue;

                if (animation.State != TaskState.Stopped && animation.State != TaskState.Completed) return false;
            }

            return true;
        }

        private static TimelineEntry CreateTimelineEntry(float atTime, AnimationBase animation, AnimationCallback callback)
        {
            // Each entry holds either an animation or a callback, and IsCallback records which one
            // was passed.
            return new TimelineEntry()
            {
                AtTime = atTime, IsCallback = callback != null, Animation = animation, Callback = callback
            };
        }
    }
}
