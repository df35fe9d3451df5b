// Stand-in for Unity's engine (UnityEngine): Animator, Animation (legacy), AnimationClip and
// ParticleSystem. They keep the state the code sets and reads; a played state or clip runs on the
// frame clock for its length (1 second when the clip is not known), nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Motion : Object
    {
        public virtual float averageDuration => 1f;
        public bool isLooping { get; set; }
    }

    public struct AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Motion
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool empty => false;
        public Bounds localBounds { get; set; }
        public AnimationEvent[] events { get => m_Events.ToArray(); set { m_Events.Clear(); if (value != null) m_Events.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) => m_Events.Add(evt);
        public void SampleAnimation(GameObject go, float time) { }
        public override float averageDuration => length;
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> m_Clips = new List<AnimationClip>();
        public AnimationClip[] animationClips => m_Clips.ToArray();
    }

    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public AnimationClip this[string name] { get => m_Overrides.TryGetValue(name, out AnimationClip c) ? c : null; set => m_Overrides[name] = value; }
        public AnimationClip this[AnimationClip clip] { get => clip != null ? this[clip.name] : null; set { if (clip != null) this[clip.name] = value; } }
        public int overridesCount => m_Overrides.Count;
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal int m_FullPath;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;
        internal bool m_Loop;

        public bool IsName(string name) => Animator.StringToHash(name) == m_Name || Animator.StringToHash(name) == m_FullPath;
        public bool IsTag(string tag) => false;
        public int fullPathHash => m_FullPath;
        public int nameHash => m_FullPath;
        public int shortNameHash => m_Name;
        public float normalizedTime => m_NormalizedTime;
        public float length => m_Length;
        public float speed => m_Speed;
        public float speedMultiplier => 1f;
        public int tagHash => 0;
        public bool loop => m_Loop;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public enum AnimatorCullingMode
    {
        AlwaysAnimate = 0,
        CullUpdateTransforms = 1,
        CullCompletely = 2,
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        AnimatePhysics = 1,
        UnscaledTime = 2,
    }

    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9,
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public AnimatorControllerParameterType type { get; set; }
        public int nameHash => Animator.StringToHash(name);
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
        readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
        readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
        readonly HashSet<int> m_Triggers = new HashSet<int>();
        readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        int m_State;
        float m_StateStart;
        float m_StateOffset;

        public static int StringToHash(string name)
        {
            // FNV-1a: a stable id per name
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        public Avatar avatar { get; set; }
        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool isInitialized => true;
        public bool hasBoundPlayables => false;
        public int layerCount => 1;
        public AnimatorControllerParameter[] parameters => new AnimatorControllerParameter[0];
        public int parameterCount => 0;
        public bool isHuman => false;

        float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        public void Play(string stateName) => Play(StringToHash(stateName), -1, float.NegativeInfinity);
        public void Play(string stateName, int layer) => Play(StringToHash(stateName), layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash) => Play(stateNameHash, -1, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer) => Play(stateNameHash, layer, float.NegativeInfinity);
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (m_State == stateNameHash && float.IsNegativeInfinity(normalizedTime)) return;
            m_State = stateNameHash;
            m_StateStart = Now;
            m_StateOffset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity) => Play(stateName, layer);
        public void CrossFade(string stateName, float normalizedTransitionDuration) => Play(stateName, -1, 0f);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) => Play(stateName, layer, 0f);
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) => Play(stateName, layer, normalizedTimeOffset);
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f) => Play(stateHashName, layer, normalizedTimeOffset);
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1) => Play(stateName, layer, 0f);

        public void SetTrigger(string name) => m_Triggers.Add(StringToHash(name));
        public void SetTrigger(int id) => m_Triggers.Add(id);
        public void ResetTrigger(string name) => m_Triggers.Remove(StringToHash(name));
        public void ResetTrigger(int id) => m_Triggers.Remove(id);
        public void SetBool(string name, bool value) => m_Bools[StringToHash(name)] = value;
        public void SetBool(int id, bool value) => m_Bools[id] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(StringToHash(name), out bool v) && v;
        public bool GetBool(int id) => m_Bools.TryGetValue(id, out bool v) && v;
        public void SetFloat(string name, float value) => m_Floats[StringToHash(name)] = value;
        public void SetFloat(int id, float value) => m_Floats[id] = value;
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => SetFloat(name, value);
        public float GetFloat(string name) => m_Floats.TryGetValue(StringToHash(name), out float v) ? v : 0f;
        public float GetFloat(int id) => m_Floats.TryGetValue(id, out float v) ? v : 0f;
        public void SetInteger(string name, int value) => m_Ints[StringToHash(name)] = value;
        public void SetInteger(int id, int value) => m_Ints[id] = value;
        public int GetInteger(string name) => m_Ints.TryGetValue(StringToHash(name), out int v) ? v : 0;
        public int GetInteger(int id) => m_Ints.TryGetValue(id, out int v) ? v : 0;

        public float GetLayerWeight(int layerIndex) => m_LayerWeights.TryGetValue(layerIndex, out float w) ? w : (layerIndex == 0 ? 1f : 0f);
        public void SetLayerWeight(int layerIndex, float weight) => m_LayerWeights[layerIndex] = weight;
        public int GetLayerIndex(string layerName) => layerName == "Base Layer" ? 0 : -1;
        public string GetLayerName(int layerIndex) => layerIndex == 0 ? "Base Layer" : "";

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length = 1f;
            float elapsed = (Now - m_StateStart) * speed;
            return new AnimatorStateInfo
            {
                m_Name = m_State,
                m_FullPath = m_State,
                m_Length = length,
                m_Speed = speed,
                m_NormalizedTime = m_StateOffset + (length > 0f ? elapsed / length : 0f),
            };
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) => default;
        AnimationClip m_BlankClip;

        /// <summary>The clip playing on the layer: the controller's first clip; on a placeholder object
        /// without a controller, a blank clip of one second named after the object (as the prefab's own
        /// animator would have had one); otherwise none.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip clip = null;
            if (runtimeAnimatorController != null && runtimeAnimatorController.m_Clips.Count > 0) clip = runtimeAnimatorController.m_Clips[0];
            else if (gameObject != null && gameObject.isPlaceholder)
                clip = m_BlankClip ??= new AnimationClip { name = gameObject.name, length = 1f };
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
        }

        public int GetCurrentAnimatorClipInfoCount(int layerIndex) => GetCurrentAnimatorClipInfo(layerIndex).Length;
        public bool IsInTransition(int layerIndex) => false;
        public bool HasState(int layerIndex, int stateID) => true;

        public void Rebind()
        {
            m_State = 0;
            m_StateStart = Now;
            m_StateOffset = 0f;
        }

        public void Update(float deltaTime) { m_StateStart -= deltaTime; }
        public void StopPlayback() { }
        public void StartPlayback() { }
        public void WriteDefaultValues() { }
    }

    public class Avatar : Object
    {
        public bool isValid => true;
        public bool isHuman => false;
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4,
    }

    public enum QueueMode
    {
        CompleteOthers = 0,
        PlayNow = 2,
    }

    public enum AnimationCullingType
    {
        AlwaysAnimate = 0,
        BasedOnRenderers = 1,
    }

    public sealed class AnimationState : TrackedReference
    {
        internal float m_Start = -1f;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float weight { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
        public float speed { get; set; } = 1f;
        public float length => clip != null ? clip.length : 1f;
        public int layer { get; set; }
        public float time
        {
            get => m_Start < 0f ? 0f : (Time.time - m_Start) * speed;
            set => m_Start = Time.time - (speed != 0f ? value / speed : 0f);
        }
        public float normalizedTime
        {
            get => length > 0f ? time / length : 0f;
            set => time = value * length;
        }
    }

    public class TrackedReference
    {
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();
        AnimationState m_Playing;

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;
        public WrapMode wrapMode { get; set; }
        public bool animatePhysics { get; set; }
        public AnimationCullingType cullingType { get; set; }
        public Bounds localBounds { get; set; }

        AnimationState State(string name, AnimationClip c = null)
        {
            if (name == null) return null;
            if (!m_States.TryGetValue(name, out AnimationState s))
            {
                s = new AnimationState { name = name, clip = c ?? (clip != null && clip.name == name ? clip : new AnimationClip { name = name }) };
                m_States[name] = s;
            }
            return s;
        }

        public AnimationState this[string name] => State(name);
        public int GetClipCount() => m_States.Count;
        public AnimationClip GetClip(string name) => m_States.TryGetValue(name, out AnimationState s) ? s.clip : null;
        public void AddClip(AnimationClip c, string newName) => State(newName, c);
        public void RemoveClip(string name) => m_States.Remove(name);
        public void RemoveClip(AnimationClip c) { if (c != null) m_States.Remove(c.name); }

        public bool isPlaying
        {
            get
            {
                if (m_Playing == null || !isActiveAndEnabled) return false;
                WrapMode wm = m_Playing.wrapMode != WrapMode.Default ? m_Playing.wrapMode : wrapMode;
                if (wm == WrapMode.Loop || wm == WrapMode.PingPong || wm == WrapMode.ClampForever) return true;
                return m_Playing.time < m_Playing.length;
            }
        }

        public bool IsPlaying(string name) => isPlaying && m_Playing.name == name;

        public bool Play() => Play(clip != null ? clip.name : (m_States.Count > 0 ? new List<string>(m_States.Keys)[0] : null));
        public bool Play(PlayMode mode) => Play();
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation);
            if (s == null) return false;
            m_Playing = s;
            s.enabled = true;
            s.time = 0f;
            return true;
        }
        public void CrossFade(string animation) => Play(animation);
        public void CrossFade(string animation, float fadeLength) => Play(animation);
        public void CrossFade(string animation, float fadeLength, PlayMode mode) => Play(animation);
        public AnimationState PlayQueued(string animation) { Play(animation); return m_Playing; }
        public AnimationState PlayQueued(string animation, QueueMode queue) => PlayQueued(animation);
        public void Stop() { if (m_Playing != null) m_Playing.enabled = false; m_Playing = null; }
        public void Stop(string name) { if (m_Playing != null && m_Playing.name == name) Stop(); }
        public void Rewind() { if (m_Playing != null) m_Playing.time = 0f; }
        public void Rewind(string name) { if (m_States.TryGetValue(name, out AnimationState s)) s.time = 0f; }
        public void Sample() { }
        public void Blend(string animation) { }

        public IEnumerator GetEnumerator() => new List<AnimationState>(m_States.Values).GetEnumerator();
    }

    // ---------------- particles ----------------

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1,
    }

    public enum ParticleSystemStopAction
    {
        None = 0,
        Disable = 1,
        Destroy = 2,
        Callback = 3,
    }

    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2,
    }

    public enum ParticleSystemScalingMode
    {
        Hierarchy = 0,
        Local = 1,
        Shape = 2,
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1,
        TwoCurves = 2,
        TwoConstants = 3,
    }

    public enum ParticleSystemGradientMode
    {
        Color = 0,
        Gradient = 1,
        TwoColors = 2,
        TwoGradients = 3,
        RandomColor = 4,
    }

    public class ParticleSystemRenderer : Renderer
    {
        public Mesh mesh { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public Material trailMaterial { get; set; }
    }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constant; constantMax = constant; curveMultiplier = 1f; curve = null; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; curve = null; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) { mode = ParticleSystemCurveMode.Curve; constantMin = 0f; constantMax = 0f; curveMultiplier = multiplier; this.curve = curve; }
            public ParticleSystemCurveMode mode { get; set; }
            public float constant { get => constantMax; set { constantMin = value; constantMax = value; } }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get; set; }
            public float Evaluate(float time) => mode == ParticleSystemCurveMode.Curve && curve != null ? curve.Evaluate(time) * curveMultiplier : constantMax;
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = color; colorMax = color; gradient = null; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; gradient = null; }
            public MinMaxGradient(Gradient gradient) { mode = ParticleSystemGradientMode.Gradient; colorMin = Color.white; colorMax = Color.white; this.gradient = gradient; }
            public ParticleSystemGradientMode mode { get; set; }
            public Color color { get => colorMax; set { colorMin = value; colorMax = value; } }
            public Color colorMin { get; set; }
            public Color colorMax { get; set; }
            public Gradient gradient { get; set; }
            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
            public static implicit operator MinMaxGradient(Gradient gradient) => new MinMaxGradient(gradient);
        }

        internal sealed class State
        {
            public float duration = 5f;
            public bool loop = true;
            public bool playOnAwake = true;
            public MinMaxCurve startDelay = 0f;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSpeed = 5f;
            public MinMaxCurve startSize = 1f;
            public MinMaxCurve startRotation = 0f;
            public MinMaxGradient startColor = Color.white;
            public MinMaxCurve gravityModifier = 0f;
            public float simulationSpeed = 1f;
            public bool useUnscaledTime;
            public int maxParticles = 1000;
            public ParticleSystemStopAction stopAction;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
            public MinMaxCurve rateOverDistance = 0f;
            public bool shapeEnabled = true;
            public float shapeRadius = 1f;
            public float shapeAngle = 25f;
            public Vector3 shapeScale = Vector3.one;
            public Vector3 shapePosition = Vector3.zero;
            public bool textureSheetEnabled;
            public int numTilesX = 1, numTilesY = 1;
        }

        internal readonly State m_State = new State();
        float m_PlayStart = -1f;
        float m_PausedAt = -1f;
        bool m_Emitting;

        float Now => m_State.useUnscaledTime ? Time.unscaledTime : Time.time;

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem ps) { m_System = ps; }
            State S => m_System.m_State;
            public float duration { get => S.duration; set => S.duration = value; }
            public bool loop { get => S.loop; set => S.loop = value; }
            public bool playOnAwake { get => S.playOnAwake; set => S.playOnAwake = value; }
            public MinMaxCurve startDelay { get => S.startDelay; set => S.startDelay = value; }
            public MinMaxCurve startLifetime { get => S.startLifetime; set => S.startLifetime = value; }
            public float startLifetimeMultiplier { get => S.startLifetime.constantMax; set => S.startLifetime = value; }
            public MinMaxCurve startSpeed { get => S.startSpeed; set => S.startSpeed = value; }
            public float startSpeedMultiplier { get => S.startSpeed.constantMax; set => S.startSpeed = value; }
            public MinMaxCurve startSize { get => S.startSize; set => S.startSize = value; }
            public float startSizeMultiplier { get => S.startSize.constantMax; set => S.startSize = value; }
            public MinMaxCurve startRotation { get => S.startRotation; set => S.startRotation = value; }
            public MinMaxGradient startColor { get => S.startColor; set => S.startColor = value; }
            public MinMaxCurve gravityModifier { get => S.gravityModifier; set => S.gravityModifier = value; }
            public float gravityModifierMultiplier { get => S.gravityModifier.constantMax; set => S.gravityModifier = value; }
            public float simulationSpeed { get => S.simulationSpeed; set => S.simulationSpeed = value; }
            public bool useUnscaledTime { get => S.useUnscaledTime; set => S.useUnscaledTime = value; }
            public int maxParticles { get => S.maxParticles; set => S.maxParticles = value; }
            public ParticleSystemStopAction stopAction { get => S.stopAction; set => S.stopAction = value; }
            public ParticleSystemSimulationSpace simulationSpace { get => S.simulationSpace; set => S.simulationSpace = value; }
            public ParticleSystemScalingMode scalingMode { get => S.scalingMode; set => S.scalingMode = value; }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem m_System;
            internal EmissionModule(ParticleSystem ps) { m_System = ps; }
            public bool enabled { get => m_System.m_State.emissionEnabled; set => m_System.m_State.emissionEnabled = value; }
            public MinMaxCurve rateOverTime { get => m_System.m_State.rateOverTime; set => m_System.m_State.rateOverTime = value; }
            public float rateOverTimeMultiplier { get => m_System.m_State.rateOverTime.constantMax; set => m_System.m_State.rateOverTime = value; }
            public MinMaxCurve rateOverDistance { get => m_System.m_State.rateOverDistance; set => m_System.m_State.rateOverDistance = value; }
            public int burstCount => 0;
        }

        public struct ShapeModule
        {
            readonly ParticleSystem m_System;
            internal ShapeModule(ParticleSystem ps) { m_System = ps; }
            public bool enabled { get => m_System.m_State.shapeEnabled; set => m_System.m_State.shapeEnabled = value; }
            public float radius { get => m_System.m_State.shapeRadius; set => m_System.m_State.shapeRadius = value; }
            public float angle { get => m_System.m_State.shapeAngle; set => m_System.m_State.shapeAngle = value; }
            public Vector3 scale { get => m_System.m_State.shapeScale; set => m_System.m_State.shapeScale = value; }
            public Vector3 position { get => m_System.m_State.shapePosition; set => m_System.m_State.shapePosition = value; }
        }

        public struct TextureSheetAnimationModule
        {
            readonly ParticleSystem m_System;
            internal TextureSheetAnimationModule(ParticleSystem ps) { m_System = ps; }
            public bool enabled { get => m_System.m_State.textureSheetEnabled; set => m_System.m_State.textureSheetEnabled = value; }
            public int numTilesX { get => m_System.m_State.numTilesX; set => m_System.m_State.numTilesX = value; }
            public int numTilesY { get => m_System.m_State.numTilesY; set => m_System.m_State.numTilesY = value; }
        }

        public MainModule main => new MainModule(this);
        public EmissionModule emission => new EmissionModule(this);
        public ShapeModule shape => new ShapeModule(this);
        public TextureSheetAnimationModule textureSheetAnimation => new TextureSheetAnimationModule(this);

        float Elapsed => m_PausedAt >= 0f ? m_PausedAt : (m_PlayStart >= 0f ? (Now - m_PlayStart) * m_State.simulationSpeed : 0f);
        float TotalLength => m_State.duration + m_State.startLifetime.constantMax;

        public bool isPlaying => m_PlayStart >= 0f && m_PausedAt < 0f && (m_Emitting && m_State.loop || Elapsed < TotalLength) && gameObject != null && gameObject.activeInHierarchy;
        public bool isEmitting => isPlaying && m_Emitting && (m_State.loop || Elapsed < m_State.duration);
        public bool isStopped => m_PlayStart < 0f || (!isPlaying && m_PausedAt < 0f);
        public bool isPaused => m_PausedAt >= 0f;
        public int particleCount => isEmitting ? Math.Min(m_State.maxParticles, Math.Max(1, (int)m_State.rateOverTime.constantMax)) : 0;
        public float time { get => m_State.loop && m_State.duration > 0f ? Elapsed % m_State.duration : Math.Min(Elapsed, m_State.duration); set => m_PlayStart = Now - value; }
        public float totalTime => Elapsed;
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren || gameObject == null) { yield return this; yield break; }
            foreach (ParticleSystem ps in gameObject.GetComponentsInChildren<ParticleSystem>(true)) yield return ps;
        }

        public void Play() => Play(true);
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                if (ps.m_PausedAt >= 0f) { ps.m_PlayStart = ps.Now - ps.m_PausedAt / Math.Max(0.0001f, ps.m_State.simulationSpeed); ps.m_PausedAt = -1f; }
                else if (!ps.isPlaying) ps.m_PlayStart = ps.Now;
                ps.m_Emitting = true;
            }
        }
        public void Stop() => Stop(true, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren) => Stop(withChildren, ParticleSystemStopBehavior.StopEmitting);
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Emitting = false;
                ps.m_PausedAt = -1f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.m_PlayStart = -1f;
            }
        }
        public void Pause() => Pause(true);
        public void Pause(bool withChildren) { foreach (ParticleSystem ps in Systems(withChildren)) if (ps.m_PlayStart >= 0f) ps.m_PausedAt = ps.Elapsed; }
        public void Clear() => Clear(true);
        public void Clear(bool withChildren) { }
        public void Simulate(float t) => Simulate(t, true, true, true);
        public void Simulate(float t, bool withChildren) => Simulate(t, withChildren, true, true);
        public void Simulate(float t, bool withChildren, bool restart) => Simulate(t, withChildren, restart, true);
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                float start = restart || ps.m_PlayStart < 0f ? 0f : ps.Elapsed;
                ps.m_PausedAt = start + t;
                if (ps.m_PlayStart < 0f) ps.m_PlayStart = ps.Now;
            }
        }
        public bool IsAlive() => IsAlive(true);
        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in Systems(withChildren)) if (ps.isPlaying || ps.isPaused) return true;
            return false;
        }
        public void Emit(int count) { if (m_PlayStart < 0f) m_PlayStart = Now; }
    }
}
