/*
 * Changes a bullet's box collider from a start offset and size to a destination offset and size
 * over moveParam[0] seconds, using moveParam[1..8] as the two offsets and two sizes. It can also
 * move the bullet along its local up axis at its speed. The bullet is recycled once its LiveTime
 * passes.
 */
using UnityEngine;

namespace MELVILIX.Skip
{
    public class DYBoxColliderChangeMode : DYBaseMove
    {
        float m_ChangeTime = 1;
        BoxCollider2D m_BoxCollider2D;
        Vector2 m_StartOffset;
        Vector2 m_DstOffset;

        Vector2 m_StartSize;
        Vector2 m_DstSize;

        public override void Init(DYTrackBullet bullet)
        {
            base.Init(bullet);
            m_BoxCollider2D = bullet.Collider2D as BoxCollider2D;
            m_ChangeTime = bullet.BulletItem.moveParam[0];
            m_StartOffset = new Vector2(bullet.BulletItem.moveParam[1], bullet.BulletItem.moveParam[2]);
            m_DstOffset = new Vector2(bullet.BulletItem.moveParam[3], bullet.BulletItem.moveParam[4]);

            m_StartSize = new Vector2(bullet.BulletItem.moveParam[5], bullet.BulletItem.moveParam[6]);
            m_DstSize = new Vector2(bullet.BulletItem.moveParam[7], bullet.BulletItem.moveParam[8]);

            // The start shape is applied at Init, so the collider does not keep the shape from the
            // bullet's previous use.
            m_BoxCollider2D.offset = m_StartOffset;
            m_BoxCollider2D.size = m_StartSize;
        }


        public override void DUpdate(float dt)
        {
            if(m_Bullet.Sleep)
            {
                return;
            }

            m_CurTime += dt;
            if (m_CurTime <= m_Bullet.LiveTime)
            {
                // Vector3.Lerp clamps the ratio to 1. With ChangeTime 0.5, at 0.25 s the collider
                // is halfway, and from 0.5 s until LiveTime it holds the destination shape.
                float lerpRadio = m_CurTime / m_ChangeTime;
                m_BoxCollider2D.offset = Vector3.Lerp(m_StartOffset, m_DstOffset, lerpRadio);
                m_BoxCollider2D.size = Vector3.Lerp(m_StartSize, m_DstSize, lerpRadio);
                // A speed of zero or less leaves the bullet in place, so only the collider
                // changes.
                if (m_Speed > 0)
                {
                    m_Bullet.transform.Translate(Vector3.up * m_Speed * dt, Space.Self);
                }
            }
            else
            {
                m_Bullet.RecycleBullet(RecycleReason.TimeOver);
            }
        }
    }

}
