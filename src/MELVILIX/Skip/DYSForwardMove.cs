/*
 * Weaving bullet motion: a hidden centre point moves straight along local up. The bullet is placed
 * sideways from it by amplitude times the sine of a steadily growing angle, and is recycled after
 * LiveTime.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYSForwardMove : DYBaseMove
    {
        private float m_Amplitude = 1f;
        private float m_AmplitudeSpeed = 1f;
        private float m_StartAngle;
        private Vector3 m_RecPos;

        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                if (m_CurTime <= m_Bullet.LiveTime)
                {
                    if (m_Speed > 0f)
                    {
                        // Restoring the centre first stops each sideways offset from piling onto
                        // the next forward step.
                        m_Bullet.transform.position = m_RecPos;
                        m_Bullet.transform.Translate((Vector3.up * m_Speed) * dt, Space.Self);
                        m_RecPos = m_Bullet.transform.position;
                        m_StartAngle += m_AmplitudeSpeed * dt;
                        var pos = m_RecPos + m_Bullet.transform.right * (m_Amplitude * Mathf.Sin(m_StartAngle));
                        m_Bullet.transform.position = pos;
                    }
                }
                else
                {
                    m_Bullet.RecycleBullet(RecycleReason.TimeOver);
                }
            }
        }

        public override void Init(DYTrackBullet bullet)
        {
            base.Init(bullet);
            this.m_Amplitude = bullet.BulletItem.moveParam[0];
            // The rate is in degrees per second; e.g. 90 with amplitude 1 puts the bullet 1 unit
            // right at 1s, repeating every 4s.
            this.m_AmplitudeSpeed = Mathf.Deg2Rad * bullet.BulletItem.moveParam[1];
            this.m_RecPos = m_Bullet.transform.position;
            this.m_StartAngle = 0f;
        }
    }
}
