// Stand-in for the DOTween tweening plug-in (DG.Tweening): Tween, Tweener and Sequence. A tween
// waits out its delay, then runs its loops; each frame it writes its interpolated value, on its
// last frame the end value, then fires its callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal Ease easeType = Ease.OutQuad;
        internal AnimationCurve customEase;
        internal UpdateClock clock = UpdateClock.Scaled;
        internal bool autoKill = true;
        internal object target;

        internal TweenCallback onUpdate;
        internal TweenCallback onComplete;

        // Run state.
        internal bool active = true;     // false once killed
        internal bool isPlaying = true;  // false while paused
        internal Sequence parent;        // set when nested: the parent drives it
        internal float elapsedDelay;
        internal float elapsed;          // time run since the delay ended, all loops
        internal bool startedUp;         // start values taken
        internal bool isComplete;

        internal bool IsInfinite => loops < 0;

        /// <summary>Length of all loops, without the delay.</summary>
        internal float FullDuration => IsInfinite ? float.PositiveInfinity : duration * Math.Max(1, loops);

        /// <summary>Takes the start values, the first time the tween runs after its delay.</summary>
        internal virtual void Startup() { }

        /// <summary>Writes the value at linear position <paramref name="position"/> within loop
        /// <paramref name="loopIndex"/> (0 to duration).</summary>
        internal abstract void Render(float position, int loopIndex, bool isLastFrame);

        /// <summary>Resets what a restart resets (nested children, fired callbacks).</summary>
        internal virtual void OnRewind() { }

        /// <summary>Writes the start values back, for a restart.</summary>
        internal virtual void RewindValues()
        {
            Render(0f, 0, false);
        }

        internal float EaseValue(float linear)
        {
            // A curve with no keys (a blank placeholder asset) eases linearly.
            if (customEase != null && customEase.length == 0)
            {
                return linear;
            }
            if (customEase != null)
            {
                return customEase.Evaluate(linear);
            }
            return EaseManager.Evaluate(easeType, linear);
        }

        /// <summary>Advances by dt of this tween's own time.</summary>
        internal void Advance(float dt)
        {
            if (!active || !isPlaying || isComplete)
            {
                return;
            }
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay)
                {
                    return;
                }
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            GotoElapsed(elapsed + dt);
        }

        /// <summary>Moves to the given time after the delay, writes the value and fires the
        /// callbacks that moment calls for.</summary>
        internal void GotoElapsed(float time)
        {
            if (!active)
            {
                return;
            }
            if (!startedUp)
            {
                startedUp = true;
                Startup();
            }

            bool ends = !IsInfinite && time >= FullDuration;
            elapsed = ends ? FullDuration : time;
            int loopIndex;
            float position;
            if (ends)
            {
                loopIndex = Math.Max(1, loops) - 1;
                position = duration;
            }
            else if (duration <= 0f)
            {
                loopIndex = 0;
                position = 0f;
            }
            else
            {
                loopIndex = (int)(elapsed / duration);
                position = elapsed - loopIndex * duration;
            }
            Render(position, loopIndex, ends);
            if (!active)
            {
                return;
            }
            onUpdate?.Invoke();
            if (ends && active)
            {
                isComplete = true;
                onComplete?.Invoke();
                if (autoKill && parent == null && isComplete)
                {
                    Kill(false);
                }
            }
        }

        /// <summary>Linear progress for a position within a loop.</summary>
        internal float LoopProgress(float position)
        {
            return duration > 0f ? position / duration : 1f;
        }

        internal void Kill(bool complete)
        {
            if (!active)
            {
                return;
            }
            if (complete)
            {
                CompleteNow();
                if (!active)
                {
                    return;
                }
            }
            active = false;
            TweenManager.Remove(this);
        }

        internal void CompleteNow()
        {
            if (!active || isComplete || IsInfinite)
            {
                return;
            }
            elapsedDelay = delay;
            GotoElapsed(FullDuration);
        }

        internal void RestartNow(bool includeDelay)
        {
            if (!active)
            {
                return;
            }
            isComplete = false;
            elapsedDelay = includeDelay ? 0f : delay;
            elapsed = 0f;
            if (startedUp)
            {
                RewindValues();
            }
            OnRewind();
            isPlaying = true;
        }
    }

    public abstract class Tweener : Tween
    {
        /// <summary>Turns the tween into a FROM tween: the target jumps to the given value now
        /// and tweens back to where it was.</summary>
        internal abstract void SetFrom(bool relative);
    }

    /// <summary>A tween of one value through a getter and a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private T startValue;
        private T endValue;
        private bool fromSet;

        /// <summary>Turns start and given end into the end actually tweened to (rotation modes).</summary>
        internal Func<T, T, T> adjustEnd;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            if (fromSet)
            {
                return;
            }
            startValue = getter();
            if (adjustEnd != null)
            {
                endValue = adjustEnd(startValue, endValue);
            }
        }

        internal override void SetFrom(bool relative)
        {
            T current = getter();
            T from = relative && add != null ? add(current, endValue) : endValue;
            startValue = from;
            endValue = current;
            fromSet = true;
            startedUp = true;
            setter(from);
        }

        internal override void Render(float position, int loopIndex, bool isLastFrame)
        {
            float p = LoopProgress(position);
            float eased;
            if (isLastFrame && customEase == null)
            {
                eased = p >= 1f ? 1f : 0f;
            }
            else
            {
                eased = EaseValue(p);
            }
            setter(lerp(startValue, endValue, eased));
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();
        private int renderedLoop = -1;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void AddTween(float at, Tween t)
        {
            if (t == null || t == this)
            {
                return;
            }
            TweenManager.Remove(t);
            t.parent = this;
            t.isPlaying = true;
            items.Add(new Item { at = at, tween = t });
            float span = t.delay + (t.IsInfinite ? t.duration : t.FullDuration);
            duration = Math.Max(duration, at + span);
        }

        internal void Append(Tween t)
        {
            AddTween(duration, t);
        }

        internal void AppendInterval(float interval)
        {
            duration += interval;
        }

        internal void AddCallback(float at, TweenCallback cb)
        {
            items.Add(new Item { at = at, callback = cb });
            duration = Math.Max(duration, at);
        }

        internal override void RewindValues()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var t = items[i].tween;
                if (t != null && t.active && t.startedUp)
                {
                    t.RewindValues();
                }
            }
        }

        internal override void OnRewind()
        {
            renderedLoop = -1;
            foreach (var item in items)
            {
                item.fired = false;
                if (item.tween != null)
                {
                    item.tween.isComplete = false;
                    item.tween.elapsed = 0f;
                    item.tween.elapsedDelay = 0f;
                    item.tween.OnRewind();
                }
            }
        }

        internal override void Render(float position, int loopIndex, bool isLastFrame)
        {
            if (loopIndex != renderedLoop)
            {
                if (renderedLoop >= 0)
                {
                    // Finish the loop that was left (its last children and callbacks), then
                    // start the new one from the beginning.
                    RenderTime(duration, true);
                    if (!active)
                    {
                        return;
                    }
                    OnRewind();
                }
                renderedLoop = loopIndex;
            }
            float p = LoopProgress(position);
            float time = isLastFrame ? duration * (p >= 1f ? 1f : 0f) : duration * EaseValue(p);
            RenderTime(time, isLastFrame);
        }

        private void RenderTime(float time, bool isLastFrame)
        {
            foreach (var item in items.ToArray())
            {
                if (!active)
                {
                    return;
                }
                if (time < item.at)
                {
                    continue;
                }
                float local = time - item.at;
                if (item.callback != null)
                {
                    if (!item.fired)
                    {
                        item.fired = true;
                        item.callback();
                    }
                    continue;
                }
                Tween t = item.tween;
                if (!t.active || t.isComplete)
                {
                    continue;
                }
                if (local < t.delay)
                {
                    continue;
                }
                t.elapsedDelay = t.delay;
                float run = local - t.delay;
                if (t.IsInfinite && run >= t.duration)
                {
                    run = t.duration;
                }
                t.GotoElapsed(isLastFrame && !t.IsInfinite ? t.FullDuration : Math.Min(run, t.FullDuration));
            }
        }

        internal void KillChildren()
        {
            foreach (var item in items)
            {
                if (item.tween != null && item.tween.active)
                {
                    item.tween.parent = null;
                    item.tween.Kill(false);
                }
            }
        }
    }

    /// <summary>Keeps the playing tweens and advances them once per frame of the engine loop.</summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool subscribed;
        private static int lastFrame;

        internal static IEnumerable<Tween> All => tweens.ToArray();

        /// <summary>The frame count going back means the engine was reset (EngineLoop.Reset): the
        /// tweens of the old run are dropped without their callbacks.</summary>
        private static void DropAfterReset()
        {
            if (Time.frameCount < lastFrame)
            {
                foreach (var t in tweens)
                {
                    t.active = false;
                }
                tweens.Clear();
            }
            lastFrame = Time.frameCount;
        }

        internal static void Add(Tween t)
        {
            DropAfterReset();
            if (!subscribed)
            {
                subscribed = true;
                EngineLoop.Tickers += Tick;
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
            if (t is Sequence s && !t.active)
            {
                s.KillChildren();
            }
        }

        private static void Tick()
        {
            DropAfterReset();
            foreach (var t in tweens.ToArray())
            {
                if (!t.active)
                {
                    continue;
                }
                // A tween whose target object was destroyed dies with it.
                if (t.target is UnityEngine.Object uo && uo == null)
                {
                    t.Kill(false);
                    continue;
                }
                t.Advance(t.clock == UpdateClock.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
            }
        }
    }
}
