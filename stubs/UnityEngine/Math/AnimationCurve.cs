// Stand-in for Unity's engine (UnityEngine): AnimationCurve / Keyframe (Hermite evaluation between
// keys using their tangents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
    }

    [Serializable]
    public struct Keyframe
    {
        float m_Time, m_Value, m_InTangent, m_OutTangent;

        public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        /// <summary>
        /// These weights are stored but Evaluate never reads them; Unity's Evaluate uses them for
        /// keys whose weighted mode is on, so weighted curves evaluate differently here.
        /// </summary>
        public float inWeight { get; set; }
        public float outWeight { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { if (keys != null) { m_Keys.AddRange(keys); Sort(); } }

        public int length => m_Keys.Count;
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        void Sort() => m_Keys.Sort((a, b) => a.time.CompareTo(b.time));

        public float Evaluate(float time)
        {
            int n = m_Keys.Count;
            if (n == 0) return 0f;
            if (n == 1) return m_Keys[0].value;
            float start = m_Keys[0].time, end = m_Keys[n - 1].time, len = end - start;
            if (time < start)
            {
                if (preWrapMode == WrapMode.Loop && len > 0f) time = start + Mathf.Repeat(time - start, len);
                else if (preWrapMode == WrapMode.PingPong && len > 0f) time = start + Mathf.PingPong(time - start, len);
                else return m_Keys[0].value;
            }
            if (time > end)
            {
                if (postWrapMode == WrapMode.Loop && len > 0f) time = start + Mathf.Repeat(time - start, len);
                else if (postWrapMode == WrapMode.PingPong && len > 0f) time = start + Mathf.PingPong(time - start, len);
                else return m_Keys[n - 1].value;
            }
            for (int i = 0; i < n - 1; i++)
            {
                Keyframe a = m_Keys[i], b = m_Keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time;
                if (dt <= 0f) return b.value;
                float t = (time - a.time) / dt;
                if (float.IsInfinity(a.outTangent) || float.IsInfinity(b.inTangent)) return a.value;
                float t2 = t * t, t3 = t2 * t;
                float h00 = 2f * t3 - 3f * t2 + 1f, h10 = t3 - 2f * t2 + t, h01 = -2f * t3 + 3f * t2, h11 = t3 - t2;
                return h00 * a.value + h10 * dt * a.outTangent + h01 * b.value + h11 * dt * b.inTangent;
            }
            return m_Keys[n - 1].value;
        }
    }
}
