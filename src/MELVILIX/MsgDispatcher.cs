/*
 * Routes int-keyed messages to callbacks of zero to six typed parameters, keeping one ordered list
 * of delegates per id in m_EventTable. AddListener and RemoveListener edit that list through
 * AddDelegate and RemoveDelegate. Broadcast takes a snapshot of the list and calls each entry
 * directly when its delegate type matches the broadcast's. Any other entry goes through
 * InvokeOther's reflection check. The two mark sets hold no listeners; they only decide which ids
 * Cleanup and ForceCleanup leave in the table.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Messages by int id (MsgIds) to Callback listeners. A broadcast reaches every listener of
    /// the id whose parameters take the broadcast's values, in the order they were added. Cleanup, run on scene
    /// changes, drops every id's listeners except the ids marked permanent or always-keep;
    /// ForceCleanup, run when going back to login, also drops the permanent ones and their
    /// marks. Always-keep ids survive both.
    /// </summary>
    public class MsgDispatcher
    {
        /// <summary>
        /// Each list keeps insertion order and may hold the same handler more than once; an id
        /// whose last listener is removed is dropped from the table rather than kept with an empty
        /// list.
        /// </summary>
        private readonly Dictionary<int, List<Delegate>> m_EventTable = new Dictionary<int, List<Delegate>>();
        /// <summary>
        /// Marks are kept apart from the table: marking an id before any listener exists still
        /// protects listeners added later, and Cleanup never clears a mark.
        /// </summary>
        private readonly HashSet<int> m_PermanentMsgs = new HashSet<int>();
        /// <summary>
        /// Only ForceCleanup clears m_PermanentMsgs, and no method of this class removes anything
        /// from this set, so an always-keep mark lasts as long as the dispatcher.
        /// </summary>
        private readonly HashSet<int> m_AlwayKeepMsgs = new HashSet<int>();

        public void MarkAsPermanent(int eventType)
        {
            // HashSet.Add ignores a repeated mark, so marking the same id twice has no further
            // effect.
            m_PermanentMsgs.Add(eventType);
        }

        public void MarkAsAlwayKeep(int eventType)
        {
            m_AlwayKeepMsgs.Add(eventType);
        }

        public void Cleanup()
        {
            // Keys are gathered first and removed afterwards because removing from a Dictionary
            // while enumerating it throws InvalidOperationException.
            List<int> removes = new List<int>();
            foreach (var pair in m_EventTable)
            {
                // An id stays if it carries either mark; with id 5 marked permanent and id 7
                // always-keep, a table holding 3, 5 and 7 is left with 5 and 7.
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
            // Clearing the permanent marks before Cleanup puts those ids into the removal set; in
            // the example above only 7 survives. The always-keep set is left untouched.
            m_PermanentMsgs.Clear();
            Cleanup();
        }

        private void AddDelegate(int eventType, Delegate handler)
        {
            List<Delegate> list;
            // The list for an id is created with its first listener.
            if (!m_EventTable.TryGetValue(eventType, out list))
            {
                list = new List<Delegate>();
                m_EventTable.Add(eventType, list);
            }
            // There is no duplicate check: adding the same handler twice makes each broadcast call
            // it twice, and one RemoveListener then removes only one of the two.
            list.Add(handler);
        }

        /// <summary>
        /// Removes one registration of handler (the same method on the same object).
        /// </summary>
        private void RemoveDelegate(int eventType, Delegate handler)
        {
            List<Delegate> list;
            if (m_EventTable.TryGetValue(eventType, out list))
            {
                // The scan runs from the end, so among duplicates the most recently added
                // registration goes first. Delegate equality also requires the same delegate type,
                // so a Callback<T> only matches a registration made as Callback<T>.
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    if (list[i].Equals(handler))
                    {
                        list.RemoveAt(i);
                        break;
                    }
                }
                // This check runs even when nothing matched. Removing a handler that was never
                // added changes nothing, and an id that has lost its last listener is removed from
                // the table.
                if (list.Count == 0)
                {
                    m_EventTable.Remove(eventType);
                }
            }
        }

        /// <summary>
        /// The listeners of eventType as they are when the broadcast starts, so a listener added or
        /// removed by a listener does not change this broadcast.
        /// </summary>
        private Delegate[] GetListeners(int eventType)
        {
            List<Delegate> list;
            // A missing id and an empty list both give null, which every Broadcast treats as
            // nothing to do.
            if (!m_EventTable.TryGetValue(eventType, out list) || list.Count == 0)
            {
                return null;
            }
            return list.ToArray();
        }

        /// <summary>
        /// A listener of another Callback type under the same id gets the broadcast when its
        /// parameters accept the values (a base class of the value's type, a wider number);
        /// otherwise it is skipped with an error.
        /// </summary>
        private void InvokeOther(int eventType, Delegate d, params object[] args)
        {
            // Only the target method's declared parameters are compared, so a listener whose
            // parameter count differs from the broadcast's value count is never called.
            ParameterInfo[] parameters = d.Method.GetParameters();
            if (parameters.Length == args.Length)
            {
                bool accepts = true;
                for (int i = 0; i < args.Length; i++)
                {
                    // The first parameter that cannot take its value ends the check; that listener
                    // is then logged and skipped while the broadcast goes on to the next one.
                    if (!Accepts(parameters[i].ParameterType, args[i]))
                    {
                        accepts = false;
                        break;
                    }
                }
                if (accepts)
                {
                    try
                    {
                        // DynamicInvoke wraps anything the listener throws in a
                        // TargetInvocationException.
                        d.DynamicInvoke(args);
                    }
                    catch (TargetInvocationException e)
                    {
                        // Rethrowing the inner exception through ExceptionDispatchInfo keeps its
                        // original stack trace, so the caller sees the listener's own exception,
                        // as it would after a direct call.
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                    return;
                }
            }
            Debug.LogError("MsgDispatcher Broadcast " + eventType + " listener type is " + d.GetType());
        }

        private static bool Accepts(Type paramType, object arg)
        {
            if (arg == null)
            {
                // A null fits a reference type or a Nullable<T> but not a plain value type: null
                // for an int parameter fails, and null for an int? parameter passes.
                return !paramType.IsValueType || Nullable.GetUnderlyingType(paramType) != null;
            }
            // IsInstanceOfType covers the exact type, base classes and interfaces, and a boxed
            // value of the parameter's own value type; a string value passes an object parameter.
            if (paramType.IsInstanceOfType(arg))
            {
                return true;
            }
            // Reflection widens numbers as the compiler would, e.g. an int for a double.
            return paramType.IsPrimitive && arg.GetType().IsPrimitive && paramType != typeof(bool) && arg.GetType() != typeof(bool);
        }

        public void AddListener(int eventType, Callback handler)
        {
            AddDelegate(eventType, handler);
        }

        public void RemoveListener(int eventType, Callback handler)
        {
            RemoveDelegate(eventType, handler);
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
            // Listeners run in the order they were added. An exception thrown by one leaves
            // Broadcast at once, so the later listeners in the snapshot are not called.
            Delegate[] listeners = GetListeners(eventType);
            if (listeners == null)
            {
                return;
            }
            foreach (Delegate item in listeners)
            {
                // An exact delegate type match is called directly, without reflection; any other
                // delegate stored under the id goes through InvokeOther.
                Callback callback = item as Callback;
                if (callback != null)
                {
                    callback();
                }
                else
                {
                    // With no values to pass, InvokeOther accepts only listeners that take no
                    // parameters; a Callback<int> under this id is logged and skipped.
                    InvokeOther(eventType, item);
                }
            }
        }

        public void AddListener<T>(int eventType, Callback<T> handler)
        {
            AddDelegate(eventType, handler);
        }

        public void RemoveListener<T>(int eventType, Callback<T> handler)
        {
            RemoveDelegate(eventType, handler);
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
            Delegate[] listeners = GetListeners(eventType);
            if (listeners == null)
            {
                return;
            }
            foreach (Delegate item in listeners)
            {
                // Broadcast<int>(id, 3) calls a Callback<int> directly. It reaches a
                // Callback<object> through InvokeOther, since a boxed int is an object, and it
                // logs an error for a Callback<string>.
                Callback<T> callback = item as Callback<T>;
                if (callback != null)
                {
                    callback(arg1);
                }
                else
                {
                    InvokeOther(eventType, item, arg1);
                }
            }
        }

        public void AddListener<T, U>(int eventType, Callback<T, U> handler)
        {
            AddDelegate(eventType, handler);
        }

        public void RemoveListener<T, U>(int eventType, Callback<T, U> handler)
        {
            RemoveDelegate(eventType, handler);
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
            Delegate[] listeners = GetListeners(eventType);
            if (listeners == null)
            {
                return;
            }
            foreach (Delegate item in listeners)
            {
                Callback<T, U> callback = item as Callback<T, U>;
                if (callback != null)
                {
                    callback(arg1, arg2);
                }
                else
                {
                    // The values are checked position by position, so a listener with its
                    // parameter types in another order receives them only if each value also fits
                    // the parameter in its place.
                    InvokeOther(eventType, item, arg1, arg2);
                }
            }
        }

        public void AddListener<T, U, V>(int eventType, Callback<T, U, V> handler)
        {
            AddDelegate(eventType, handler);
        }

        public void RemoveListener<T, U, V>(int eventType, Callback<T, U, V> handler)
        {
            RemoveDelegate(eventType, handler);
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
            Delegate[] listeners = GetListeners(eventType);
            if (listeners == null)
            {
                return;
            }
            foreach (Delegate item in listeners)
            {
                Callback<T, U, V> callback = item as Callback<T, U, V>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3);
                }
                else
                {
                    InvokeOther(eventType, item, arg1, arg2, arg3);
                }
            }
        }

        public void AddListener<T, U, V, W>(int eventType, Callback<T, U, V, W> handler)
        {
            AddDelegate(eventType, handler);
        }

        public void RemoveListener<T, U, V, W>(int eventType, Callback<T, U, V, W> handler)
        {
            RemoveDelegate(eventType, handler);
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
            Delegate[] listeners = GetListeners(eventType);
            if (listeners == null)
            {
                return;
            }
            foreach (Delegate item in listeners)
            {
                Callback<T, U, V, W> callback = item as Callback<T, U, V, W>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3, arg4);
                }
                else
                {
                    InvokeOther(eventType, item, arg1, arg2, arg3, arg4);
                }
            }
        }

        public void AddListener<T, U, V, W, X>(int eventType, Callback<T, U, V, W, X> handler)
        {
            AddDelegate(eventType, handler);
        }

        public void RemoveListener<T, U, V, W, X>(int eventType, Callback<T, U, V, W, X> handler)
        {
            RemoveDelegate(eventType, handler);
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
            Delegate[] listeners = GetListeners(eventType);
            if (listeners == null)
            {
                return;
            }
            foreach (Delegate item in listeners)
            {
                Callback<T, U, V, W, X> callback = item as Callback<T, U, V, W, X>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3, arg4, arg5);
                }
                else
                {
                    InvokeOther(eventType, item, arg1, arg2, arg3, arg4, arg5);
                }
            }
        }

        public void AddListener<T, U, V, W, X, Y>(int eventType, Callback<T, U, V, W, X, Y> handler)
        {
            AddDelegate(eventType, handler);
        }

        public void RemoveListener<T, U, V, W, X, Y>(int eventType, Callback<T, U, V, W, X, Y> handler)
        {
            RemoveDelegate(eventType, handler);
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
            Delegate[] listeners = GetListeners(eventType);
            if (listeners == null)
            {
                return;
            }
            foreach (Delegate item in listeners)
            {
                Callback<T, U, V, W, X, Y> callback = item as Callback<T, U, V, W, X, Y>;
                if (callback != null)
                {
                    callback(arg1, arg2, arg3, arg4, arg5, arg6);
                }
                else
                {
                    InvokeOther(eventType, item, arg1, arg2, arg3, arg4, arg5, arg6);
                }
            }
        }
    }
}
