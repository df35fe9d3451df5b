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
    }

    public sealed class AnimationClip : Motion
    {
        public float length { get; set; } = 1f;
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly List<AnimationClip> m_Clips = new List<AnimationClip>();
    }

    public struct AnimatorStateInfo
    {
        internal int m_Name;
        internal int m_FullPath;
        internal float m_NormalizedTime;
        internal float m_Length;
        internal float m_Speed;

        public bool IsName(string name) => Animator.StringToHash(name) == m_Name || Animator.StringToHash(name) == m_FullPath;
        public float normalizedTime => m_NormalizedTime;
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip { get; internal set; }
        public float weight { get; internal set; }
    }

    public enum AnimatorUpdateMode
    {
        Normal = 0,
        UnscaledTime = 2,
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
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
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }

        float Now => updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledTime : Time.time;

        public void Play(string stateName) => Play(StringToHash(stateName), -1, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime) => Play(StringToHash(stateName), layer, normalizedTime);
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (m_State == stateNameHash && float.IsNegativeInfinity(normalizedTime)) return;
            m_State = stateNameHash;
            m_StateStart = Now;
            m_StateOffset = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }

        /// <summary>
        /// Triggers and floats are only stored and never read. No state machine runs, so unlike
        /// Unity they never cause a transition, and the state changes only through Play.
        /// </summary>
        public void SetTrigger(string name) => m_Triggers.Add(StringToHash(name));
        public void SetFloat(string name, float value) => m_Floats[StringToHash(name)] = value;

        public void SetLayerWeight(int layerIndex, float weight) => m_LayerWeights[layerIndex] = weight;

        /// <summary>
        /// layerIndex is not used and the length is fixed at 1, so normalizedTime is the offset
        /// plus seconds elapsed times speed (0.5 s at speed 2 gives 1). Unity divides by the
        /// playing state's clip length.
        /// </summary>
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

        AnimationClip m_BlankClip;

        /// <summary>The clip playing on the layer: the controller's first clip; on a placeholder object
        /// without a controller, a blank clip of one second named after the object (as the prefab's own
        /// animator would have had one); otherwise none.</summary>
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            // layerIndex and the state given to Play are not used here. Unity answers with the
            // clips of the state playing on that layer.
            AnimationClip clip = null;
            if (runtimeAnimatorController != null && runtimeAnimatorController.m_Clips.Count > 0) clip = runtimeAnimatorController.m_Clips[0];
            else if (gameObject != null && gameObject.isPlaceholder)
                clip = m_BlankClip ??= new AnimationClip { name = gameObject.name, length = 1f };
            return clip == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = clip, weight = 1f } };
        }

        /// <summary>
        /// Always false here; Unity answers true while a transition runs.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        /// <summary>Evaluates the animator now, advancing its state by deltaTime (0: evaluate only).</summary>
        public void Update(float deltaTime) => m_StateStart -= deltaTime;
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
    }

    public sealed class AnimationState : TrackedReference
    {
        internal float m_Start = -1f;
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public bool enabled { get; set; }
        public float speed { get; set; } = 1f;
        public float time
        {
            get => m_Start < 0f ? 0f : (Time.time - m_Start) * speed;
            set => m_Start = Time.time - (speed != 0f ? value / speed : 0f);
        }
    }

    public class TrackedReference
    {
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        readonly Dictionary<string, AnimationState> m_States = new Dictionary<string, AnimationState>();

        AnimationClip m_Clip;

        /// <summary>The default clip; on a placeholder object without one, a blank clip of one second
        /// named after the object (as the prefab's own Animation would have had one).</summary>
        public AnimationClip clip
        {
            get => m_Clip ?? (gameObject != null && gameObject.isPlaceholder ? m_Clip = new AnimationClip { name = gameObject.name } : null);
            set => m_Clip = value;
        }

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

        public bool Play() => Play(clip != null ? clip.name : (m_States.Count > 0 ? new List<string>(m_States.Keys)[0] : null));
        public bool Play(string animation) => Play(animation, PlayMode.StopSameLayer);
        /// <summary>
        /// mode is ignored, other states stay enabled, and a name with no clip gets a new state and
        /// true. Unity stops other states on the layer and returns false for a name it cannot find.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = State(animation);
            if (s == null) return false;
            s.enabled = true;
            s.time = 0f;
            return true;
        }

        public IEnumerator GetEnumerator() => new List<AnimationState>(m_States.Values).GetEnumerator();
    }

    // ---------------- particles ----------------

    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear = 0,
        StopEmitting = 1,
    }

    public enum ParticleSystemCurveMode
    {
        Constant = 0,
    }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constant; constantMax = constant; curveMultiplier = 1f; curve = null; }
            public ParticleSystemCurveMode mode { get; set; }
            public float constantMin { get; set; }
            public float constantMax { get; set; }
            public float curveMultiplier { get; set; }
            public AnimationCurve curve { get; set; }
            public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
        }

        internal sealed class State
        {
            public float duration = 5f;
            public bool loop = true;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSpeed = 5f;
            public MinMaxCurve startSize = 1f;
            public MinMaxCurve gravityModifier = 0f;
            public float simulationSpeed = 1f;
        }

        internal readonly State m_State = new State();
        float m_PlayStart = -1f;
        float m_PausedAt = -1f;
        bool m_Emitting;

        float Now => Time.time;

        public struct MainModule
        {
            readonly ParticleSystem m_System;
            internal MainModule(ParticleSystem ps) { m_System = ps; }
            State S => m_System.m_State;
            /// <summary>
            /// Each setter replaces the whole curve with a constant of that value. Unity changes
            /// only the multiplier, so a curve mode set before would stay.
            /// </summary>
            public float startSpeedMultiplier { get => S.startSpeed.constantMax; set => S.startSpeed = value; }
            public float startSizeMultiplier { get => S.startSize.constantMax; set => S.startSize = value; }
            public float gravityModifierMultiplier { get => S.gravityModifier.constantMax; set => S.gravityModifier = value; }
            public float simulationSpeed { get => S.simulationSpeed; set => S.simulationSpeed = value; }
        }

        public MainModule main => new MainModule(this);

        float Elapsed => m_PausedAt >= 0f ? m_PausedAt : (m_PlayStart >= 0f ? (Now - m_PlayStart) * m_State.simulationSpeed : 0f);
        float TotalLength => m_State.duration + m_State.startLifetime.constantMax;

        public bool isPlaying => m_PlayStart >= 0f && m_PausedAt < 0f && (m_Emitting && m_State.loop || Elapsed < TotalLength) && gameObject != null && gameObject.activeInHierarchy;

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
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_Emitting = false;
                ps.m_PausedAt = -1f;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.m_PlayStart = -1f;
            }
        }
        public void Clear() => Clear(true);
        /// <summary>
        /// Empty body: nothing is reset, where Unity removes the live particles.
        /// </summary>
        public void Clear(bool withChildren) { }
        public void Simulate(float t) => Simulate(t, true, true, true);
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                float start = restart || ps.m_PlayStart < 0f ? 0f : ps.Elapsed;
                ps.m_PausedAt = start + t;
                if (ps.m_PlayStart < 0f) ps.m_PlayStart = ps.Now;
            }
        }
    }
}
