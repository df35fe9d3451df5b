/*
 * Moves a bullet along a quadratic Bezier whose points are fixed at Init in the bullet's own local
 * frame: the control point comes from moveParam[0..2] and the end point sits at height
 * moveParam[3]. The curve is traversed over the bullet's LiveTime, and the bullet is recycled
 * after that time.
 */
using UnityEngine;

namespace MELVILIX.Skip
{
    public class DYBezierMove : DYBaseMove
    {
        float m_T = 0;

        public override void Init(DYTrackBullet bullet)
        {
            base.Init(bullet);
            Vector3 startPos = m_Bullet.transform.position;
            float controllX = bullet.BulletItem.moveParam[0];
            float controllY = bullet.BulletItem.moveParam[1];
            float controllZ = bullet.BulletItem.moveParam[2];
            // TransformPoint places the control point relative to the bullet's spawn position and
            // rotation, so the curve turns with the bullet's facing.
            Vector3 controlPos = m_Bullet.transform.TransformPoint(new Vector3(controllX, controllY, controllZ));
            float endY = bullet.BulletItem.moveParam[3];
            Vector3 endPos = m_Bullet.transform.TransformPoint(new Vector3(0, endY, 0));
            SetBezierPos(startPos, endPos, controlPos);
            m_T = 0f;
        }

        public override void DUpdate(float dt)
        {
            if(m_Bullet.Sleep)
            {
                // While the bullet sleeps, both the timer and the curve progress pause.
                return;
            }
            m_CurTime += dt;
            if(m_CurTime <= m_Bullet.LiveTime)
            {
                // Progress advances by dt divided by LiveTime; with LiveTime 2, a 0.02 s frame
                // adds 0.01, so t reaches about 1 as the lifetime runs out.
                m_T += dt / m_Bullet.LiveTime;
                m_Bullet.transform.position = GetBezierPoint(m_T);
            }
            else
            {
                m_Bullet.RecycleBullet(RecycleReason.TimeOver);
            }
        }
    }

}
