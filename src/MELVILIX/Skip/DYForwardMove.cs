/*
 * Straight-line bullet motion: each unpaused frame moves the bullet speed times dt along its local
 * up axis, and recycles it once elapsed time exceeds LiveTime. A zero or negative speed leaves it
 * still.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYForwardMove : DYBaseMove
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
                        m_Bullet.transform.Translate((Vector3.up * m_Speed) * dt, Space.Self);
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
