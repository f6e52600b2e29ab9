// Stand-in for DOTween (DG.Tweening): the global settings, eases and virtual helpers that the game calls.
using System;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad,
        InBack,
        OutBack,
        OutBounce
    }

    public enum RotateMode
    {
        LocalAxisAdd
    }

    public enum LogBehaviour
    {
        Default
    }

    public static class DOTween
    {
        /// <summary>The stand-in has no pools or safe mode to set up.</summary>
        public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
        }

        /// <summary>The stand-in's lists grow as needed, so there is nothing to reserve.</summary>
        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity)
        {
        }

        /// <summary>
        /// A new sequence runs only once Play is called on it in this stub, unlike DOTween, whose
        /// default settings start new tweens and sequences on their own.
        /// </summary>
        public static Sequence Sequence()
        {
            return new Sequence();
        }
    }

    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseFunctions.Evaluate(easeType, lifetimePercentage);
        }
    }

    /// <summary>The easing curves, as functions of progress 0..1.</summary>
    internal static class EaseFunctions
    {
        private const float BackOvershoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
                case Ease.OutBounce:
                    return OutBounce(t);
                default:
                    return t;
            }
        }

        private static float OutBounce(float t)
        {
            if (t < 1f / 2.75f)
                return 7.5625f * t * t;
            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
