/*
 * Moves the bullet in a straight line from start to end, reaching the end when elapsed time equals
 * LiveTime; e.g. at half of LiveTime it is midway. It is recycled afterwards.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYTargetLerpMove : DYBaseMove
    {
        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                float t = m_CurTime / m_Bullet.LiveTime;
                if (t <= 1f)
                {
                    m_Bullet.transform.position = Vector3.Lerp(m_StartPos, m_EndPos, t);
                }
                else
                {
                    m_Bullet.RecycleBullet(RecycleReason.TimeOver);
                }
            }
        }
    }
}
