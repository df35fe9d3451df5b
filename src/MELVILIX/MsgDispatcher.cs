using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Messages by int id (MsgIds) to Callback listeners. A broadcast reaches every listener of
    /// the id whose Callback type matches the broadcast's argument types. Cleanup, run on scene
    /// changes, drops every id's listeners except the ids marked permanent or always-keep;
    /// ForceCleanup, run when going back to login, also drops the permanent ones and their
    /// marks. Always-keep ids survive both.
    /// </summary>
    public class MsgDispatcher
    {
        private readonly Dictionary<int, Delegate> m_EventTable = new Dictionary<int, Delegate>();
        private readonly HashSet<int> m_PermanentMsgs = new HashSet<int>();
        private readonly HashSet<int> m_AlwayKeepMsgs = new HashSet<int>();

        public void MarkAsPermanent(int eventType)
        {
            m_PermanentMsgs.Add(eventType);
        }

        public void MarkAsAlwayKeep(int eventType)
        {
            m_AlwayKeepMsgs.Add(eventType);
        }

        public void Cleanup()
        {
            List<int> removes = new List<int>();
            foreach (var pair in m_EventTable)
            {
                if (!m_PermanentMsgs.Contains(pair.Key) && !m_AlwayKeepMsgs.Contains(pair.Key))
                {
                    removes.Add(pair.Key);
                }
            }
            foreach (var key in removes)
            {
                m_EventTable.Remove(key);
            }
        }

        public void ForceCleanup()
        {
            m_PermanentMsgs.Clear();
            Cleanup();
        }

        private void OnListenerAdding(int eventType, Delegate listenerBeingAdded)
        {
            if (!m_EventTable.ContainsKey(eventType))
            {
                m_EventTable.Add(eventType, null);
            }
        }

        private bool OnListenerRemoving(int eventType, Delegate listenerBeingRemoved)
        {
            return m_EventTable.ContainsKey(eventType) && m_EventTable[eventType] != null;
        }

        private void OnListenerRemoved(int eventType)
        {
            if (m_EventTable.ContainsKey(eventType) && m_EventTable[eventType] == null)
            {
                m_EventTable.Remove(eventType);
            }
        }

        /// <summary>
        /// A listener of another Callback type under the same id does not get this broadcast.
        /// </summary>
        private void LogTypeError(int eventType, Delegate d)
        {
            Debug.LogError("MsgDispatcher Broadcast " + eventType + " listener type is " + d.GetType());
        }

        public void AddListener(int eventType, Callback handler)
        {
            OnListenerAdding(eventType, handler);
            m_EventTable[eventType] = Delegate.Combine(m_EventTable[eventType], handler);
        }

        public void RemoveListener(int eventType, Callback handler)
        {
            if (OnListenerRemoving(eventType, handler))
            {
                m_EventTable[eventType] = Delegate.Remove(m_EventTable[eventType], handler);
                OnListenerRemoved(eventType);
            }
        }

        /// <summary>
        /// Adds handler when addListener is true, else removes it.
        /// </summary>
        public void RegEvent(int eventType, Callback handler, bool addListener = true)
        {
            if (addListener)
            {
                AddListener(eventType, handler);
            }
            else
            {
                RemoveListener(eventType, handler);
            }
        }

        public void Broadcast(int eventType)
        {
            Delegate d;
            if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                return;
            }
            foreach (Delegate item in d.GetInvocationList())
            {
                Callback callback = item as Callback;
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    LogTypeError(eventType, item);
                }
            }
        }

        public void AddListener<T>(int eventType, Callback<T> handler)
        {
            OnListenerAdding(eventType, handler);
            m_EventTable[eventType] = Delegate.Combine(m_EventTable[eventType], handler);
        }

        public void RemoveListener<T>(int eventType, Callback<T> handler)
        {
            if (OnListenerRemoving(eventType, handler))
            {
                m_EventTable[eventType] = Delegate.Remove(m_EventTable[eventType], handler);
                OnListenerRemoved(eventType);
            }
        }

        /// <summary>
        /// Adds handler when addListener is true, else removes it.
        /// </summary>
        public void RegEvent<T>(int eventType, Callback<T> handler, bool addListener = true)
        {
            if (addListener)
            {
                AddListener(eventType, handler);
            }
            else
            {
                RemoveListener(eventType, handler);
            }
        }

        public void Broadcast<T>(int eventType, T arg1)
        {
            Delegate d;
            if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                return;
            }
            foreach (Delegate item in d.GetInvocationList())
            {
                Callback<T> callback = item as Callback<T>;
                if (callback != null)
                {
                    callback(arg1);
                }
                else
                {
                    LogTypeError(eventType, item);
                }
            }
        }

        public void AddListener<T, U>(int eventType, Callback<T, U> handler)
        {
            OnListenerAdding(eventType, handler);
            m_EventTable[eventType] = Delegate.Combine(m_EventTable[eventType], handler);
        }

        public void RemoveListener<T, U>(int eventType, Callback<T, U> handler)
        {
            if (OnListenerRemoving(eventType, handler))
            {
                m_EventTable[eventType] = Delegate.Remove(m_EventTable[eventType], handler);
                OnListenerRemoved(eventType);
            }
        }

        /// <summary>
        /// Adds handler when addListener is true, else removes it.
        /// </summary>
        public void RegEvent<T, U>(int eventType, Callback<T, U> handler, bool addListener = true)
        {
            if (addListener)
            {
                AddListener(eventType, handler);
            }
            else
            {
                RemoveListener(eventType, handler);
            }
        }

        public void Broadcast<T, U>(int eventType, T arg1, U arg2)
        {
            Delegate d;
            if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                return;
            }
            foreach (Delegate item in d.GetInvocationList())
            {
                Callback<T, U> callback = item as Callback<T, U>;
                if (callback != null)
                {
                    callback(arg1, arg2);
                }
                else
                {
                    LogTypeError(eventType, item);
                }
            }
        }

        public void AddListener<T, U, V>(int eventType, Callback<T, U, V> handler)
        {
            OnListenerAdding(eventType, handler);
            m_EventTable[eventType] = Delegate.Combine(m_EventTable[eventType], handler);
        }

        public void RemoveListener<T, U, V>(int eventType, Callback<T, U, V> handler)
        {
            if (OnListenerRemoving(eventType, handler))
            {
                m_EventTable[eventType] = Delegate.Remove(m_EventTable[eventType], handler);
                OnListenerRemoved(eventType);
            }
        }

        /// <summary>
        /// Adds handler when addListener is true, else removes it.
        /// </summary>
        public void RegEvent<T, U, V>(int eventType, Callback<T, U, V> handler, bool addListener = true)
        {
            if (addListener)
            {
                AddListener(eventType, handler);
            }
            else
            {
                RemoveListener(eventType, handler);
            }
        }

        public void Broadcast<T, U, V>(int eventType, T arg1, U arg2, V arg3)
        {
            Delegate d;
            if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                return;
            }
            foreach (Delegate item in d.GetInvocationList())
            {
                Callback<T, U, V> callback = item as Callback<T, U, V>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3);
                }
                else
                {
                    LogTypeError(eventType, item);
                }
            }
        }

        public void AddListener<T, U, V, W>(int eventType, Callback<T, U, V, W> handler)
        {
            OnListenerAdding(eventType, handler);
            m_EventTable[eventType] = Delegate.Combine(m_EventTable[eventType], handler);
        }

        public void RemoveListener<T, U, V, W>(int eventType, Callback<T, U, V, W> handler)
        {
            if (OnListenerRemoving(eventType, handler))
            {
                m_EventTable[eventType] = Delegate.Remove(m_EventTable[eventType], handler);
                OnListenerRemoved(eventType);
            }
        }

        /// <summary>
        /// Adds handler when addListener is true, else removes it.
        /// </summary>
        public void RegEvent<T, U, V, W>(int eventType, Callback<T, U, V, W> handler, bool addListener = true)
        {
            if (addListener)
            {
                AddListener(eventType, handler);
            }
            else
            {
                RemoveListener(eventType, handler);
            }
        }

        public void Broadcast<T, U, V, W>(int eventType, T arg1, U arg2, V arg3, W arg4)
        {
            Delegate d;
            if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                return;
            }
            foreach (Delegate item in d.GetInvocationList())
            {
                Callback<T, U, V, W> callback = item as Callback<T, U, V, W>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3, arg4);
                }
                else
                {
                    LogTypeError(eventType, item);
                }
            }
        }

        public void AddListener<T, U, V, W, X>(int eventType, Callback<T, U, V, W, X> handler)
        {
            OnListenerAdding(eventType, handler);
            m_EventTable[eventType] = Delegate.Combine(m_EventTable[eventType], handler);
        }

        public void RemoveListener<T, U, V, W, X>(int eventType, Callback<T, U, V, W, X> handler)
        {
            if (OnListenerRemoving(eventType, handler))
            {
                m_EventTable[eventType] = Delegate.Remove(m_EventTable[eventType], handler);
                OnListenerRemoved(eventType);
            }
        }

        /// <summary>
        /// Adds handler when addListener is true, else removes it.
        /// </summary>
        public void RegEvent<T, U, V, W, X>(int eventType, Callback<T, U, V, W, X> handler, bool addListener = true)
        {
            if (addListener)
            {
                AddListener(eventType, handler);
            }
            else
            {
                RemoveListener(eventType, handler);
            }
        }

        public void Broadcast<T, U, V, W, X>(int eventType, T arg1, U arg2, V arg3, W arg4, X arg5)
        {
            Delegate d;
            if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                return;
            }
            foreach (Delegate item in d.GetInvocationList())
            {
                Callback<T, U, V, W, X> callback = item as Callback<T, U, V, W, X>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3, arg4, arg5);
                }
                else
                {
                    LogTypeError(eventType, item);
                }
            }
        }

        public void AddListener<T, U, V, W, X, Y>(int eventType, Callback<T, U, V, W, X, Y> handler)
        {
            OnListenerAdding(eventType, handler);
            m_EventTable[eventType] = Delegate.Combine(m_EventTable[eventType], handler);
        }

        public void RemoveListener<T, U, V, W, X, Y>(int eventType, Callback<T, U, V, W, X, Y> handler)
        {
            if (OnListenerRemoving(eventType, handler))
            {
                m_EventTable[eventType] = Delegate.Remove(m_EventTable[eventType], handler);
                OnListenerRemoved(eventType);
            }
        }

        /// <summary>
        /// Adds handler when addListener is true, else removes it.
        /// </summary>
        public void RegEvent<T, U, V, W, X, Y>(int eventType, Callback<T, U, V, W, X, Y> handler, bool addListener = true)
        {
            if (addListener)
            {
                AddListener(eventType, handler);
            }
            else
            {
                RemoveListener(eventType, handler);
            }
        }

        public void Broadcast<T, U, V, W, X, Y>(int eventType, T arg1, U arg2, V arg3, W arg4, X arg5, Y arg6)
        {
            Delegate d;
            if (!m_EventTable.TryGetValue(eventType, out d) || d == null)
            {
                return;
            }
            foreach (Delegate item in d.GetInvocationList())
            {
                Callback<T, U, V, W, X, Y> callback = item as Callback<T, U, V, W, X, Y>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3, arg4, arg5, arg6);
                }
                else
                {
                    LogTypeError(eventType, item);
                }
            }
        }
    }
}
