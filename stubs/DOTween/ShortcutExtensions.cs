// Stand-in for the DOTween tweening plug-in (DG.Tweening): the shortcut tweens on Transform and
// Component that the game calls.
using System;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static readonly System.Random ShakeRandom = new System.Random();

        private static Vector3 Add(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        private static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        private static Vector3 Snap(Vector3 v, bool snapping) =>
            snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.position, x => target.position = Snap(x, snapping), endValue, duration,
                Lerps.Vector3, Add, target);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition, x => target.localPosition = Snap(x, snapping), endValue,
                duration, Lerps.Vector3, Add, target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition.x, x =>
            {
                var p = target.localPosition;
                p.x = Snap(x, snapping);
                target.localPosition = p;
            }, endValue, duration, Lerps.Float, (a, b) => a + b, target);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(() => target.localPosition.y, y =>
            {
                var p = target.localPosition;
                p.y = Snap(y, snapping);
                target.localPosition = p;
            }, endValue, duration, Lerps.Float, (a, b) => a + b, target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(() => target.localScale, x => target.localScale = x, endValue, duration,
                Lerps.Vector3, Add, target);
        }

        /// <summary>Scales all three axes to the same value.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Tweens the world euler angles; see <see cref="RotateMode"/>.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration,
            RotateMode mode = RotateMode.Fast)
        {
            var t = (ValueTweener<Vector3>)DOTween.Make(() => target.eulerAngles, x => target.eulerAngles = x,
                endValue, duration, Lerps.Vector3, Add, target);
            t.adjustEnd = (start, end) => RotationOptions.EndAngles(start, end, mode);
            return t;
        }

        /// <summary>Swings the local rotation by <paramref name="punch"/> back and forth, dying
        /// out, and ends where it started.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1f)
        {
            int swings = Math.Max(1, vibrato);
            return DOTween.Make(() => target.localEulerAngles, x => target.localEulerAngles = x, punch, duration,
                (start, p, t) =>
                {
                    if (t >= 1f)
                    {
                        return start;
                    }
                    // Elasticity scales the whole swing in this stub, so 0 still swings by one
                    // hundredth of punch; in DOTween, elasticity only sets how far the swing goes
                    // past the start in the opposite direction, and 0 still reaches the full
                    // punch.
                    float amp = (1f - t) * (float)Math.Sin(t * swings * Math.PI) * Math.Max(0.01f, Math.Min(1f, elasticity));
                    return new Vector3(start.x + p.x * amp, start.y + p.y * amp, start.z + p.z * amp);
                }, null, target);
        }

        /// <summary>Shakes the local rotation by up to <paramref name="strength"/> on each axis,
        /// fading out, and ends where it started.</summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90f, bool fadeOut = true)
        {
            int steps = Math.Max(1, (int)(vibrato * Math.Max(duration, 0.01f)));
            var offsets = new Vector3[steps];
            for (int i = 0; i < steps; i++)
            {
                // Each axis gets its own offset drawn from minus to plus strength, and the
                // randomness argument is ignored in this stub; in DOTween, randomness (0 to 180)
                // sets how much the shake direction varies.
                offsets[i] = new Vector3(strength.x * Rand(), strength.y * Rand(), strength.z * Rand());
            }
            return DOTween.Make(() => target.localEulerAngles, x => target.localEulerAngles = x, strength, duration,
                (start, s, t) =>
                {
                    if (t >= 1f)
                    {
                        return start;
                    }
                    var o = offsets[Math.Min(steps - 1, (int)(t * steps))];
                    float fade = fadeOut ? 1f - t : 1f;
                    return new Vector3(start.x + o.x * fade, start.y + o.y * fade, start.z + o.z * fade);
                }, null, target);
        }

        private static float Rand()
        {
            lock (ShakeRandom)
            {
                return (float)(ShakeRandom.NextDouble() * 2.0 - 1.0);
            }
        }

        /// <summary>Kills the tweens whose target is this component; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
