// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and MonoBehaviour.
// MonoBehaviour's messages (Awake, OnEnable, Start, Update, ...) are found by name, as the engine does,
// and run by EngineLoop; coroutines and Invoke are kept by the Scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.m_Transform;

        internal override string GetNameInternal() => m_GameObject != null ? m_GameObject.name : base.GetNameInternal();
        internal override void SetNameInternal(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetNameInternal(value);
        }

        public string tag { get => m_GameObject?.tag; set { if (m_GameObject != null) m_GameObject.tag = value; } }
        public bool CompareTag(string tag) => m_GameObject != null && m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject != null ? m_GameObject.GetComponent<T>() : default;
        public Component GetComponent(Type type) => m_GameObject?.GetComponent(type);
        public Component GetComponent(string type) => m_GameObject?.GetComponent(type);
        public bool TryGetComponent<T>(out T component)
        {
            if (m_GameObject == null) { component = default; return false; }
            return m_GameObject.TryGetComponent(out component);
        }
        public T[] GetComponents<T>() => m_GameObject != null ? m_GameObject.GetComponents<T>() : new T[0];
        public void GetComponents<T>(List<T> results) => m_GameObject?.GetComponents(results);
        public Component[] GetComponents(Type type) => m_GameObject?.GetComponents(type);
        public T GetComponentInChildren<T>() => m_GameObject != null ? m_GameObject.GetComponentInChildren<T>() : default;
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentInChildren<T>(includeInactive) : default;
        public Component GetComponentInChildren(Type type) => m_GameObject?.GetComponentInChildren(type);
        public Component GetComponentInChildren(Type type, bool includeInactive) => m_GameObject?.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject != null ? m_GameObject.GetComponentsInChildren<T>() : new T[0];
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentsInChildren<T>(includeInactive) : new T[0];
        public void GetComponentsInChildren<T>(List<T> results) => m_GameObject?.GetComponentsInChildren(results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) => m_GameObject?.GetComponentsInChildren(includeInactive, results);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => m_GameObject?.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => m_GameObject != null ? m_GameObject.GetComponentInParent<T>() : default;
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentInParent<T>(includeInactive) : default;
        public Component GetComponentInParent(Type type) => m_GameObject?.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>() => m_GameObject != null ? m_GameObject.GetComponentsInParent<T>() : new T[0];
        public T[] GetComponentsInParent<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentsInParent<T>(includeInactive) : new T[0];

        public void SendMessage(string methodName) => m_GameObject?.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject?.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => m_GameObject?.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => m_GameObject?.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName) => m_GameObject?.BroadcastMessage(methodName);
        public void BroadcastMessage(string methodName, object parameter) => m_GameObject?.BroadcastMessage(methodName, parameter);
        public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) => m_GameObject?.BroadcastMessage(methodName, parameter, options);
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
            => m_GameObject?.SendMessageUpwards(methodName, value, options);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                Lifecycle.EnabledChanged(this);
            }
        }

        internal bool EnabledFlag => m_Enabled;

        public bool isActiveAndEnabled => m_Enabled && !m_Destroyed && m_GameObject != null && m_GameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool m_Awoken;
        [NonSerialized] internal bool m_Started;
        [NonSerialized] internal bool m_OnEnableCalled;

        public bool useGUILayout { get; set; } = true;
        public bool runInEditMode { get; set; }

        public static void print(object message) => Debug.Log(message);

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed)
            {
                Debug.LogWarning("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Scheduler.Start(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

        public Coroutine StartCoroutine(string methodName, object value)
        {
            var mi = Lifecycle.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (mi == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var routine = (IEnumerator)mi.Invoke(this, value != null ? new[] { value } : null);
            if (m_GameObject == null || !m_GameObject.activeInHierarchy || m_Destroyed) return null;
            return Scheduler.Start(this, routine, methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) Scheduler.Stop(routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null) Scheduler.Stop(this, routine);
        }

        public void StopCoroutine(string methodName) => Scheduler.Stop(this, methodName);

        public void StopAllCoroutines() => Scheduler.StopAll(this);

        // ---- invoke ----

        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1f);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);

        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);

        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);

        public bool IsInvoking() => Scheduler.IsInvoking(this, null);

        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);
    }
}
