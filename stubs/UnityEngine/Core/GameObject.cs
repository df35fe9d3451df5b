// Stand-in for Unity's engine (UnityEngine): GameObject, a node of the real hierarchy holding
// components and an active flag. Placeholder objects (built for prefabs that are not written) answer
// GetComponent for a missing component with a new one; ordinary objects answer null as the engine does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> s_All = new List<GameObject>();

        [NonSerialized] internal Transform m_Transform;
        [NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
        [NonSerialized] internal bool m_ActiveSelf = true;
        [NonSerialized] internal bool m_DontDestroyOnLoad;
        [NonSerialized] internal bool m_Registered;
        [NonSerialized] internal bool m_IsAsset;
        [NonSerialized] int m_Layer;
        [NonSerialized] string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, null) { }

        internal GameObject(string name, bool rect, Type[] components)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            Register();
            if (components != null)
            {
                foreach (Type t in components)
                {
                    if (t == typeof(Transform) || t == typeof(RectTransform)) continue;
                    AddComponent(t);
                }
            }
        }

        /// <summary>Used by the cloner: an empty object without a transform yet.</summary>
        internal GameObject(bool bare)
        {
        }

        internal void Register()
        {
            if (m_Registered) return;
            m_Registered = true;
            s_All.Add(this);
        }

        internal void Unregister()
        {
            if (!m_Registered) return;
            m_Registered = false;
            s_All.Remove(this);
        }

        internal static List<GameObject> AllObjects() => new List<GameObject>(s_All);

        internal List<Component> ComponentList => m_Components;

        /// <summary>True for the blank placeholder objects the asset stand-in builds for prefabs:
        /// they answer Transform.Find and GetComponent for missing parts with new blank ones.</summary>
        public bool isPlaceholder { get; internal set; }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed || !m_ActiveSelf || m_IsAsset) return false;
                Transform p = m_Transform?.m_Parent;
                return p == null || p.m_GameObject.activeInHierarchy;
            }
        }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any integer is stored here, while Unity accepts only layers 0 to 31 and logs an error
        /// for any other value.
        /// </summary>
        public int layer { get => m_Layer; set => m_Layer = value; }
        /// <summary>
        /// Any string is stored as the tag and null becomes Untagged. Unity rejects a tag that is
        /// not defined in its Tag Manager, and its CompareTag logs an error for such a tag.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }

        public bool CompareTag(string tag) => m_Tag == tag;

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Lifecycle.HierarchyActiveChanged(this, after);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError("AddComponent: cannot add " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform rtExisting) return rtExisting;
                return ReplaceTransformWithRect();
            }
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var req = (RequireComponent)attr;
                // Only the first type of each RequireComponent attribute is added here, in this
                // method and in AddComponentFilled. Unity also adds the second and third types
                // that the attribute can name.
                foreach (Type t in new[] { req.m_Type0 })
                {
                    if (t == null || t == componentType) continue;
                    if (t == typeof(RectTransform)) { if (!(m_Transform is RectTransform)) ReplaceTransformWithRect(); continue; }
                    if (GetComponentNoPlaceholder(t) == null && !t.IsAbstract && !t.IsInterface) AddComponent(t);
                }
            }
            // A second instance is added even when the type carries DisallowMultipleComponent,
            // which Unity refuses.
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c, -1);
            return c;
        }

        /// <summary>AddComponent on a placeholder: the new component's serialized references are filled
        /// with placeholder parts before it wakes.</summary>
        internal Component AddComponentFilled(Type componentType, int depth)
        {
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform)) return m_Transform is RectTransform r ? r : ReplaceTransformWithRect();
            foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                var req = (RequireComponent)attr;
                foreach (Type t in new[] { req.m_Type0 })
                {
                    if (t == null || t == componentType) continue;
                    if (t == typeof(RectTransform)) { if (!(m_Transform is RectTransform)) ReplaceTransformWithRect(); continue; }
                    if (GetComponentNoPlaceholder(t) == null && !t.IsAbstract && !t.IsInterface) AddComponentFilled(t, depth);
                }
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            AttachComponent(c, depth);
            return c;
        }

        internal void AttachComponent(Component c, int fillDepth)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (fillDepth >= 0) Placeholders.FillComponent(c, fillDepth);
            Lifecycle.ComponentAdded(c);
        }

        internal RectTransform ReplaceTransformWithRect()
        {
            Transform old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_LocalPosition = old.m_LocalPosition;
            rt.m_LocalRotation = old.m_LocalRotation;
            rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                int idx = old.m_Parent.m_Children.IndexOf(old);
                old.m_Parent.m_Children[idx] = rt;
            }
            foreach (Transform ch in old.m_Children)
            {
                ch.m_Parent = rt;
                rt.m_Children.Add(ch);
            }
            old.m_Children.Clear();
            old.m_Parent = null;
            old.m_Destroyed = true;
            int ci = m_Components.IndexOf(old);
            m_Components[ci] = rt;
            m_Transform = rt;
            return rt;
        }

        internal Component GetComponentNoPlaceholder(Type type)
        {
            foreach (Component c in m_Components)
                if (!IsNull(c) && type.IsInstanceOfType(c)) return c;
            return null;
        }

        internal Component PlaceholderAnswer(Type type)
        {
            if (!isPlaceholder || m_Destroyed) return null;
            if (!typeof(Component).IsAssignableFrom(type)) return null;
            Type concrete = Placeholders.Concrete(type);
            if (concrete == null) return null;
            Placeholders.BeginBuild();
            return AddComponentFilled(concrete, 1);
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type)
        {
            return GetComponentNoPlaceholder(type) ?? PlaceholderAnswer(type);
        }

        public bool TryGetComponent<T>(out T component)
        {
            // This never asks a placeholder to build the part, so on placeholder objects it can
            // return false where GetComponent returns a new component. In Unity, the two always
            // agree.
            component = (T)(object)GetComponentNoPlaceholder(typeof(T));
            return component != null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            GetComponents(list);
            return list.ToArray();
        }

        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components)
                if (!IsNull(c) && c is T t) results.Add(t);
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);

        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component found = FindInChildren(this, type, includeInactive);
            // a placeholder's children are its own parts: a missing one is answered on the object itself
            if (found == null && (includeInactive || activeInHierarchy)) found = PlaceholderAnswer(type);
            return found;
        }

        static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return null;
            Component c = go.GetComponentNoPlaceholder(type);
            if (c != null) return c;
            foreach (Transform ch in go.m_Transform.m_Children)
            {
                c = FindInChildren(ch.m_GameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }

        public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);

        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            CollectInChildren(this, includeInactive, results);
        }

        static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> results)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (Component c in go.m_Components)
                if (!IsNull(c) && c is T t) results.Add(t);
            foreach (Transform ch in go.m_Transform.m_Children.ToArray())
                CollectInChildren(ch.m_GameObject, includeInactive, results);
        }

        public T GetComponentInParent<T>() => GetComponentInParent<T>(false);

        public T GetComponentInParent<T>(bool includeInactive) => (T)(object)GetComponentInParent(typeof(T), includeInactive);

        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.GetComponentNoPlaceholder(type);
                if (c != null) return c;
            }
            // a placeholder sits inside the engine parts a prefab made for the code would hold around
            // it (a list cell in its scroll view and layout): a missing one is answered on its
            // placeholder parent (found while that parent is active, as a hidden template's is), or
            // on itself at the prefab's root
            if (isPlaceholder && Placeholders.IsStandIn(type))
            {
                Transform p = m_Transform.m_Parent;
                GameObject holder = p != null && p.m_GameObject.isPlaceholder ? p.m_GameObject : this;
                if (includeInactive || holder.activeInHierarchy) return holder.PlaceholderAnswer(type);
            }
            return null;
        }

        public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            var list = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components)
                    if (!IsNull(c) && c is T x) list.Add(x);
            }
            return list.ToArray();
        }

        // ---- messages ----

        // ---- find ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (name.Contains("/"))
            {
                bool rooted = name.StartsWith("/");
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string first = slash < 0 ? path : path.Substring(0, slash);
                string rest = slash < 0 ? null : path.Substring(slash + 1);
                foreach (GameObject go in s_All)
                {
                    if (!go.activeInHierarchy || go.name != first) continue;
                    if (rooted && go.m_Transform.m_Parent != null) continue;
                    if (rest == null) return go;
                    Transform t = go.m_Transform.FindNoPlaceholder(rest);
                    if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                }
                return null;
            }
            foreach (GameObject go in s_All)
                if (go.activeInHierarchy && go.name == name) return go;
            return null;
        }
    }
}
