using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Shakes the ShakeNode: after a delay, for a time, the node is moved to random offsets of up
    /// to amp around its rest place, which it gets back when the shake ends.
    /// </summary>
    public class ShakecameraControl : MonoBehaviour
    {
        private float m_DelayTime;
        private float m_ShakeTime;
        private float m_ShakeAmp;
        private bool m_Shaking;

        public void StartShake(float delayTime, float shakeTime, float shakeAmp)
        {
            m_DelayTime = delayTime;
            m_ShakeTime = shakeTime;
            m_ShakeAmp = shakeAmp;
            m_Shaking = true;
        }

        /// <summary>
        /// A running shake goes on longer by time.
        /// </summary>
        public void LengthenShakeTime(float time)
        {
            if (m_Shaking)
            {
                m_ShakeTime += time;
            }
        }

        private void Update()
        {
            if (!m_Shaking)
            {
                return;
            }
            float dt = Time.deltaTime;
            if (m_DelayTime > 0)
            {
                m_DelayTime -= dt;
                return;
            }
            m_ShakeTime -= dt;
            if (m_ShakeTime <= 0)
            {
                m_Shaking = false;
                transform.localPosition = Vector3.zero;
                return;
            }
            transform.localPosition = new Vector3(Random.Range(-m_ShakeAmp, m_ShakeAmp), Random.Range(-m_ShakeAmp, m_ShakeAmp), 0);
        }
    }
}
