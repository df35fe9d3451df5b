/*
 * Bullet behaviour that resizes a circle collider over time while the bullet flies forward. Init
 * takes the change time and the start and end radii from moveParam. DUpdate lerps the radius,
 * moves along local up if speed is positive, and recycles the bullet after LiveTime.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYCircleColliderChangeMode : DYBaseMove
    {
        private CircleCollider2D m_CircleCollider2D;
        private float m_ChangeTime = 1f;
        private float m_DstSize;
        private float m_StartSize;

        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                if (m_CurTime <= m_Bullet.LiveTime)
                {
                    // Lerp clamps this ratio to 0..1, so the radius holds at the end size after
                    // the change time; e.g. time 2 with radii 0.5 to 1.5 gives 1.0 at 1s.
                    float num = m_CurTime / m_ChangeTime;
                    m_CircleCollider2D.radius = Mathf.Lerp(m_StartSize, m_DstSize, num);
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

        public override void Init(DYTrackBullet bullet)
        {
            base.Init(bullet);
            this.m_CircleCollider2D = bullet.Collider2D as CircleCollider2D;
            this.m_ChangeTime = bullet.BulletItem.moveParam[0];
            this.m_StartSize = bullet.BulletItem.moveParam[1];
            this.m_DstSize = bullet.BulletItem.moveParam[2];
            this.m_CircleCollider2D.radius = this.m_StartSize;
        }
    }
}
