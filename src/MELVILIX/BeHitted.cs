/*
 * Closes this hit overlay after one second of scene delta time.
 */
using UnityEngine;


namespace MELVILIX
{
    public class BeHitted : DYBaseUI
    {
        float m_CloseTime;

        private void Update()
        {
            m_CloseTime += BaseScene.GetDtTime();
            if (m_CloseTime >= 1f)
            {
                // A large negative value keeps the timer from reaching 1 again, so TouchClose is
                // called only once.
                m_CloseTime = -10000;
                TouchClose();
            }
        }
    }
}
