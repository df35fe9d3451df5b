// Stand-in for the DOTween tweening plug-in (DG.Tweening): the static DOTween entry points.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Registers each new tween and sequence with TweenManager, and pauses, restarts or kills the
    /// active tweens whose target equals a given object, returning how many it changed.
    /// </summary>
    public static class DOTween
    {
        internal static Tweener Make<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            System.Func<T, T, float, T> lerp, System.Func<T, T, T> add, object target)
        {
            var t = new ValueTweener<T>(getter, setter, endValue, duration, lerp, add);
            t.target = target;
            TweenManager.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(getter, setter, endValue, duration,
                (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t), (a, b) => a + b, null);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        /// <summary>Pauses every tween whose target is the given object; returns how many.</summary>
        public static int Pause(object target)
        {
            int n = 0;
            foreach (var t in TweenManager.All)
            {
                if (t.active && Matches(t, target) && t.isPlaying)
                {
                    t.isPlaying = false;
                    n++;
                }
            }
            return n;
        }

        /// <summary>Restarts every tween whose target is the given object; returns how many.</summary>
        public static int Restart(object target, bool includeDelay = true)
        {
            int n = 0;
            foreach (var t in TweenManager.All)
            {
                if (t.active && Matches(t, target))
                {
                    t.RestartNow(includeDelay);
                    n++;
                }
            }
            return n;
        }

        /// <summary>Kills every tween whose target is the given object; returns how many.</summary>
        internal static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.All)
            {
                if (t.active && Matches(t, target))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        /// <summary>
        /// Here a tween matches only by its target, unlike DOTween, whose filters also match a
        /// tween's id.
        /// </summary>
        private static bool Matches(Tween t, object target)
        {
            if (target == null)
            {
                return false;
            }
            return Equals(t.target, target);
        }
    }
}
