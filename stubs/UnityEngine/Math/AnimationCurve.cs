// Stand-in for Unity's engine (UnityEngine): AnimationCurve / Keyframe (Hermite evaluation between
// keys using their tangents) and Gradient (linear colour/alpha keys).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Once = 1,
        Loop = 2,
        PingPong = 4,
        Default = 0,
        ClampForever = 8,
        Clamp = 1,
    }

    [Serializable]
    public struct Keyframe
    {
        float m_Time, m_Value, m_InTangent, m_OutTangent;

        public Keyframe(float time, float value) { m_Time = time; m_Value = value; m_InTangent = 0f; m_OutTangent = 0f; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { m_Time = time; m_Value = value; m_InTangent = inTangent; m_OutTangent = outTangent; }

        public float time { get => m_Time; set => m_Time = value; }
        public float value { get => m_Value; set => m_Value = value; }
        public float inTangent { get => m_InTangent; set => m_InTangent = value; }
        public float outTangent { get => m_OutTangent; set => m_OutTangent = value; }
        public float inWeight { get; set; }
        public float outWeight { get; set; }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] List<Keyframe> m_Keys = new List<Keyframe>();

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { if (keys != null) { m_Keys.AddRange(keys); Sort(); } }

        public Keyframe[] keys { get => m_Keys.ToArray(); set { m_Keys = new List<Keyframe>(value ?? new Keyframe[0]); Sort(); } }
        public int length => m_Keys.Count;
        public Keyframe this[int index] => m_Keys[index];
        public WrapMode preWrapMode { get; set; } = WrapMode.ClampForever;
        public WrapMode postWrapMode { get; set; } = WrapMode.ClampForever;

        void Sort() => m_Keys.Sort((a, b) => a.time.CompareTo(b.time));

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));
        public int AddKey(Keyframe key)
        {
            foreach (Keyframe k in m_Keys) if (k.time == key.time) return -1;
            m_Keys.Add(key);
            Sort();
            return m_Keys.IndexOf(key);
        }
        public int MoveKey(int index, Keyframe key)
        {
            m_Keys.RemoveAt(index);
            m_Keys.Add(key);
            Sort();
            return m_Keys.IndexOf(key);
        }
        public void RemoveKey(int index) => m_Keys.RemoveAt(index);
        public void SmoothTangents(int index, float weight) { }
        public void ClearKeys() => m_Keys.Clear();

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

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float tangent = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0f;
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
            => new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value));

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
            => new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
    }

    [Serializable]
    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public enum GradientMode
    {
        Blend = 0,
        Fixed = 1,
    }

    [Serializable]
    public class Gradient
    {
        [SerializeField] GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

        public GradientColorKey[] colorKeys { get => m_ColorKeys; set => m_ColorKeys = value ?? new GradientColorKey[0]; }
        public GradientAlphaKey[] alphaKeys { get => m_AlphaKeys; set => m_AlphaKeys = value ?? new GradientAlphaKey[0]; }
        public GradientMode mode { get; set; }

        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys;
            this.alphaKeys = alphaKeys;
        }

        public Color Evaluate(float time)
        {
            Color c = Color.white;
            if (m_ColorKeys.Length > 0)
            {
                var keys = (GradientColorKey[])m_ColorKeys.Clone();
                Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
                c = keys[keys.Length - 1].color;
                if (time <= keys[0].time) c = keys[0].color;
                else
                    for (int i = 0; i < keys.Length - 1; i++)
                        if (time <= keys[i + 1].time)
                        {
                            float span = keys[i + 1].time - keys[i].time;
                            c = mode == GradientMode.Fixed ? keys[i + 1].color : Color.Lerp(keys[i].color, keys[i + 1].color, span > 0f ? (time - keys[i].time) / span : 1f);
                            break;
                        }
            }
            float alpha = 1f;
            if (m_AlphaKeys.Length > 0)
            {
                var keys = (GradientAlphaKey[])m_AlphaKeys.Clone();
                Array.Sort(keys, (a, b) => a.time.CompareTo(b.time));
                alpha = keys[keys.Length - 1].alpha;
                if (time <= keys[0].time) alpha = keys[0].alpha;
                else
                    for (int i = 0; i < keys.Length - 1; i++)
                        if (time <= keys[i + 1].time)
                        {
                            float span = keys[i + 1].time - keys[i].time;
                            alpha = mode == GradientMode.Fixed ? keys[i + 1].alpha : Mathf.Lerp(keys[i].alpha, keys[i + 1].alpha, span > 0f ? (time - keys[i].time) / span : 1f);
                            break;
                        }
            }
            c.a = alpha;
            return c;
        }
    }
}
