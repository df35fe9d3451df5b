// Stand-in for Unity's engine (UnityEngine): rendering, audio, animation, camera, light and canvas
// components. They keep the state the code sets and reads; nothing is drawn or played. Audio and
// animation report "playing" until the clip's length has passed on the frame clock.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> s_All = new List<Camera>();

        public Camera() { s_All.Add(this); }

        public static Camera main
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                foreach (Camera c in s_All)
                    if (c.gameObject != null && c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                // If no active camera is tagged MainCamera, this stub falls back to the first
                // active camera of any tag, while Unity's Camera.main returns null.
                foreach (Camera c in s_All)
                    if (c.gameObject != null && c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                return s_All.FindAll(c => c.gameObject != null && c.isActiveAndEnabled).ToArray();
            }
        }

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float farClipPlane { get; set; } = 1000f;
        public int cullingMask { get; set; } = -1;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        /// <summary>
        /// Setting aspect is ignored in this stub, unlike Unity, where it overrides the ratio until
        /// ResetAspect is called; here the value is always the pixel width over the pixel height.
        /// </summary>
        public float aspect { get => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; set { } }

        /// <summary>
        /// Perspective cameras are still mapped linearly here, with a view height fixed as if at
        /// distance 10, unlike Unity's perspective projection, where screen position shrinks with
        /// depth. So WorldToScreenPoint, ScreenToWorldPoint and WorldToViewportPoint all ignore
        /// depth, and their z is the camera-local z rather than the distance Unity reports.
        /// </summary>
        float HalfHeight => orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * 10f;

        /// <summary>Orthographic mapping of the world around the camera onto its pixel rect.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = t != null ? t.InverseTransformPoint(position) : position;
            Rect pr = pixelRect;
            float hh = HalfHeight, hw = hh * aspect;
            return new Vector3(pr.x + (local.x / hw + 1f) * 0.5f * pr.width, pr.y + (local.y / hh + 1f) * 0.5f * pr.height, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float hh = HalfHeight, hw = hh * aspect;
            var local = new Vector3(pr.width > 0 ? ((position.x - pr.x) / pr.width * 2f - 1f) * hw : 0f, pr.height > 0 ? ((position.y - pr.y) / pr.height * 2f - 1f) * hh : 0f, position.z);
            Transform t = transform;
            return t != null ? t.TransformPoint(local) : local;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 s = WorldToScreenPoint(position);
            Rect pr = pixelRect;
            return new Vector3(pr.width > 0 ? (s.x - pr.x) / pr.width : 0f, pr.height > 0 ? (s.y - pr.y) / pr.height : 0f, s.z);
        }
    }

    public class Light : Behaviour
    {
    }

    public class Renderer : Component
    {
        static readonly List<Renderer> s_All = new List<Renderer>();

        public Renderer() { lock (s_All) s_All.Add(this); }

        [NonSerialized] bool m_WasVisible;

        /// <summary>Nothing is drawn: a renderer counts as seen when it is enabled on an active object
        /// and some active camera's culling mask takes its layer. OnBecameVisible / OnBecameInvisible
        /// are sent to the object's behaviours when that changes (once a frame, by EngineLoop).</summary>
        internal static void TickVisibility()
        {
            Renderer[] all;
            lock (s_All)
            {
                s_All.RemoveAll(r => r.m_Destroyed);
                all = s_All.ToArray();
            }
            Camera[] cams = Camera.allCameras;
            foreach (Renderer r in all)
            {
                GameObject go = r.gameObject;
                if (go == null || go.m_IsAsset) continue;
                // A behaviour gets its Start before any message of the render: an object made this
                // frame is judged once its behaviours have started.
                if (go.ComponentList.Exists(c => c is MonoBehaviour mb && !IsNull(mb) && mb.m_Awoken && !mb.m_Started && mb.isActiveAndEnabled)) continue;
                bool visible = r.enabled && go.activeInHierarchy && Array.Exists(cams, c => (c.cullingMask & (1 << go.layer)) != 0);
                if (visible == r.m_WasVisible) continue;
                r.m_WasVisible = visible;
                string msg = visible ? "OnBecameVisible" : "OnBecameInvisible";
                foreach (Component c in go.ComponentList.ToArray())
                    if (c is MonoBehaviour mb && !IsNull(mb)) Lifecycle.Call(mb, msg);
            }
        }

        internal static void ResetAll() { lock (s_All) s_All.Clear(); }

        Material m_SharedMaterial;
        Material m_Material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        /// <summary>The renderer's own copy of the shared material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (m_Material == null && m_SharedMaterial != null) m_Material = new Material(m_SharedMaterial) { name = m_SharedMaterial.name + " (Instance)" };
                if (m_Material == null) m_Material = new Material((Shader)null) { name = "Default-Material (Instance)" };
                return m_Material;
            }
            set { m_Material = value; m_SharedMaterial = value; }
        }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public void Clear() { }
    }

    // ---------------- audio ----------------

    public class AudioSource : Behaviour
    {
        float m_StartTime = -1f;
        float m_PausedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }

        float Elapsed => m_PausedAt >= 0f ? m_PausedAt : (m_StartTime >= 0f ? Time.unscaledTime - m_StartTime : 0f);

        public bool isPlaying
        {
            get
            {
                if (m_StartTime < 0f || m_PausedAt >= 0f || !isActiveAndEnabled) return false;
                if (loop || clip == null) return clip != null && loop;
                return Elapsed < clip.length;
            }
        }

        public float time
        {
            get
            {
                if (m_StartTime < 0f || clip == null) return 0f;
                float e = Elapsed;
                return loop && clip.length > 0f ? e % clip.length : Math.Min(e, clip.length);
            }
            set
            {
                if (m_PausedAt >= 0f) m_PausedAt = value;
                else m_StartTime = Time.unscaledTime - value;
            }
        }

        public void Play() { m_StartTime = Time.unscaledTime; m_PausedAt = -1f; }
        public void Stop() { m_StartTime = -1f; m_PausedAt = -1f; }
        public void Pause() { if (m_StartTime >= 0f && m_PausedAt < 0f) m_PausedAt = Elapsed; }
        public void UnPause() { if (m_PausedAt >= 0f) { m_StartTime = Time.unscaledTime - m_PausedAt; m_PausedAt = -1f; } }
        /// <summary>
        /// PlayOneShot does nothing in this stub, unlike Unity, which plays the clip scaled by
        /// volumeScale.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
    }

    // ---------------- canvas ----------------

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public int sortingOrder { get; set; }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}
