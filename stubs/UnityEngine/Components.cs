// Stand-in for Unity's engine (UnityEngine): rendering, audio, animation, camera, light and canvas
// components. They keep the state the code sets and reads; nothing is drawn or played. Audio and
// animation report "playing" until the clip's length has passed on the frame clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        Color = 2,
        SolidColor = 2,
        Depth = 3,
        Nothing = 4,
    }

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
                foreach (Camera c in s_All)
                    if (c.gameObject != null && c.isActiveAndEnabled) return c;
                return null;
            }
        }

        public static Camera current => main;
        public static Camera[] allCameras
        {
            get
            {
                s_All.RemoveAll(c => c.m_Destroyed);
                return s_All.FindAll(c => c.gameObject != null && c.isActiveAndEnabled).ToArray();
            }
        }
        public static int allCamerasCount => allCameras.Length;

        public bool orthographic { get; set; } = true;
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public int pixelWidth => (int)pixelRect.width;
        public int pixelHeight => (int)pixelRect.height;
        public float aspect { get => pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; set { } }
        public bool allowHDR { get; set; }
        public bool allowMSAA { get; set; }
        public bool useOcclusionCulling { get; set; } = true;
        public int targetDisplay { get; set; }
        public DepthTextureMode depthTextureMode { get; set; }
        public TransparencySortMode transparencySortMode { get; set; }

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

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return ScreenToWorldPoint(new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.width > 0 ? (position.x - pr.x) / pr.width : 0f, pr.height > 0 ? (position.y - pr.y) / pr.height : 0f, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Ray ScreenPointToRay(Vector3 pos) => new Ray(ScreenToWorldPoint(new Vector3(pos.x, pos.y, 0f)), transform != null ? transform.forward : Vector3.forward);

        public void Render() { }
        public void ResetAspect() { }
        public void ResetProjectionMatrix() { }
    }

    [Flags]
    public enum DepthTextureMode
    {
        None = 0,
        Depth = 1,
        DepthNormals = 2,
        MotionVectors = 4,
    }

    public enum TransparencySortMode
    {
        Default = 0,
        Perspective = 1,
        Orthographic = 2,
        CustomAxis = 3,
    }

    public enum LightType
    {
        Spot = 0,
        Directional = 1,
        Point = 2,
        Area = 3,
    }

    public enum LightShadows
    {
        None = 0,
        Hard = 1,
        Soft = 2,
    }

    public class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Directional;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
        public float spotAngle { get; set; } = 30f;
        public LightShadows shadows { get; set; }
        public float shadowStrength { get; set; } = 1f;
        public int cullingMask { get; set; } = -1;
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
        Material[] m_SharedMaterials;

        public bool enabled { get; set; } = true;
        public bool isVisible => m_WasVisible;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int rendererPriority { get; set; }
        public uint renderingLayerMask { get; set; } = 1;
        public bool receiveShadows { get; set; } = true;
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; }
        public bool allowOcclusionWhenDynamic { get; set; } = true;

        public Bounds bounds => new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.one);

        public Material sharedMaterial
        {
            get => m_SharedMaterial;
            set { m_SharedMaterial = value; m_Material = null; }
        }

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

        public Material[] sharedMaterials
        {
            get => m_SharedMaterials ?? (m_SharedMaterial != null ? new[] { m_SharedMaterial } : new Material[0]);
            set { m_SharedMaterials = value; m_SharedMaterial = value != null && value.Length > 0 ? value[0] : null; }
        }

        public Material[] materials
        {
            get => m_SharedMaterials != null ? m_SharedMaterials : new[] { material };
            set => sharedMaterials = value;
        }

        readonly Dictionary<string, object> m_Block = new Dictionary<string, object>();
        public void SetPropertyBlock(MaterialPropertyBlock properties) { if (properties != null) foreach (var kv in properties.m_Values) m_Block[kv.Key] = kv.Value; }
        public void GetPropertyBlock(MaterialPropertyBlock dest) { if (dest != null) foreach (var kv in m_Block) dest.m_Values[kv.Key] = kv.Value; }
        public bool HasPropertyBlock() => m_Block.Count > 0;
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, object> m_Values = new Dictionary<string, object>();
        public bool isEmpty => m_Values.Count == 0;
        public void Clear() => m_Values.Clear();
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public void SetFloat(int nameID, float value) => m_Values["#" + nameID] = value;
        public void SetInt(string name, int value) => m_Values[name] = (float)value;
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public void SetColor(int nameID, Color value) => m_Values["#" + nameID] = value;
        public void SetVector(string name, Vector4 value) => m_Values[name] = value;
        public void SetVector(int nameID, Vector4 value) => m_Values["#" + nameID] = value;
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public void SetTexture(int nameID, Texture value) => m_Values["#" + nameID] = value;
        public float GetFloat(string name) => m_Values.TryGetValue(name, out object v) && v is float f ? f : 0f;
        public Color GetColor(string name) => m_Values.TryGetValue(name, out object v) && v is Color c ? c : Color.clear;
        public Vector4 GetVector(string name) => m_Values.TryGetValue(name, out object v) && v is Vector4 c ? c : Vector4.zero;
    }

    public enum SpriteDrawMode
    {
        Simple = 0,
        Sliced = 1,
        Tiled = 2,
    }

    public enum SpriteMaskInteraction
    {
        None = 0,
        VisibleInsideMask = 1,
        VisibleOutsideMask = 2,
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteMaskInteraction maskInteraction { get; set; }
        public float adaptiveModeThreshold { get; set; } = 0.5f;
    }

    public class SpriteMask : Renderer
    {
        public Sprite sprite { get; set; }
        public float alphaCutoff { get; set; } = 0.2f;
        public bool isCustomRangeActive { get; set; }
        public int frontSortingOrder { get; set; }
        public int backSortingOrder { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
        public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
    }

    public enum LineAlignment
    {
        View = 0,
        TransformZ = 1,
    }

    public enum LineTextureMode
    {
        Stretch = 0,
        Tile = 1,
        DistributePerSegment = 2,
        RepeatPerSegment = 3,
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool emitting { get; set; } = true;
        public bool autodestruct { get; set; }
        public float minVertexDistance { get; set; } = 0.1f;
        public int positionCount => 0;
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
        public Gradient colorGradient { get; set; } = new Gradient();
        public void Clear() { }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[2];
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public LineAlignment alignment { get; set; }
        public LineTextureMode textureMode { get; set; }
        public AnimationCurve widthCurve { get; set; } = new AnimationCurve();
        public Gradient colorGradient { get; set; } = new Gradient();
        public int positionCount
        {
            get => m_Positions.Length;
            set => Array.Resize(ref m_Positions, Math.Max(0, value));
        }
        public void SetPosition(int index, Vector3 position) { if (index >= 0 && index < m_Positions.Length) m_Positions[index] = position; }
        public Vector3 GetPosition(int index) => index >= 0 && index < m_Positions.Length ? m_Positions[index] : Vector3.zero;
        public void SetPositions(Vector3[] positions) { if (positions != null) { m_Positions = (Vector3[])positions.Clone(); } }
        public int GetPositions(Vector3[] positions)
        {
            int n = Math.Min(positions.Length, m_Positions.Length);
            Array.Copy(m_Positions, positions, n);
            return n;
        }
    }

    // ---------------- audio ----------------

    public enum AudioRolloffMode
    {
        Logarithmic = 0,
        Linear = 1,
        Custom = 2,
    }

    public class AudioSource : Behaviour
    {
        float m_StartTime = -1f;
        float m_PausedAt = -1f;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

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

        public int timeSamples { get => clip != null ? (int)(time * clip.frequency) : 0; set => time = clip != null && clip.frequency > 0 ? (float)value / clip.frequency : 0f; }

        public void Play() { m_StartTime = Time.unscaledTime; m_PausedAt = -1f; }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay) { m_StartTime = Time.unscaledTime + delay; m_PausedAt = -1f; }
        public void PlayScheduled(double time) => Play();
        public void Stop() { m_StartTime = -1f; m_PausedAt = -1f; }
        public void Pause() { if (m_StartTime >= 0f && m_PausedAt < 0f) m_PausedAt = Elapsed; }
        public void UnPause() { if (m_PausedAt >= 0f) { m_StartTime = Time.unscaledTime - m_PausedAt; m_PausedAt = -1f; } }
        public void PlayOneShot(AudioClip clip) { }
        public void PlayOneShot(AudioClip clip, float volumeScale) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    // ---------------- canvas ----------------

    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2,
    }

    [Flags]
    public enum AdditionalCanvasShaderChannels
    {
        None = 0,
        TexCoord1 = 1,
        TexCoord2 = 2,
        TexCoord3 = 4,
        Normal = 8,
        Tangent = 16,
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
        public float planeDistance { get; set; } = 100f;
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas
        {
            get
            {
                for (Transform t = transform != null ? transform.parent : null; t != null; t = t.parent)
                    if (t.gameObject.GetComponentNoPlaceholder(typeof(Canvas)) != null) return false;
                return true;
            }
        }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (Transform t = transform != null ? transform.parent : null; t != null; t = t.parent)
                    if (t.gameObject.GetComponentNoPlaceholder(typeof(Canvas)) is Canvas c) root = c;
                return root;
            }
        }
        public Rect pixelRect => new Rect(0f, 0f, Screen.width, Screen.height);
        public int renderOrder => sortingOrder;
        public static event WillRenderCanvases willRenderCanvases;
        public delegate void WillRenderCanvases();
        public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }

    public sealed class CanvasRenderer : Component
    {
        Color m_Color = Color.white;
        float m_Alpha = 1f;
        public bool cull { get; set; }
        public bool cullTransparentMesh { get; set; }
        public bool hasMoved => false;
        public int materialCount { get; set; }
        public int absoluteDepth => 0;
        public void SetColor(Color color) => m_Color = color;
        public Color GetColor() => m_Color;
        public void SetAlpha(float alpha) => m_Alpha = alpha;
        public float GetAlpha() => m_Alpha;
        public float GetInheritedAlpha() => m_Alpha;
        public void SetMaterial(Material material, int index) { }
        public void SetMaterial(Material material, Texture texture) { }
        public void SetTexture(Texture texture) { }
        public void SetMesh(Mesh mesh) { }
        public void Clear() { }
        public void EnableRectClipping(Rect rect) { }
        public void DisableRectClipping() { }
    }

    public struct SortingLayer
    {
        public int id { get; set; }
        public string name { get; set; }
        public static int NameToID(string name) => name == "Default" || string.IsNullOrEmpty(name) ? 0 : name.GetHashCode() & 0x7fffffff;
        public static string IDToName(int id) => id == 0 ? "Default" : "";
        public static int GetLayerValueFromName(string name) => 0;
        public static SortingLayer[] layers => new[] { new SortingLayer { id = 0, name = "Default" } };
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Params.TryGetValue(name, out value);
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new AudioMixerGroup[0];
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer { get; set; }
    }
}

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off = 0,
        On = 1,
        TwoSided = 2,
        ShadowsOnly = 3,
    }

    public enum BlendMode
    {
        Zero = 0,
        One = 1,
        DstColor = 2,
        SrcColor = 3,
        OneMinusDstColor = 4,
        SrcAlpha = 5,
        OneMinusSrcColor = 6,
        DstAlpha = 7,
        OneMinusDstAlpha = 8,
        SrcAlphaSaturate = 9,
        OneMinusSrcAlpha = 10,
    }

    public enum CompareFunction
    {
        Disabled = 0,
        Never = 1,
        Less = 2,
        Equal = 3,
        LessEqual = 4,
        Greater = 5,
        NotEqual = 6,
        GreaterEqual = 7,
        Always = 8,
    }

    public enum StencilOp
    {
        Keep = 0,
        Zero = 1,
        Replace = 2,
        IncrementSaturate = 3,
        DecrementSaturate = 4,
        Invert = 5,
        IncrementWrap = 6,
        DecrementWrap = 7,
    }

    public enum ColorWriteMask
    {
        Alpha = 1,
        Blue = 2,
        Green = 4,
        Red = 8,
        All = 15,
    }

    public enum RenderQueue
    {
        Background = 1000,
        Geometry = 2000,
        AlphaTest = 2450,
        GeometryLast = 2500,
        Transparent = 3000,
        Overlay = 4000,
    }

    public class SortingGroup : Behaviour
    {
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
    }
}
