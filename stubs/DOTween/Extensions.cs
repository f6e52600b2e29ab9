// Stand-in for DOTween (DG.Tweening): the extension methods that set up, play, kill and create tweens.
using TMPro;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tweener
        {
            t.ease = ease;
            t.easeCurve = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tweener
        {
            t.easeCurve = animCurve;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// A loops value of -1 does not loop forever in this stub, unlike DOTween, where -1 repeats
        /// without end.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t, null);
            return s;
        }

        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback)
        {
            s.Add(atPosition, null, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.Play();
            return t;
        }

        /// <summary>With complete, the tween first jumps to its end (calling OnComplete).</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            t.Kill(complete);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration, () => start = target.volume, p => target.volume = start + (endValue - start) * p) { target = target };
        }

        /// <summary>Kills the playing tweens of the target; with complete, each first jumps to its end.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return TweenManager.Kill(target, complete);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration, () => start = target.color.a, p =>
            {
                var color = target.color;
                color.a = start + (endValue - start) * p;
                target.color = color;
            });
        }

        /// <summary>
        /// This tween gets no target, and neither do the Transform, Material, text and
        /// RectTransform shortcuts below, so DOKill does not find them in this stub, unlike
        /// DOTween, whose shortcuts record their target.
        /// </summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var start = Vector3.zero;
            return new Tweener(duration, () => start = target.localScale, p => target.localScale = start + (endValue - start) * p);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var start = Vector3.zero;
            return new Tweener(duration, () => start = target.localPosition, p => target.localPosition = start + (endValue - start) * p);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration, () => start = target.localPosition.y, p =>
            {
                var position = target.localPosition;
                position.y = start + (endValue - start) * p;
                target.localPosition = position;
            });
        }

        /// <summary>LocalAxisAdd: turns by endValue on top of the current local rotation.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            float applied = 0f;
            return new Tweener(duration, () => applied = 0f, p =>
            {
                target.Rotate(endValue * (p - applied));
                applied = p;
            });
        }
    }

    public static class ShortcutExtensionsTMPText
    {
        public static Tweener DOFade(this TMP_Text target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration, () => start = target.alpha, p => target.alpha = start + (endValue - start) * p);
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
        {
            float start = 0f;
            return new Tweener(duration, () => start = target.anchoredPosition.y, p =>
            {
                var position = target.anchoredPosition;
                position.y = start + (endValue - start) * p;
                target.anchoredPosition = position;
            });
        }
    }
}
