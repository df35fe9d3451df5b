// Stand-in for Unity's engine (UnityEngine): runs MonoBehaviour messages by name (Awake, OnEnable,
// Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnTrigger*2D, ...) as the engine does,
// and carries out activation, enabling and destruction on the hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>All live behaviours in the order they were added.</summary>
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (s_Methods.TryGetValue(key, out MethodInfo mi)) return mi;
            mi = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    if (m.GetParameters().Length != argCount) continue;
                    mi = m;
                    break;
                }
                if (mi != null) break;
            }
            s_Methods[key] = mi;
            return mi;
        }

        /// <summary>Calls the named message on the behaviour; exceptions are logged as the engine does.
        /// Returns true when the behaviour has such a method.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            MethodInfo mi = FindMethod(mb.GetType(), name, withArg ? 1 : 0);
            if (mi == null) return false;
            try
            {
                object result = mi.Invoke(mb, withArg ? new[] { arg } : null);
                // Any message that returns an IEnumerator, Awake and OnEnable included, is started
                // here as a coroutine while its object is active. Unity runs only some messages,
                // such as Start, as coroutines.
                if (result is IEnumerator routine && !Object.IsNull(mb) && mb.gameObject != null && mb.gameObject.activeInHierarchy)
                    Scheduler.Start(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return true;
        }

        /// <summary>Calls a message (Awake, OnEnable...) on a non-behaviour object such as a ScriptableObject.</summary>
        internal static void CallAssetMessage(object target, string name)
        {
            MethodInfo mi = FindMethod(target.GetType(), name, 0);
            if (mi == null) return;
            try { mi.Invoke(target, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        /// <summary>After Instantiate: registers the copies' behaviours, then wakes the active ones.</summary>
        internal static void ActivateClone(List<GameObject> created)
        {
            var mbs = new List<MonoBehaviour>();
            foreach (GameObject go in created)
                foreach (Component c in go.m_Components)
                    if (c is MonoBehaviour mb) { Behaviours.Add(mb); mbs.Add(mb); }
            foreach (MonoBehaviour mb in mbs)
                if (!Object.IsNull(mb) && mb.gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        // ---- add / enable / activate ----

        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (mb.gameObject.m_IsAsset) return; // a prefab asset's behaviours never run
            Behaviours.Add(mb);
            if (mb.gameObject.activeInHierarchy) AwakeAndEnable(mb);
        }

        static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (Object.IsNull(mb)) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, "Awake");
            }
            if (!Object.IsNull(mb) && mb.EnabledFlag && !mb.m_OnEnableCalled && mb.gameObject.activeInHierarchy)
            {
                mb.m_OnEnableCalled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.m_OnEnableCalled) return;
            mb.m_OnEnableCalled = false;
            Call(mb, "OnDisable");
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || b.m_Destroyed || b.gameObject == null) return;
            if (!b.gameObject.activeInHierarchy) return;
            if (b.EnabledFlag) AwakeAndEnable(mb);
            else Disable(mb);
        }

        internal static void HierarchyActiveChanged(GameObject root, bool active)
        {
            var objects = new List<GameObject>();
            Collect(root, objects, active);
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || Object.IsNull(mb)) continue;
                    if (active)
                    {
                        if (go.activeInHierarchy) AwakeAndEnable(mb);
                    }
                    else
                    {
                        Disable(mb);
                        Scheduler.StopAll(mb);
                    }
                }
            }
        }

        static void Collect(GameObject go, List<GameObject> list, bool active)
        {
            // Only the objects whose own flag lets the change through are affected.
            if (!go.m_ActiveSelf && active) return;
            list.Add(go);
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
                if (ch.m_GameObject.m_ActiveSelf) Collect(ch.m_GameObject, list, active);
        }

        // ---- destroy ----

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.m_Destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go == null || go.m_Destroyed) return;
            // children first, then this object
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
                DestroyGameObject(ch.m_GameObject);
            foreach (Component c in go.m_Components.ToArray())
                if (!(c is Transform)) DestroyComponent(c, false);
            go.m_Transform.m_Parent?.m_Children.Remove(go.m_Transform);
            go.m_Transform.m_Parent = null;
            go.m_Transform.m_Destroyed = true;
            go.m_Destroyed = true;
            go.Unregister();
        }

        static void DestroyComponent(Component c, bool removeFromList)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb)
            {
                Disable(mb);
                Scheduler.StopAll(mb);
                if (mb.m_Awoken) Call(mb, "OnDestroy");
                Behaviours.Remove(mb);
            }
            else if (c is IDestroyNotified dn)
            {
                dn.OnEngineDestroy();
            }
            c.m_Destroyed = true;
            if (removeFromList) c.gameObject?.m_Components.Remove(c);
        }

        internal static void Clear()
        {
            Behaviours.Clear();
        }
    }

    /// <summary>Engine components (colliders...) that must forget themselves when destroyed.</summary>
    internal interface IDestroyNotified
    {
        void OnEngineDestroy();
    }
}
