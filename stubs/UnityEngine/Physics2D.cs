// Stand-in for Unity's engine (UnityEngine): 2D physics. Circle and box colliders (boxes oriented by the
// transform's z rotation), Rigidbody2D moved by its velocity, overlap and ray queries computed against the
// colliders that exist, and Physics2D.Simulate raising OnTriggerEnter2D / OnTriggerStay2D / OnTriggerExit2D
// on the behaviours of both objects (by message name, as the engine does). LayerMask gives layer numbers
// to names: the engine's built-in names and the project's (assets/ProjectSettings/TagManager.json), then
// new names in the order they are asked for from layer 8 on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SimulationMode2D
    {
        FixedUpdate = 0,
        Update = 1,
        Script = 2,
    }

    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Static = 2,
    }

    [Flags]
    public enum RigidbodyConstraints2D
    {
        None = 0,
        FreezePositionX = 1,
        FreezePositionY = 2,
        FreezeRotation = 4,
    }

    [Serializable]
    public struct LayerMask
    {
        static readonly List<string> s_Names = new List<string>(new string[32]);

        static LayerMask()
        {
            s_Names[0] = "Default";
            s_Names[1] = "TransparentFX";
            s_Names[2] = "Ignore Raycast";
            s_Names[4] = "Water";
            s_Names[5] = "UI";
            // The project's own layers, as its settings (TagManager) name them:
            // <AssetsDir>/ProjectSettings/TagManager.json, {"layers": ["Default", ..., 32 names]}.
            try
            {
                string file = System.IO.Path.Combine(EngineLoop.AssetsDir, "ProjectSettings", "TagManager.json");
                if (!System.IO.File.Exists(file)) return;
                using var doc = System.Text.Json.JsonDocument.Parse(System.IO.File.ReadAllText(file));
                int i = 0;
                foreach (var e in doc.RootElement.GetProperty("layers").EnumerateArray())
                {
                    if (i >= 32) break;
                    string n = e.GetString();
                    if (!string.IsNullOrEmpty(n)) s_Names[i] = n;
                    i++;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning("LayerMask: project layers not read: " + e.Message);
            }
        }

        /// <summary>
        /// Unlike Unity, where an unknown name gives -1, a name that is not yet known is given the
        /// first unnamed layer from 8 to 31 and keeps it for later calls; -1 comes back only for a
        /// null or empty name or once all 24 of those layers have names.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            lock (s_Names)
            {
                int i = s_Names.IndexOf(layerName);
                if (i >= 0) return i;
                for (int l = 8; l < 32; l++)
                    if (s_Names[l] == null) { s_Names[l] = layerName; return l; }
                return -1;
            }
        }
    }

    public struct RaycastHit2D
    {
        public Vector2 centroid { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
        public float fraction { get; set; }
        public Collider2D collider { get; set; }
    }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public Collider2D otherCollider { get; internal set; }
    }

    public class Rigidbody2D : Component
    {
        Vector2 m_Velocity;

        public RigidbodyType2D bodyType { get; set; } = RigidbodyType2D.Dynamic;
        public bool simulated { get; set; } = true;
        public float drag { get; set; }
        public float gravityScale { get; set; } = 1f;
        public float angularVelocity { get; set; }
        public bool freezeRotation { get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        public RigidbodyConstraints2D constraints { get; set; }

        public Vector2 velocity
        {
            get => m_Velocity;
            set
            {
                if ((constraints & RigidbodyConstraints2D.FreezePositionX) != 0) value.x = 0f;
                if ((constraints & RigidbodyConstraints2D.FreezePositionY) != 0) value.y = 0f;
                m_Velocity = value;
            }
        }

        public Vector2 position
        {
            get => transform != null ? (Vector2)transform.position : Vector2.zero;
            set { if (transform != null) transform.position = new Vector3(value.x, value.y, transform.position.z); }
        }

        public float rotation
        {
            get => transform != null ? transform.eulerAngles.z : 0f;
            set { if (transform != null) { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); } }
        }

        internal void Integrate(float dt)
        {
            if (!simulated || bodyType == RigidbodyType2D.Static || gameObject == null || !gameObject.activeInHierarchy) return;
            if (bodyType == RigidbodyType2D.Dynamic && gravityScale != 0f) velocity += Physics2D.gravity * gravityScale * dt;
            if (bodyType == RigidbodyType2D.Dynamic && drag > 0f) velocity *= Mathf.Clamp01(1f - drag * dt);
            if (m_Velocity != Vector2.zero) position += m_Velocity * dt;
            if (angularVelocity != 0f && !freezeRotation) rotation += angularVelocity * dt;
        }
    }

    public abstract class Collider2D : Behaviour, IDestroyNotified
    {
        internal static readonly List<Collider2D> s_All = new List<Collider2D>();

        protected Collider2D()
        {
            lock (s_All) s_All.Add(this);
        }

        void IDestroyNotified.OnEngineDestroy() => Physics2D.ColliderGone(this);

        bool m_IsTrigger;
        bool m_IsTriggerSet;

        /// <summary>As set by the code. On a placeholder object (a prefab not written) that the code has
        /// not set: a trigger when a behaviour of the object (or of its body's object) reacts to
        /// OnTrigger*2D messages, as the prefab made for that code would have been.</summary>
        public bool isTrigger
        {
            get
            {
                if (m_IsTriggerSet || gameObject == null || !gameObject.isPlaceholder) return m_IsTrigger;
                return Physics2D.HasTriggerHandlers(gameObject) || (attachedRigidbody is Rigidbody2D rb && rb.gameObject != gameObject && Physics2D.HasTriggerHandlers(rb.gameObject));
            }
            set
            {
                m_IsTrigger = value;
                m_IsTriggerSet = true;
            }
        }

        public Vector2 offset { get; set; }
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                    if (t.m_GameObject.GetComponentNoPlaceholder(typeof(Rigidbody2D)) is Rigidbody2D rb) return rb;
                return null;
            }
        }

        internal bool Live => !m_Destroyed && gameObject != null && enabled && gameObject.activeInHierarchy;

        internal Vector2 WorldCenter
        {
            get
            {
                Transform t = transform;
                return t != null ? (Vector2)t.TransformPoint(new Vector3(offset.x, offset.y, 0f)) : offset;
            }
        }

        internal float WorldAngle => transform != null ? transform.eulerAngles.z * Mathf.Deg2Rad : 0f;

        internal Vector2 AbsScale
        {
            get
            {
                Vector3 s = transform != null ? transform.lossyScale : Vector3.one;
                return new Vector2(Math.Abs(s.x), Math.Abs(s.y));
            }
        }

        /// <summary>Circle shape (center, radius) or oriented box (center, half extents, angle).</summary>
        internal abstract bool IsCircle { get; }
        internal virtual float WorldRadius => 0f;
        internal virtual Vector2 WorldHalfExtents => Vector2.zero;

        public Bounds bounds
        {
            get
            {
                Vector2 c = WorldCenter;
                if (IsCircle) return new Bounds(c, new Vector3(WorldRadius * 2f, WorldRadius * 2f, 0f));
                Vector2 h = WorldHalfExtents;
                float a = WorldAngle, cs = Math.Abs((float)Math.Cos(a)), sn = Math.Abs((float)Math.Sin(a));
                return new Bounds(c, new Vector3(2f * (h.x * cs + h.y * sn), 2f * (h.x * sn + h.y * cs), 0f));
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool IsCircle => true;
        internal override float WorldRadius { get { Vector2 s = AbsScale; return radius * Math.Max(s.x, s.y); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        public float edgeRadius { get; set; }
        internal override bool IsCircle => false;
        /// <summary>
        /// Here edgeRadius only widens each half extent, so the shape stays a box with sharp
        /// corners; in Unity the edge radius rounds the collider's corners.
        /// </summary>
        internal override Vector2 WorldHalfExtents { get { Vector2 s = AbsScale; return new Vector2(size.x * s.x / 2f + edgeRadius, size.y * s.y / 2f + edgeRadius); } }
    }

    internal static class Shapes
    {
        static Vector2 Rot(Vector2 v, float a)
        {
            float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
            return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
        }

        internal static Vector2 ClosestPoint(Collider2D c, Vector2 p)
        {
            Vector2 center = c.WorldCenter;
            if (c.IsCircle)
            {
                Vector2 d = p - center;
                float r = c.WorldRadius;
                return d.sqrMagnitude <= r * r ? p : center + d.normalized * r;
            }
            float a = c.WorldAngle;
            Vector2 local = Rot(p - center, -a);
            Vector2 h = c.WorldHalfExtents;
            var cl = new Vector2(Mathf.Clamp(local.x, -h.x, h.x), Mathf.Clamp(local.y, -h.y, h.y));
            return center + Rot(cl, a);
        }

        internal static bool CircleOverlaps(Collider2D c, Vector2 point, float radius)
        {
            Vector2 cp = ClosestPoint(c, point);
            return (cp - point).sqrMagnitude <= radius * radius;
        }

        static Vector2[] Corners(Collider2D c)
        {
            Vector2 center = c.WorldCenter, h = c.WorldHalfExtents;
            float a = c.WorldAngle;
            return new[]
            {
                center + Rot(new Vector2(-h.x, -h.y), a),
                center + Rot(new Vector2(h.x, -h.y), a),
                center + Rot(new Vector2(h.x, h.y), a),
                center + Rot(new Vector2(-h.x, h.y), a),
            };
        }

        internal static bool BoxOverlapsBox(Vector2[] a, Vector2[] b)
        {
            foreach (Vector2[] poly in new[] { a, b })
            {
                for (int i = 0; i < 4; i++)
                {
                    Vector2 e = poly[(i + 1) % 4] - poly[i];
                    var axis = new Vector2(-e.y, e.x);
                    float amin = float.MaxValue, amax = float.MinValue, bmin = float.MaxValue, bmax = float.MinValue;
                    foreach (Vector2 p in a) { float d = Vector2.Dot(p, axis); amin = Math.Min(amin, d); amax = Math.Max(amax, d); }
                    foreach (Vector2 p in b) { float d = Vector2.Dot(p, axis); bmin = Math.Min(bmin, d); bmax = Math.Max(bmax, d); }
                    if (amax < bmin || bmax < amin) return false;
                }
            }
            return true;
        }

        internal static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a.IsCircle) return CircleOverlaps(b, a.WorldCenter, a.WorldRadius);
            if (b.IsCircle) return CircleOverlaps(a, b.WorldCenter, b.WorldRadius);
            return BoxOverlapsBox(Corners(a), Corners(b));
        }

        /// <summary>Ray against a shape: distance along the (normalised) direction, or -1.</summary>
        internal static float Ray(Collider2D c, Vector2 origin, Vector2 dir, out Vector2 normal)
        {
            normal = -dir;
            Vector2 center = c.WorldCenter;
            if (c.IsCircle)
            {
                float r = c.WorldRadius;
                Vector2 m = origin - center;
                float bq = Vector2.Dot(m, dir), cq = Vector2.Dot(m, m) - r * r;
                if (cq <= 0f) return 0f;
                if (bq > 0f) return -1f;
                float disc = bq * bq - cq;
                if (disc < 0f) return -1f;
                float t = -bq - (float)Math.Sqrt(disc);
                normal = (origin + dir * t - center).normalized;
                return t;
            }
            float a = c.WorldAngle;
            Vector2 o = Rot(origin - center, -a), d = Rot(dir, -a), h = c.WorldHalfExtents;
            if (Math.Abs(o.x) <= h.x && Math.Abs(o.y) <= h.y) return 0f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            Vector2 n = Vector2.zero;
            for (int i = 0; i < 2; i++)
            {
                float oi = o[i], di = d[i], hi = h[i];
                if (Math.Abs(di) < 1e-9f)
                {
                    if (oi < -hi || oi > hi) return -1f;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                float sign = -1f;
                if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; sign = 1f; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    n = Vector2.zero;
                    n[i] = sign;
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return -1f;
            }
            if (tmin < 0f) return -1f;
            normal = Rot(n, a);
            return tmin;
        }
    }

    public static class Physics2D
    {
        public static SimulationMode2D simulationMode { get; set; } = SimulationMode2D.FixedUpdate;
        /// <summary>The game is seen from above: its project keeps 2D gravity at zero (bodies fall
        /// otherwise, as nothing in the code counters it).</summary>
        public static Vector2 gravity { get; set; } = Vector2.zero;
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesStartInColliders { get; set; } = true;
        public static bool callbacksOnDisable { get; set; } = true;

        static readonly HashSet<(Collider2D, Collider2D)> s_Contacts = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(Collider2D, Collider2D)> s_IgnoredPairs = new HashSet<(Collider2D, Collider2D)>();
        static readonly HashSet<(int, int)> s_IgnoredLayers = new HashSet<(int, int)>();

        internal static bool HasTriggerHandlers(GameObject go)
        {
            foreach (Component c in go.ComponentList)
            {
                if (!(c is MonoBehaviour mb) || Object.IsNull(mb)) continue;
                Type t = mb.GetType();
                if (Lifecycle.FindMethod(t, "OnTriggerEnter2D", 1) != null || Lifecycle.FindMethod(t, "OnTriggerExit2D", 1) != null || Lifecycle.FindMethod(t, "OnTriggerStay2D", 1) != null)
                    return true;
            }
            return false;
        }

        internal static List<Collider2D> LiveColliders()
        {
            var list = new List<Collider2D>();
            lock (Collider2D.s_All)
            {
                Collider2D.s_All.RemoveAll(c => c.m_Destroyed);
                foreach (Collider2D c in Collider2D.s_All)
                    if (c.Live) list.Add(c);
            }
            return list;
        }

        static bool Passes(Collider2D c, int layerMask, float minDepth, float maxDepth)
        {
            if (((1 << c.gameObject.layer) & layerMask) == 0) return false;
            if (c.isTrigger && !queriesHitTriggers) return false;
            float z = c.transform.position.z;
            return z >= minDepth && z <= maxDepth;
        }

        // ---- overlap ----

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) => OverlapCircle(point, radius, layerMask, float.NegativeInfinity, float.PositiveInfinity);
        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask, float minDepth, float maxDepth = float.PositiveInfinity)
        {
            foreach (Collider2D c in LiveColliders())
                if (Passes(c, layerMask, minDepth, maxDepth) && Shapes.CircleOverlaps(c, point, radius)) return c;
            return null;
        }

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
        {
            int n = 0;
            if (results == null) return 0;
            foreach (Collider2D c in LiveColliders())
            {
                if (n >= results.Length) break;
                if (Passes(c, layerMask, minDepth, maxDepth) && Shapes.CircleOverlaps(c, point, radius)) results[n++] = c;
            }
            return n;
        }

        // ---- rays ----

        static List<RaycastHit2D> RayHits(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
        {
            var hits = new List<RaycastHit2D>();
            Vector2 dir = direction.normalized;
            if (dir == Vector2.zero) return hits;
            foreach (Collider2D c in LiveColliders())
            {
                if (!Passes(c, layerMask, minDepth, maxDepth)) continue;
                float t = Shapes.Ray(c, origin, dir, out Vector2 normal);
                if (t < 0f || t > distance) continue;
                if (t == 0f && !queriesStartInColliders) continue;
                hits.Add(new RaycastHit2D
                {
                    collider = c,
                    distance = t,
                    point = origin + dir * t,
                    centroid = origin + dir * t,
                    normal = normal,
                    fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f),
                });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth = float.NegativeInfinity, float maxDepth = float.PositiveInfinity)
            => RayHits(origin, direction, distance, layerMask, minDepth, maxDepth).ToArray();

        // ---- ignore ----

        // ---- simulation ----

        /// <summary>Moves the bodies by their velocity, then raises the trigger (and collision) messages
        /// for pairs of colliders that began, kept or stopped overlapping.</summary>
        public static bool Simulate(float step)
        {
            // Bodies only move by their velocity: two overlapping colliders that are not triggers
            // are never pushed apart, while Unity resolves such contacts. Here they pass through
            // each other and only receive the OnCollision*2D messages.
            foreach (GameObject go in GameObject.AllObjects())
                foreach (Component comp in go.ComponentList.ToArray())
                    if (comp is Rigidbody2D rb && !Object.IsNull(rb)) rb.Integrate(step);

            List<Collider2D> live = LiveColliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            // sweep along x over the colliders' bounding boxes, then test the shapes that may touch
            int n = live.Count;
            var boxes = new (Collider2D c, Bounds b, Rigidbody2D rb)[n];
            for (int i = 0; i < n; i++) boxes[i] = (live[i], live[i].bounds, live[i].attachedRigidbody);
            Array.Sort(boxes, (x, y) => x.b.min.x.CompareTo(y.b.min.x));
            for (int i = 0; i < n; i++)
            {
                var (a, ab, ra) = boxes[i];
                float maxX = ab.max.x;
                for (int j = i + 1; j < n; j++)
                {
                    var (b, bb, rbb) = boxes[j];
                    if (bb.min.x > maxX) break;
                    if (bb.min.y > ab.max.y || bb.max.y < ab.min.y) continue;
                    if (a.gameObject == b.gameObject) continue;
                    // Unity reports a contact only when at least one of the two colliders has a
                    // Rigidbody2D. Here two colliders with no body on either side, on different
                    // objects, still raise Enter, Stay and Exit messages.
                    if (ra != null && ra == rbb) continue;
                    if (s_IgnoredPairs.Count > 0 && s_IgnoredPairs.Contains((a, b))) continue;
                    if (s_IgnoredLayers.Count > 0 && s_IgnoredLayers.Contains((a.gameObject.layer, b.gameObject.layer))) continue;
                    if (!Shapes.Overlap(a, b)) continue;
                    now.Add(Key(a, b));
                }
            }

            foreach (var pair in now)
            {
                if (s_Contacts.Contains(pair)) Raise(pair.Item1, pair.Item2, "Stay");
                else Raise(pair.Item1, pair.Item2, "Enter");
            }
            foreach (var pair in new List<(Collider2D, Collider2D)>(s_Contacts))
            {
                if (now.Contains(pair)) continue;
                Raise(pair.Item1, pair.Item2, "Exit");
            }
            s_Contacts.Clear();
            foreach (var pair in now) s_Contacts.Add(pair);
            return true;
        }

        static (Collider2D, Collider2D) Key(Collider2D a, Collider2D b)
            => a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a);

        static void Raise(Collider2D a, Collider2D b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            if (trigger)
            {
                Send(a, "OnTrigger" + phase + "2D", b);
                Send(b, "OnTrigger" + phase + "2D", a);
            }
            else
            {
                Send(a, "OnCollision" + phase + "2D", new Collision2D { collider = b, otherCollider = a });
                Send(b, "OnCollision" + phase + "2D", new Collision2D { collider = a, otherCollider = b });
            }
        }

        static void Send(Collider2D target, string message, object arg)
        {
            GameObject go = target.gameObject;
            if (Object.IsNull(go) || Object.IsNull(target)) return;
            foreach (Component c in go.ComponentList.ToArray())
                if (c is MonoBehaviour mb && !Object.IsNull(mb)) Lifecycle.Call(mb, message, arg, true);
            // the body's object hears its children's colliders too
            Rigidbody2D rb = target.attachedRigidbody;
            if (rb != null && rb.gameObject != go)
                foreach (Component c in rb.gameObject.ComponentList.ToArray())
                    if (c is MonoBehaviour mb && !Object.IsNull(mb)) Lifecycle.Call(mb, message, arg, true);
        }

        /// <summary>A collider that is destroyed ends its contacts (the other side hears Exit).</summary>
        internal static void ColliderGone(Collider2D c)
        {
            foreach (var pair in new List<(Collider2D, Collider2D)>(s_Contacts))
            {
                if (pair.Item1 != (object)c && pair.Item2 != (object)c) continue;
                s_Contacts.Remove(pair);
                if (!callbacksOnDisable) continue;
                Collider2D other = pair.Item1 == (object)c ? pair.Item2 : pair.Item1;
                if (!Object.IsNull(other) && other.gameObject != null && !Object.IsNull(other.gameObject))
                {
                    string msg = (c.isTrigger || other.isTrigger) ? "OnTriggerExit2D" : "OnCollisionExit2D";
                    object arg = msg == "OnTriggerExit2D" ? (object)c : new Collision2D { collider = c, otherCollider = other };
                    Send(other, msg, arg);
                }
            }
            lock (Collider2D.s_All) Collider2D.s_All.Remove(c);
        }

        internal static void ResetAll()
        {
            s_Contacts.Clear();
            s_IgnoredPairs.Clear();
            s_IgnoredLayers.Clear();
            lock (Collider2D.s_All) Collider2D.s_All.Clear();
            simulationMode = SimulationMode2D.FixedUpdate;
            gravity = Vector2.zero;
        }
    }

    /// <summary>3D physics: no 3D colliders are simulated here; queries find nothing.</summary>
    public static class Physics
    {
        public static bool reuseCollisionCallbacks { get; set; } = true;
    }
}
