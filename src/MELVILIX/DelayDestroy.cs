using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Destroys its object once the live time set by SetLiveTime has passed.
    /// </summary>
    public class DelayDestroy : MonoBehaviour
    {
        private float m_LiveTime = float.MaxValue;
        private float m_CurTime = 0;

        public void SetLiveTime(float liveTime)
        {
            m_LiveTime = liveTime;
            m_CurTime = 0;
        }

        private void Update()
        {
            m_CurTime += Time.deltaTime;
            if (m_CurTime >= m_LiveTime)
            {
                m_LiveTime = float.MaxValue;
                Destroy(gameObject);
            }
        }
    }
}
