/*
 * Out-and-back bullet motion: it goes forward along local up for the first half of LiveTime, then
 * backward for the rest, and is recycled after LiveTime.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYPingPangMove : DYBaseMove
    {
        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                if (m_CurTime <= m_Bullet.LiveTime)
                {
                    if (m_Speed > 0f)
                    {
                        // At exactly half the lifetime it still moves up; e.g. LiveTime 2 switches
                        // direction after 1s.
                        Vector3 up = this.m_CurTime <= (this.m_Bullet.LiveTime / 2f) ? Vector3.up : Vector3.down;
                        m_Bullet.transform.Translate((dt * this.m_Speed) * up, Space.Self);
                    }
                }
                else
                {
                    m_Bullet.RecycleBullet(RecycleReason.TimeOver);
                }
            }
        }
    }
}
