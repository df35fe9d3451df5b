// Stand-in for Unity's UI (uGUI): Slider. Keeps value within [minValue, 1] and raises
// onValueChanged when the value changes.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>A value picked between a minimum and a maximum.</summary>
    public class Slider : Selectable
    {
        /// <summary>The event a change of value raises, with the new value.</summary>
        [System.Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float m_MinValue;
        private readonly float m_MaxValue = 1f;
        private float m_Value;
        private SliderEvent m_OnValueChanged = new SliderEvent();

        /// <summary>Listeners run with the new value whenever value changes.</summary>
        public SliderEvent onValueChanged
        {
            get => m_OnValueChanged;
            set => m_OnValueChanged = value;
        }

        /// <summary>Lowest value; the current value is pulled up to it.</summary>
        public float minValue
        {
            get => m_MinValue;
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        /// <summary>The current value, clamped to the range.</summary>
        public float value
        {
            get => m_Value;
            set => Set(value);
        }

        private void Set(float v)
        {
            float lo = Mathf.Min(m_MinValue, m_MaxValue);
            float hi = Mathf.Max(m_MinValue, m_MaxValue);
            v = Mathf.Clamp(v, lo, hi);
            if (m_Value == v)
                return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }
}
