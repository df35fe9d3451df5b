// Stand-in for the DOTween tweening plug-in (DG.Tweening): the chained settings of a tween and the
// building of sequences.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active && !t.startedUp)
            {
                t.delay = delay;
                t.elapsedDelay = 0f;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
                t.customEase = null;
            }
            return t;
        }

        /// <summary>Eases by a curve; a missing curve eases linearly.</summary>
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t != null && t.active)
            {
                if (animCurve == null)
                {
                    t.easeType = Ease.Linear;
                    t.customEase = null;
                }
                else
                {
                    t.customEase = animCurve;
                }
            }
            return t;
        }

        /// <summary>Number of loops, -1 for infinite.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t != null && t.active && !t.startedUp)
            {
                t.loops = loops == 0 ? 1 : loops;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onUpdate = action;
            }
            return t;
        }

        /// <summary>Makes the tween run FROM the given value back to the current one; the target
        /// takes the given value at once.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            return From(t, false);
        }

        public static T From<T>(this T t, bool isRelative) where T : Tweener
        {
            if (t != null && t.active && !t.startedUp)
            {
                t.SetFrom(isRelative);
            }
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s != null && s.active && !s.startedUp)
            {
                s.Append(t);
            }
            return s;
        }

        /// <summary>Adds a wait at the end of the sequence.</summary>
        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s != null && s.active && !s.startedUp)
            {
                s.AppendInterval(interval);
            }
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s != null && s.active && !s.startedUp && callback != null)
            {
                s.AddCallback(s.duration, callback);
            }
            return s;
        }
    }
}
