// Stand-in for Unity's engine (UnityEngine): Instantiate. Copies a GameObject with its children and
// components (serialized fields, as the engine's serializer would: public or [SerializeField] fields of
// serializable types; lists, arrays and [Serializable] classes deep-copied); references to objects inside
// the copied tree are pointed at their copies. Assets (ScriptableObject, Material...) are copied too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static readonly Dictionary<Type, FieldInfo[]> s_FieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            if (Object.IsNull(parent)) parent = null;
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null) return CloneAsset(original);

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var created = new List<GameObject>();
            GameObject root = CloneTree(srcGo, map, created);
            root.name = srcGo.name + "(Clone)";

            // copy the serialized state now that every copy exists
            foreach (var kv in new List<KeyValuePair<object, object>>(map))
                if (kv.Key is Component sc) CopySerializedFields(sc, kv.Value, map, 0);

            Transform t = root.m_Transform;
            Transform srcT = srcGo.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
                if (worldSpace && position == null)
                {
                    t.position = srcT.position;
                    t.rotation = srcT.rotation;
                }
            }
            else if (position == null && srcT.m_Parent != null)
            {
                // a copy without a parent stands where the original stands in the world
                t.m_LocalPosition = srcT.position;
                t.m_LocalRotation = srcT.rotation;
            }
            if (position != null) t.position = position.Value;
            if (rotation != null) t.rotation = rotation.Value;

            Lifecycle.ActivateClone(created);

            if (original is GameObject) return root;
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<GameObject> created)
        {
            var go = new GameObject(true);
            go.name = src.name;
            go.layer = src.layer;
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.isPlaceholder = src.isPlaceholder;
            map[src] = go;
            created.Add(go);
            foreach (Component c in src.m_Components)
            {
                if (Object.IsNull(c)) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                if (copy is Transform tr) go.m_Transform = tr;
                map[c] = copy;
            }
            go.Register();
            foreach (Transform ch in src.m_Transform.m_Children)
            {
                GameObject cc = CloneTree(ch.m_GameObject, map, created);
                cc.m_Transform.m_Parent = go.m_Transform;
                go.m_Transform.m_Children.Add(cc.m_Transform);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is Material m) copy = new Material(m);
            else if (original is ScriptableObject so)
            {
                copy = (Object)Activator.CreateInstance(so.GetType(), true);
                CopySerializedFields(so, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
            }
            else
            {
                copy = (Object)original.ShallowCopy();
                copy.AssignNewId();
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }

        static bool IsStandInAssembly(Assembly a) => a == typeof(Object).Assembly || (a.GetName().Name ?? "").StartsWith("UnityEngine", StringComparison.Ordinal);

        internal static FieldInfo[] SerializedFields(Type type)
        {
            lock (s_FieldCache)
            {
                if (s_FieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                {
                    bool standIn = IsStandInAssembly(t.Assembly);
                    foreach (FieldInfo f in t.GetFields(InstanceFields))
                    {
                        if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) continue;
                        // Auto-property backing fields are skipped here even when marked [field:
                        // SerializeField], so such a field keeps its default value in the copy,
                        // whereas Unity serializes those backing fields.
                        if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !standIn) continue;
                        if (standIn)
                        {
                            list.Add(f);
                            continue;
                        }
                        bool marked = f.IsDefined(typeof(SerializeField), false) || f.IsDefined(typeof(SerializeReference), false);
                        if (f.IsInitOnly) continue;
                        if (!(f.IsPublic || marked)) continue;
                        // A [SerializeReference] field whose type is an interface or an abstract
                        // class fails this test and is left at its default in the copy, whereas
                        // Unity serializes such fields and copies the object they refer to.
                        if (!IsSerializableType(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                cached = list.ToArray();
                s_FieldCache[type] = cached;
                return cached;
            }
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !t.IsSealed) return false;
            if (t.IsValueType && IsStandInAssembly(t.Assembly)) return true;
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(t.IsGenericType && t.Namespace != null && t.Namespace.StartsWith("System", StringComparison.Ordinal))) return true;
            return false;
        }

        internal static void CopySerializedFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType()))
            {
                object v = f.GetValue(src);
                bool standIn = IsStandInAssembly(f.DeclaringType.Assembly);
                if (standIn && !IsSerializableType(f.FieldType) && !(v is IList))
                {
                    // an engine stand-in's own state that is not serializable data
                    f.SetValue(dst, CopyStandInState(v, map, depth));
                    continue;
                }
                f.SetValue(dst, CopyValue(v, map, depth));
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || v is decimal) return v;
            if (depth > 10) return null;
            if (t.IsArray)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var l = (IList)v;
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in l) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsValueType)
            {
                if (IsStandInAssembly(t.Assembly) || !t.IsDefined(typeof(SerializableAttribute), false)) return v;
                object boxed = v; // a copy already
                CopySerializedFields(v, boxed, map, depth + 1);
                return boxed;
            }
            if (!IsSerializableType(t)) return v;
            object copy = CreateInstance(t);
            CopySerializedFields(v, copy, map, depth + 1);
            return copy;
        }

        /// <summary>Copies the private state of an engine stand-in: collections and the stand-in's own
        /// state classes get copies of their own, objects inside the copied tree are remapped,
        /// anything else (delegates, system objects) is shared.</summary>
        static object CopyStandInState(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType || v is Delegate || depth > 10) return v;
            if (v is IDictionary dict)
            {
                var nd = (IDictionary)CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[e.Key] = CopyStandInState(e.Value, map, depth + 1);
                return nd;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(HashSet<>))
                return Activator.CreateInstance(t, v);
            if (IsStandInAssembly(t.Assembly))
            {
                object copy = CreateInstance(t);
                for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
                    foreach (FieldInfo f in bt.GetFields(InstanceFields))
                    {
                        if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) continue;
                        object fv = f.GetValue(v);
                        f.SetValue(copy, fv is IList ? CopyValue(fv, map, depth + 1) : CopyStandInState(fv, map, depth + 1));
                    }
                return copy;
            }
            return v;
        }

        internal static object CreateInstance(Type t)
        {
            try
            {
                return Activator.CreateInstance(t, true);
            }
            catch (MissingMethodException)
            {
                return RuntimeHelpers.GetUninitializedObject(t);
            }
        }
    }

    /// <summary>Finds a type by its simple or full name in the loaded assemblies.</summary>
    internal static class TypeFinder
    {
        static readonly Dictionary<string, Type> s_Cache = new Dictionary<string, Type>();

        internal static Type Find(string name, Type mustDeriveFrom = null)
        {
            if (string.IsNullOrEmpty(name)) return null;
            string key = name + "|" + mustDeriveFrom;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out Type cached)) return cached;
                Type found = Search(name, mustDeriveFrom, StringComparison.Ordinal)
                    ?? Search(name, mustDeriveFrom, StringComparison.OrdinalIgnoreCase);
                s_Cache[key] = found;
                return found;
            }
        }

        static Type Search(string name, Type mustDeriveFrom, StringComparison cmp)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
                foreach (Type t in types)
                {
                    if (!string.Equals(t.Name, name, cmp) && !string.Equals(t.FullName, name, cmp)) continue;
                    if (mustDeriveFrom != null && !mustDeriveFrom.IsAssignableFrom(t)) continue;
                    if (t.IsAbstract || t.IsGenericTypeDefinition) continue;
                    return t;
                }
            }
            return null;
        }
    }
}
