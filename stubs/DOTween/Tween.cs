// Stand-in for DOTween (DG.Tweening): tweens and sequences advance on the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// A timed change. It waits until Play, advances each frame by Time.deltaTime, sets its end
    /// value on completion, calls OnComplete and is then killed.
    /// </summary>
    public abstract class Tween
    {
        internal float delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool isPlaying;
        internal bool isComplete;
        internal bool isKilled;
        internal Sequence owner;
        // What a shortcut tweens, for DOKill.
        internal object target;

        // Time since the tween began to play, delay included.
        private float _position;

        /// <summary>Length of one loop, delay excluded.</summary>
        internal abstract float Duration { get; }

        internal float FullDuration
        {
            get { return delay + Duration * loops; }
        }

        /// <summary>Applies the state at elapsed time inside one loop (already turned for yoyo).</summary>
        protected abstract void ApplyAt(float loopElapsed);

        internal void GoTo(float position)
        {
            if (isKilled || isComplete)
                return;

            float full = FullDuration;
            _position = Math.Min(position, full);
            if (_position < delay && _position < full)
                return;

            float duration = Duration;
            int loop;
            float loopElapsed;
            if (_position >= full)
            {
                loop = loops - 1;
                loopElapsed = duration;
            }
            else
            {
                loop = Math.Min((int)((_position - delay) / duration), loops - 1);
                loopElapsed = _position - delay - loop * duration;
            }

            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            ApplyAt(backwards ? duration - loopElapsed : loopElapsed);
            if (isKilled)
                return;

            if (_position >= full)
            {
                // Marked first, so a Kill(true) from inside OnComplete does not complete it again.
                isComplete = true;
                if (onComplete != null)
                    onComplete();
            }
        }

        internal void Advance(float deltaTime)
        {
            GoTo(_position + deltaTime);
        }

        internal void Play()
        {
            if (isKilled || isComplete || owner != null)
                return;
            isPlaying = true;
            TweenManager.Add(this);
        }

        internal void Kill(bool complete)
        {
            if (isKilled)
                return;
            if (complete)
                GoTo(FullDuration);
            isKilled = true;
            isPlaying = false;
            TweenManager.Remove(this);
        }
    }

    /// <summary>
    /// Tweens one value of a target: the start value is read when the tween starts (after its
    /// delay), and each step sets start + (end - start) * eased progress.
    /// </summary>
    public class Tweener : Tween
    {
        private readonly float _duration;
        private readonly Action _startup;
        private readonly Action<float> _apply;
        private bool _started;

        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve easeCurve;

        internal Tweener(float duration, Action startup, Action<float> apply)
        {
            _duration = duration;
            _startup = startup;
            _apply = apply;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        protected override void ApplyAt(float loopElapsed)
        {
            if (!_started)
            {
                _started = true;
                _startup();
            }

            float progress = _duration > 0f ? loopElapsed / _duration : 1f;
            _apply(easeCurve != null ? easeCurve.Evaluate(progress) : EaseFunctions.Evaluate(ease, progress));
        }
    }

    /// <summary>
    /// A timeline of tweens and callbacks placed at fixed times; it drives what it holds.
    /// </summary>
    public class Sequence : Tween
    {
        private struct Item
        {
            public float At;
            public Tween Tween;
            public TweenCallback Callback;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastElapsed = -1f;

        internal Sequence()
        {
        }

        internal override float Duration
        {
            get
            {
                float duration = 0f;
                foreach (var item in _items)
                    duration = Math.Max(duration, item.At + (item.Tween != null ? item.Tween.FullDuration : 0f));
                return duration;
            }
        }

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                // The sequence now drives the tween; it no longer runs on its own.
                TweenManager.Remove(tween);
                tween.isPlaying = false;
                tween.owner = this;
            }
            _items.Add(new Item { At = at, Tween = tween, Callback = callback });
        }

        protected override void ApplyAt(float loopElapsed)
        {
            float lastElapsed = _lastElapsed;
            _lastElapsed = loopElapsed;
            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                if (loopElapsed < item.At)
                    continue;
                if (item.Tween != null)
                    item.Tween.GoTo(loopElapsed - item.At);
                else if (lastElapsed < item.At)
                    item.Callback();
                if (isKilled)
                    return;
            }
        }
    }

    /// <summary>
    /// Advances the playing tweens once per frame of the engine stand-in.
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> Active = new List<Tween>();

        internal static void Add(Tween tween)
        {
            DOTweenComponent.Ensure();
            if (!Active.Contains(tween))
                Active.Add(tween);
        }

        internal static void Clear()
        {
            Active.Clear();
        }

        internal static void Remove(Tween tween)
        {
            Active.Remove(tween);
        }

        internal static int Kill(object target, bool complete)
        {
            var tweens = Active.FindAll(tween => tween.target == target);
            foreach (var tween in tweens)
                tween.Kill(complete);
            return tweens.Count;
        }

        internal static void Update(float deltaTime)
        {
            foreach (var tween in Active.ToArray())
            {
                if (!tween.isPlaying || tween.isKilled)
                    continue;
                tween.Advance(deltaTime);
                // Completed tweens are killed, as DOTween's auto-kill does.
                if (tween.isComplete)
                    tween.Kill(false);
            }
        }
    }
}
