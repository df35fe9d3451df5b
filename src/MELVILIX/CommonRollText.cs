/*
 * Animates a Text counting from a start to an end value on a repeating timer. Start clears any
 * running roll, then sets frame count, interval and step; each tick adds the step, clamps at the
 * end value and writes the text. For 0 to 100 over 0.5 s at 60 fps: 30 ticks, each about 0.0167 s
 * apart, adding about 3.33.
 */
namespace MELVILIX
{
    public class CommonRollText
    {
        #pragma warning disable
        private UnityEngine.UI.Text m_Txt;
        private double m_StartValue;
        private double m_EndValue;
        private double m_CurValue;
        private int m_CurIntValue;
        private float m_Duration;
        private double m_StepValue;
        private string m_Formatter;
        private int m_FramesCount;
        /// <summary>
        /// -1 means no timer is running.
        /// </summary>
        private int m_TimerId;
        private float m_Interval;
        private bool m_ShowDouble;
        #pragma warning restore

        public CommonRollText()
        {
        }

        private void ResetCurTimer()
        {
            if (m_TimerId != -1)
            {
                Global.gApp.gTimerMgr.ZMWave_RemoveTimer(m_TimerId);
                m_TimerId = -1;
            }
        }
        
        public void Start(UnityEngine.UI.Text txt, double startValue, double endValue, float duration, bool showDouble, string formatter = null)
        {
            Release();
            m_Txt = txt;
            m_StartValue = startValue;
            m_EndValue = endValue;
            m_Duration = duration;
            m_Formatter = formatter;
            m_ShowDouble = showDouble;

            m_CurValue = m_StartValue;
            // If targetFrameRate is zero or negative, the product is at most zero and one frame is
            // used, so the value jumps to the end in one tick.
            m_FramesCount = System.Math.Max(1, (int)(duration * UnityEngine.Application.targetFrameRate));
            m_Interval = m_Duration / m_FramesCount;
            m_StepValue = (endValue - startValue) / m_FramesCount;

            m_TimerId = Global.gApp.gTimerMgr.AddTimer(m_Interval, m_FramesCount, UpdateRollText);
        }

        private void UpdateCurValue()
        {
            m_CurValue += m_StepValue;
            // Rounding in repeated adds can overshoot, so the value is clamped to the end in the
            // step's direction.
            if (m_StepValue > 0 && m_CurValue > m_EndValue)
            {
                m_CurValue = m_EndValue;
            }

            if (m_StepValue < 0 && m_CurValue < m_EndValue)
            {
                m_CurValue = m_EndValue;
            }

            if (!m_ShowDouble)
            {
                // Casting drops the fraction toward zero, so 3.33 shows as 3.
                m_CurIntValue = (int)m_CurValue;
            }
        }

        private void UpdateRollText(float dt, bool isEnd)
        {
            UpdateCurValue();
            // Stops the roll once the Text is gone.
            if (m_Txt == null)
            {
                Release();
                return;
            }

            if (m_Formatter == null)
            {
                m_Txt.text = m_ShowDouble ? m_CurValue.ToString() : m_CurIntValue.ToString();
            }
            else
            {
                // The formatter gets the double or the truncated int, depending on showDouble.
                m_Txt.text = string.Format(m_Formatter, m_ShowDouble ? m_CurValue : m_CurIntValue);
            }

            if (isEnd)
            {
                Release();
            }
        }

        /// <summary>
        /// Can be called again: the timer is removed only while its id is not -1.
        /// </summary>
        public void Release()
        {
            ResetCurTimer();
            m_Txt = null;
            m_Formatter = null;
        }
    }
}
