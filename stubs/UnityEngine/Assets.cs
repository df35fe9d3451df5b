// Stand-in for Unity's engine (UnityEngine): the asset database behind Resources and Addressables.
// Rules (see DESIGN.md, Assets):
//  - a ScriptableObject key reads <AssetsDir>/<key>.json and fills the object's serialized fields by name
//    (public fields and [SerializeField] private ones, lists/arrays, nested [Serializable] rows) as the
//    engine fills an .asset file; a TextAsset key reads the file itself (or <key>.json/.txt/.bytes);
//  - a GameObject (prefab) key builds a blank placeholder object named after the key's last segment, with
//    the MonoBehaviour of that class name; its serialized references filled with placeholder children
//    named after the fields; arrays and lists empty; then the parts that <AssetsDir>/Prefabs/<key>.json names
//    (see AddParts) are added, and the parts it marks hidden are hidden;
//  - sprites, clips, fonts, materials, textures, atlases...: blank placeholder objects named after the key.
// Loaded assets are cached per key and type, as the engine returns the same asset for the same key.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Assets
    {
        /// <summary>
        /// Keyed by key and type, so one key loaded as two types (ScriptableObject and its own
        /// class, or with and without a type) gives two separate objects. Unity gives the same
        /// loaded asset for the same path whatever type is asked.
        /// </summary>
        static readonly Dictionary<(string, Type), Object> s_Cache = new Dictionary<(string, Type), Object>();
        static Dictionary<string, string> s_Index;
        static string s_IndexDir;

        internal static void ResetAll()
        {
            lock (s_Cache)
            {
                s_Cache.Clear();
                s_Index = null;
            }
        }

        internal static string LastSegment(string key)
        {
            string k = key ?? "";
            int slash = Math.Max(k.LastIndexOf('/'), k.LastIndexOf('\\'));
            if (slash >= 0) k = k.Substring(slash + 1);
            return k;
        }

        internal static string StripExtension(string s)
        {
            int dot = s.LastIndexOf('.');
            int slash = Math.Max(s.LastIndexOf('/'), s.LastIndexOf('\\'));
            return dot > slash && dot > 0 ? s.Substring(0, dot) : s;
        }

        internal static string AssetName(string key) => StripExtension(LastSegment(key));

        /// <summary>Where the data file of a key is looked for, in order: &lt;dir&gt;/&lt;key&gt;.json,
        /// the key without extension + .json, the same without a leading "Assets/", &lt;dir&gt;/&lt;name&gt;.json,
        /// then any &lt;name&gt;.json below the folder.</summary>
        internal static string FindJson(string key)
        {
            string dir = EngineLoop.AssetsDir;
            if (string.IsNullOrEmpty(key)) return null;
            var candidates = new List<string>();
            string k = key.Replace('\\', '/');
            candidates.Add(k + ".json");
            candidates.Add(StripExtension(k) + ".json");
            if (k.StartsWith("Assets/", StringComparison.OrdinalIgnoreCase))
            {
                string s = k.Substring(7);
                candidates.Add(s + ".json");
                candidates.Add(StripExtension(s) + ".json");
            }
            candidates.Add(AssetName(k) + ".json");
            foreach (string c in candidates)
            {
                string p = Path.Combine(dir, c);
                if (File.Exists(p)) return p;
            }
            // This last step takes the first file of that name anywhere below the folder, in
            // ordinal path order. Unity's Resources.Load finds only the exact path.
            return FromIndex(dir, AssetName(k) + ".json");
        }

        static string FromIndex(string dir, string fileName)
        {
            lock (s_Cache)
            {
                if (s_Index == null || s_IndexDir != dir)
                {
                    s_IndexDir = dir;
                    s_Index = new Dictionary<string, string>(StringComparer.Ordinal);
                    if (Directory.Exists(dir))
                    {
                        var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                        files.Sort(StringComparer.Ordinal);
                        foreach (string f in files)
                        {
                            string n = Path.GetFileName(f);
                            if (!s_Index.ContainsKey(n)) s_Index[n] = f;
                        }
                    }
                }
                return s_Index.TryGetValue(fileName, out string path) ? path : null;
            }
        }

        static string FindFile(string key)
        {
            string dir = EngineLoop.AssetsDir;
            string k = key.Replace('\\', '/');
            foreach (string c in new[] { k, k + ".txt", k + ".bytes", k + ".json" })
            {
                string p = Path.Combine(dir, c);
                if (File.Exists(p)) return p;
            }
            return FindJson(key);
        }

        /// <summary>Loads (or builds) the asset of the given key as the given type; null when it cannot be had.</summary>
        internal static Object Load(string key, Type type)
        {
            if (key == null) return null;
            if (type == null || type == typeof(object) || type == typeof(Object)) type = GuessType(key);
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue((key, type), out Object cached) && !Object.IsNull(cached)) return cached;
            }
            Object result;
            try
            {
                result = Create(key, type);
            }
            catch (Exception e)
            {
                Debug.LogError("Asset stand-in: could not load '" + key + "' as " + type.Name + ": " + e.Message);
                return null;
            }
            if (result != null)
                lock (s_Cache) s_Cache[(key, type)] = result;
            return result;
        }

        static Type GuessType(string key)
        {
            string ext = Path.GetExtension(key ?? "").ToLowerInvariant();
            switch (ext)
            {
                case ".prefab": return typeof(GameObject);
                case ".png": case ".jpg": case ".psd": return typeof(Sprite);
                case ".mp3": case ".wav": case ".ogg": return typeof(AudioClip);
                case ".mat": return typeof(Material);
                case ".ttf": case ".otf": return typeof(Font);
                case ".txt": case ".bytes": case ".json": return typeof(TextAsset);
                case ".asset": return typeof(ScriptableObject);
                // A key with no known extension and no data file is taken for a prefab, which
                // always builds. So Load gives an object for any such key, where Resources.Load
                // gives null for a path with no asset.
                default: return FindJson(key) != null ? typeof(ScriptableObject) : typeof(GameObject);
            }
        }

        static Object Create(string key, Type type)
        {
            string name = AssetName(key);
            if (type == typeof(GameObject)) return Placeholders.BuildPrefab(key);
            // Transform and component types build a fresh prefab object each time instead of using
            // the cached GameObject of the same key. Their gameObject therefore differs from the
            // one loaded as GameObject, while in Unity both belong to the one prefab asset.
            if (type == typeof(Transform) || type == typeof(RectTransform)) return Placeholders.BuildPrefab(key).transform;
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = Placeholders.BuildPrefab(key);
                return go.GetComponent(type);
            }
            if (type == typeof(TextAsset))
            {
                string file = FindFile(key);
                if (file == null) { Debug.LogError("Asset stand-in: no file for TextAsset '" + key + "' in " + EngineLoop.AssetsDir); return null; }
                return new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                Type soType = type;
                if (type.IsAbstract || type == typeof(ScriptableObject))
                    soType = TypeFinder.Find(name, typeof(ScriptableObject));
                if (soType == null) { Debug.LogError("Asset stand-in: no ScriptableObject class for '" + key + "'"); return null; }
                var so = (ScriptableObject)Activator.CreateInstance(soType, true);
                so.name = name;
                string json = FindJson(key);
                if (json != null)
                {
                    using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(json), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
                    JsonFill.Fill(so, doc.RootElement, 0);
                }
                else
                {
                    Debug.LogWarning("Asset stand-in: no " + key + ".json in " + EngineLoop.AssetsDir + "; '" + name + "' is empty");
                }
                JsonFill.EnsureDefaults(so, 0);
                Lifecycle.CallAssetMessage(so, "Awake");
                Lifecycle.CallAssetMessage(so, "OnEnable");
                return so;
            }
            return Placeholders.BlankAsset(type, name);
        }
    }

    /// <summary>Fills serialized fields from JSON by field name, as the engine's deserializer would.</summary>
    internal static class JsonFill
    {
        static FieldInfo[] Fields(Type t) => Cloner.SerializedFields(t);

        internal static void Fill(object target, JsonElement obj, int depth)
        {
            if (obj.ValueKind != JsonValueKind.Object || depth > 12) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (!TryGet(obj, f, out JsonElement v)) continue;
                try
                {
                    f.SetValue(target, Convert(v, f.FieldType, depth + 1));
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Asset stand-in: field " + target.GetType().Name + "." + f.Name + ": " + e.Message);
                }
            }
        }

        static bool TryGet(JsonElement obj, FieldInfo f, out JsonElement v)
        {
            if (obj.TryGetProperty(f.Name, out v)) return true;
            foreach (Serialization.FormerlySerializedAsAttribute a in f.GetCustomAttributes(typeof(Serialization.FormerlySerializedAsAttribute), false))
                if (obj.TryGetProperty(a.oldName, out v)) return true;
            // auto-property backing field "<x>k__BackingField" answers to "x"
            if (f.Name.StartsWith("<", StringComparison.Ordinal))
            {
                int end = f.Name.IndexOf('>');
                if (end > 1 && obj.TryGetProperty(f.Name.Substring(1, end - 1), out v)) return true;
            }
            return false;
        }

        internal static object Convert(JsonElement v, Type t, int depth)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : (t == typeof(string) ? "" : null);
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum)
            {
                if (v.ValueKind == JsonValueKind.String)
                {
                    string s = v.GetString();
                    if (long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out long n)) return Enum.ToObject(t, n);
                    return Enum.Parse(t, s, true);
                }
                return Enum.ToObject(t, v.GetInt64());
            }
            if (t == typeof(bool))
            {
                if (v.ValueKind == JsonValueKind.True) return true;
                if (v.ValueKind == JsonValueKind.False) return false;
                if (v.ValueKind == JsonValueKind.Number) return v.GetDouble() != 0;
                return bool.Parse(v.GetString());
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (v.ValueKind == JsonValueKind.String)
                {
                    string s = v.GetString();
                    if (string.IsNullOrEmpty(s)) return Activator.CreateInstance(t);
                    return System.Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
                }
                if (v.ValueKind == JsonValueKind.True) return System.Convert.ChangeType(1, t);
                if (v.ValueKind == JsonValueKind.False) return System.Convert.ChangeType(0, t);
                if (t == typeof(long)) return v.GetInt64();
                if (t == typeof(ulong)) return v.GetUInt64();
                if (t == typeof(int) && v.TryGetInt32(out int i)) return i;
                if (t == typeof(char)) return (char)v.GetInt32();
                double d = v.GetDouble();
                if (t == typeof(float)) return (float)d;
                if (t == typeof(double)) return d;
                return System.Convert.ChangeType(Math.Round(d), t, CultureInfo.InvariantCulture);
            }
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                if (v.ValueKind != JsonValueKind.Array) return Array.CreateInstance(et, 0);
                var a = Array.CreateInstance(et, v.GetArrayLength());
                int idx = 0;
                foreach (JsonElement e in v.EnumerateArray()) a.SetValue(Convert(e, et, depth + 1), idx++);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                if (v.ValueKind == JsonValueKind.Array)
                    foreach (JsonElement e in v.EnumerateArray()) list.Add(Convert(e, et, depth + 1));
                return list;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (v.ValueKind != JsonValueKind.String) return null;
                string key = v.GetString();
                return string.IsNullOrEmpty(key) ? null : Assets.Load(key, t);
            }
            if (t == typeof(Rect) && v.ValueKind == JsonValueKind.Object)
            {
                float G(string n) => v.TryGetProperty(n, out JsonElement e) ? (float)e.GetDouble() : 0f;
                return new Rect(G("x"), G("y"), G("width"), G("height"));
            }
            if (t.IsValueType && v.ValueKind == JsonValueKind.Array)
            {
                // [x, y, z] / [r, g, b, a] for the engine's vector and colour structs
                object boxed = Activator.CreateInstance(t);
                FieldInfo[] fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public);
                int idx = 0;
                foreach (JsonElement e in v.EnumerateArray())
                {
                    if (idx >= fs.Length) break;
                    fs[idx].SetValue(boxed, Convert(e, fs[idx].FieldType, depth + 1));
                    idx++;
                }
                return boxed;
            }
            if (v.ValueKind == JsonValueKind.Object)
            {
                object inst = t.IsValueType ? Activator.CreateInstance(t) : Cloner.CreateInstance(t);
                if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public))
                        if (v.TryGetProperty(f.Name, out JsonElement e)) f.SetValue(inst, Convert(e, f.FieldType, depth + 1));
                    if (t == typeof(Color) && !v.TryGetProperty("a", out _)) ((FieldInfo)t.GetField("a")).SetValue(inst, 1f);
                    return inst;
                }
                Fill(inst, v, depth + 1);
                EnsureDefaults(inst, depth + 1);
                return inst;
            }
            throw new FormatException("cannot read " + v.ValueKind + " as " + t.Name);
        }

        /// <summary>The engine never leaves serialized strings, arrays, lists or [Serializable] class
        /// fields null after loading: empty ones are put where the data has none.</summary>
        internal static void EnsureDefaults(object target, int depth)
        {
            if (target == null || depth > 8) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == typeof(Object).Assembly) continue;
                Type t = f.FieldType;
                object cur = f.GetValue(target);
                if (cur != null)
                {
                    if (!t.IsValueType && !(cur is Object) && !(cur is string) && !(cur is IList) && Cloner.IsSerializableType(t)) EnsureDefaults(cur, depth + 1);
                    continue;
                }
                if (t == typeof(string)) f.SetValue(target, "");
                else if (t.IsArray) f.SetValue(target, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(t));
                else if (!t.IsValueType && !typeof(Object).IsAssignableFrom(t) && Cloner.IsSerializableType(t) && !t.IsAbstract && depth < 7)
                {
                    object inst = Cloner.CreateInstance(t);
                    f.SetValue(target, inst);
                    EnsureDefaults(inst, depth + 1);
                }
            }
        }
    }

    /// <summary>Blank placeholder objects for prefabs and parts of prefabs that are not written.</summary>
    public static class Placeholders
    {
        const int MaxDepth = 5;
        const int Budget = 20000;
        static int s_Created;

        internal static void BeginBuild() => s_Created = 0;

        /// <summary>A new blank placeholder child (RectTransform, no components) under parent.</summary>
        public static GameObject CreateChild(Transform parent, string name)
        {
            var go = new GameObject(name, true, null);
            go.isPlaceholder = true;
            s_Created++;
            if (parent != null)
            {
                if (parent.m_GameObject.m_IsAsset) { go.m_IsAsset = true; go.Unregister(); }
                go.m_Transform.m_Parent = parent;
                parent.m_Children.Add(go.m_Transform);
                go.m_Transform.gameObject.layer = parent.gameObject.layer;
            }
            return go;
        }

        /// <summary>Builds the prefab asset of a key: a placeholder named after the key's last segment
        /// with the MonoBehaviour of that class name (if one exists) and its references filled.
        /// The asset is not part of the scene (inactive, not found); Instantiate makes live copies.</summary>
        internal static GameObject BuildPrefab(string key)
        {
            string name = Assets.AssetName(key);
            s_Created = 0;
            var go = new GameObject(name, true, null);
            go.Unregister();
            go.m_IsAsset = true;
            go.isPlaceholder = true;
            Type t = TypeFinder.Find(name, typeof(MonoBehaviour));
            if (t != null) go.AddComponentFilled(t, 0);
            AddParts(go, key);
            return go;
        }

        /// <summary>The parts the engine alone finds on a prefab (a renderer, a trigger collider), as
        /// &lt;AssetsDir&gt;/Prefabs/&lt;key without extension&gt;.json names them:
        /// {"parts": [{"path": "child/path" ("" = the root), "components": [{"type": "CircleCollider2D",
        /// "values": {"isTrigger": true, "radius": 0.3}}]}]}; "active": false on a part holds it hidden, as the
        /// prefab does where the code shows it only for some rows or moments; "parent": "a/b" moves it into
        /// that part, where the prefab holds it inside a part the code shows and hides. Missing children are made as
        /// placeholder children.</summary>
        static void AddParts(GameObject go, string key)
        {
            string file = Path.Combine(EngineLoop.AssetsDir, "Prefabs", Assets.StripExtension(key.Replace('\\', '/')) + ".json");
            if (!File.Exists(file)) return;
            using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
            foreach (JsonElement part in doc.RootElement.GetProperty("parts").EnumerateArray())
            {
                GameObject node = go.m_Transform.Find(part.GetProperty("path").GetString()).m_GameObject;
                if (part.TryGetProperty("active", out JsonElement active)) node.SetActive(active.GetBoolean());
                if (part.TryGetProperty("parent", out JsonElement parent)) node.m_Transform.SetParent(go.m_Transform.Find(parent.GetString()), false);
                if (!part.TryGetProperty("components", out JsonElement comps)) continue;
                foreach (JsonElement comp in comps.EnumerateArray())
                {
                    string typeName = comp.GetProperty("type").GetString();
                    Type ct = TypeFinder.Find(typeName, typeof(Component));
                    if (ct == null) { Debug.LogError("Prefab parts: no component class '" + typeName + "' (" + file + ")"); continue; }
                    Component c = node.GetComponentNoPlaceholder(ct) ?? node.AddComponentFilled(ct, 1);
                    if (!comp.TryGetProperty("values", out JsonElement values)) continue;
                    foreach (JsonProperty v in values.EnumerateObject())
                    {
                        PropertyInfo p = ct.GetProperty(v.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        FieldInfo f = ct.GetField(v.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                        if (p != null && p.CanWrite) p.SetValue(c, JsonFill.Convert(v.Value, p.PropertyType, 0));
                        else if (f != null) f.SetValue(c, JsonFill.Convert(v.Value, f.FieldType, 0));
                        else Debug.LogError("Prefab parts: " + ct.Name + " has no '" + v.Name + "' (" + file + ")");
                    }
                }
            }
        }

        static GameObject Child(GameObject host, string name)
        {
            Transform existing = host.m_Transform.FindNoPlaceholder(name);
            if (existing != null && existing.m_Parent == host.m_Transform) return existing.m_GameObject;
            return CreateChild(host.m_Transform, name);
        }

        internal static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly || (t.Assembly.GetName().Name ?? "").StartsWith("UnityEngine", StringComparison.Ordinal);

        /// <summary>Fills the serialized reference fields of a component on a placeholder object.</summary>
        internal static void FillComponent(Component c, int depth)
        {
            if (depth > MaxDepth || s_Created > Budget) return;
            if (IsStandIn(c.GetType()) && c.GetType().Assembly == typeof(Object).Assembly) return;
            FillFields(c, c.gameObject, depth, false);
        }

        /// <summary>asNode: the object's fields describe one node (a [Serializable] container):
        /// GameObject/Transform/Component fields refer to that node itself.</summary>
        static void FillFields(object target, GameObject host, int depth, bool asNode)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(target.GetType()))
            {
                if (IsStandIn(f.DeclaringType)) continue;
                Type t = f.FieldType;
                object cur = f.GetValue(target);
                // A container the class already made (a field initialiser) is filled in place, as
                // the prefab's data would overwrite it.
                if (cur != null && !(cur is Object) && !(cur is string) && !t.IsArray && !t.IsValueType
                    && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && HasReferenceFields(t))
                {
                    if (depth <= MaxDepth) FillFields(cur, Child(host, f.Name), depth + 1, true);
                    continue;
                }
                if (cur != null && !(cur is Object o && Object.IsNull(o))) continue;
                try
                {
                    object v = MakeValue(t, f.Name, host, depth, asNode);
                    if (v != null) f.SetValue(target, v);
                }
                catch (Exception e)
                {
                    Debug.LogWarning("Placeholder: field " + target.GetType().Name + "." + f.Name + ": " + e.Message);
                }
            }
        }

        static object MakeValue(Type t, string fieldName, GameObject host, int depth, bool asNode)
        {
            if (t == typeof(string)) return "";
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(t);
            if (t == typeof(GameObject)) return asNode ? host : Child(host, fieldName);
            if (typeof(Component).IsAssignableFrom(t))
            {
                Type ct = Concrete(t);
                if (ct == null) return null;
                GameObject node = asNode ? host : Child(host, fieldName);
                if (ct == typeof(Transform) || ct == typeof(RectTransform)) return node.m_Transform;
                Component existing = node.GetComponentNoPlaceholder(ct);
                return existing ?? node.AddComponentFilled(ct, depth + 1);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(t)) return null;
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (t.IsAbstract) return null;
                return BlankAsset(t, fieldName);
            }
            if (t.IsValueType || t.IsInterface || t.IsAbstract || !Cloner.IsSerializableType(t)) return null;
            if (depth > MaxDepth) return null;
            object inst = Cloner.CreateInstance(t);
            if (HasReferenceFields(t))
            {
                GameObject node = asNode ? Child(host, fieldName) : Child(host, fieldName);
                FillFields(inst, node, depth + 1, true);
            }
            else
            {
                JsonFill.EnsureDefaults(inst, depth + 1);
            }
            return inst;
        }

        static bool HasReferenceFields(Type t)
        {
            foreach (FieldInfo f in Cloner.SerializedFields(t))
                if (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)) return true;
            return false;
        }

        static readonly Dictionary<Type, Type> s_Concrete = new Dictionary<Type, Type>();

        /// <summary>The type itself, or for an abstract engine/UI type the first concrete one of its assembly (by name).</summary>
        internal static Type Concrete(Type t)
        {
            if (t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Object)) return null;
            if (t == typeof(Collider2D)) return typeof(CircleCollider2D);
            if (t == typeof(Renderer)) return typeof(SpriteRenderer);
            if (!t.IsAbstract && !t.IsInterface) return t;
            lock (s_Concrete)
            {
                if (s_Concrete.TryGetValue(t, out Type c)) return c;
                c = null;
                if (IsStandIn(t))
                {
                    Type[] types;
                    try { types = t.Assembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { types = Array.FindAll(e.Types, x => x != null); }
                    var list = new List<Type>(Array.FindAll(types, x => x.IsPublic && !x.IsAbstract && t.IsAssignableFrom(x)));
                    list.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
                    c = list.Count > 0 ? list[0] : null;
                }
                s_Concrete[t] = c;
                return c;
            }
        }

        /// <summary>A blank asset object (sprite, clip, font, material, texture, atlas...) named after the key.</summary>
        internal static Object BlankAsset(Type type, string name)
        {
            Object o;
            // A texture key gives a 4 by 4 texture whatever the key, where a Unity texture has the
            // image's own size.
            if (type == typeof(Sprite)) o = Sprite.Blank(name);
            else if (type == typeof(Texture2D) || type == typeof(Texture)) o = new Texture2D(4, 4);
            else if (type == typeof(RenderTexture)) o = new RenderTexture(4, 4, 0);
            else if (type == typeof(Material)) o = new Material(Shader.Find("Standard"));
            else if (type == typeof(Shader)) o = Shader.Find(name);
            else if (type == typeof(TextAsset)) o = new TextAsset("");
            else if (type.IsAbstract) return null;
            else
            {
                try { o = (Object)Activator.CreateInstance(type, true); }
                catch (MissingMethodException) { o = (Object)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type); }
            }
            o.name = name;
            return o;
        }
    }
}
