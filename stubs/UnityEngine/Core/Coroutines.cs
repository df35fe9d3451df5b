// Stand-in for Unity's engine (UnityEngine): coroutines (yield null, WaitForSeconds, WaitForEndOfFrame,
// nested IEnumerator, Coroutine, AsyncOperation), stepped by EngineLoop once a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal int m_LastFrame = -1;
        // what it waits for
        internal float m_WaitUntilTime = -1f;
        internal bool m_WaitEndOfFrame;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitAsync;

        internal Coroutine() { }
    }

    internal static class Scheduler
    {
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner) Stop(co);
        }

        static bool Ready(Coroutine co, bool endOfFrame)
        {
            if (co.m_WaitEndOfFrame != endOfFrame) return false;
            if (co.m_WaitUntilTime >= 0f && Time.time < co.m_WaitUntilTime) return false;
            if (co.m_WaitCoroutine != null && !co.m_WaitCoroutine.m_Done) return false;
            if (co.m_WaitAsync != null && !co.m_WaitAsync.isDone) return false;
            return true;
        }

        /// <summary>Runs every coroutine that is due (once per frame each).</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.m_Done) continue;
                if (Object.IsNull(co.m_Owner) || co.m_Owner.gameObject == null || !co.m_Owner.gameObject.activeInHierarchy)
                {
                    Stop(co);
                    continue;
                }
                if (co.m_LastFrame == Time.frameCount && !endOfFrame) continue;
                if (!Ready(co, endOfFrame)) continue;
                Advance(co);
            }
        }

        static void Advance(Coroutine co)
        {
            co.m_LastFrame = Time.frameCount;
            co.m_WaitUntilTime = -1f;
            co.m_WaitEndOfFrame = false;
            co.m_WaitCoroutine = null;
            co.m_WaitAsync = null;
            while (!co.m_Done && co.m_Stack.Count > 0)
            {
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                switch (y)
                {
                    case null:
                        return;
                    case WaitForSeconds w:
                        co.m_WaitUntilTime = Time.time + w.m_Seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.m_WaitEndOfFrame = true;
                        return;
                    case Coroutine other:
                        if (!other.m_Done) co.m_WaitCoroutine = other;
                        return;
                    case AsyncOperation op:
                        if (!op.isDone) co.m_WaitAsync = op;
                        return;
                    case IEnumerator nested:
                        co.m_Stack.Push(nested);
                        if (nested is CustomYieldInstruction) return;
                        continue;
                    default:
                        return;
                }
            }
            if (co.m_Stack.Count == 0) Finish(co);
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            s_Coroutines.Remove(co);
        }

        internal static void Clear()
        {
            foreach (Coroutine co in s_Coroutines) co.m_Done = true;
            s_Coroutines.Clear();
        }
    }
}
