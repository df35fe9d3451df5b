// Stand-in for Unity's engine (UnityEngine): Component, Behaviour and MonoBehaviour.
// MonoBehaviour's messages (Awake, OnEnable, Start, Update, ...) are found by name, as the engine does,
// and run by EngineLoop; coroutines are kept by the Scheduler.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        /// <summary>
        /// With no GameObject set, transform here and the lookups below give null, default or an
        /// empty array, whereas Unity throws an exception when a component with no live GameObject
        /// is used this way.
        /// </summary>
        public Transform transform => m_GameObject?.m_Transform;

        internal override string GetNameInternal() => m_GameObject != null ? m_GameObject.name : base.GetNameInternal();
        internal override void SetNameInternal(string value)
        {
            if (m_GameObject != null) m_GameObject.name = value;
            else base.SetNameInternal(value);
        }

        public bool CompareTag(string tag) => m_GameObject != null && m_GameObject.CompareTag(tag);

        public T GetComponent<T>() => m_GameObject != null ? m_GameObject.GetComponent<T>() : default;
        public bool TryGetComponent<T>(out T component)
        {
            if (m_GameObject == null) { component = default; return false; }
            return m_GameObject.TryGetComponent(out component);
        }
        public T[] GetComponents<T>() => m_GameObject != null ? m_GameObject.GetComponents<T>() : new T[0];
        public T GetComponentInChildren<T>() => m_GameObject != null ? m_GameObject.GetComponentInChildren<T>() : default;
        public T[] GetComponentsInChildren<T>() => m_GameObject != null ? m_GameObject.GetComponentsInChildren<T>() : new T[0];
        public T GetComponentInParent<T>() => m_GameObject != null ? m_GameObject.GetComponentInParent<T>() : default;
        public T GetComponentInParent<T>(bool includeInactive) => m_GameObject != null ? m_GameObject.GetComponentInParent<T>(includeInactive) : default;
        public T[] GetComponentsInParent<T>() => m_GameObject != null ? m_GameObject.GetComponentsInParent<T>() : new T[0];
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

        public void StopAllCoroutines() => Scheduler.StopAll(this);
    }
}
