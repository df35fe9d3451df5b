// Stand-in for the DOTween tweening plug-in (DG.Tweening): the static DOTween entry points.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using UnityEngine;

namespace DG.Tweening
{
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

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, Lerps.Float, (a, b) => a + b, null);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(getter, setter, endValue, duration,
                (a, b, t) => (int)System.Math.Round(a + (b - a) * (double)t), (a, b) => a + b, null);
        }

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(getter, setter, endValue, duration, Lerps.Vector3, (a, b) => a + b, null);
        }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        /// <summary>Pauses every tween whose target or id is the given object; returns how many.</summary>
        public static int Pause(object targetOrId)
        {
            int n = 0;
            foreach (var t in TweenManager.All)
            {
                if (t.active && Matches(t, targetOrId) && t.isPlaying)
                {
                    t.isPlaying = false;
                    n++;
                }
            }
            return n;
        }

        /// <summary>Restarts every tween whose target or id is the given object; returns how many.</summary>
        public static int Restart(object targetOrId, bool includeDelay = true, float changeDelayTo = -1)
        {
            int n = 0;
            foreach (var t in TweenManager.All)
            {
                if (t.active && Matches(t, targetOrId))
                {
                    if (changeDelayTo >= 0)
                    {
                        t.delay = changeDelayTo;
                    }
                    t.RestartNow(includeDelay);
                    n++;
                }
            }
            return n;
        }

        /// <summary>Kills every tween whose target or id is the given object; returns how many.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in TweenManager.All)
            {
                if (t.active && Matches(t, targetOrId))
                {
                    t.Kill(complete);
                    n++;
                }
            }
            return n;
        }

        private static bool Matches(Tween t, object targetOrId)
        {
            if (targetOrId == null)
            {
                return false;
            }
            return Equals(t.target, targetOrId) || Equals(t.id, targetOrId);
        }
    }
}
