/*
 * Curved bullet path to a target point. Init resets state and may set z. SetTargetPos then builds
 * a curve through a randomly offset control point, and until it runs DUpdate does nothing. Each
 * frame advances a curve parameter, places the bullet on the curve and faces it along its travel.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYRandomBezierXToTargetMove : DYBaseMove
    {
        private float m_Dis;
        private float m_MoveTime;
        private bool m_IsSetPos;
        private float m_T;
        private Vector3 m_PrePos;


        public override void DUpdate(float dt)
        {
            if (m_IsSetPos)
            {
                if (!m_Bullet.Sleep)
                {
                    m_CurTime += dt;
                    if (m_CurTime <= m_Bullet.LiveTime)
                    {
                        if (m_Speed > 0f)
                        {
                            // m_T reaches 1 after m_MoveTime seconds, which comes from
                            // straight-line distance rather than curve length.
                            m_T += dt / m_MoveTime;//匀速
                            var point = GetBezierPoint(m_T);
                            m_Bullet.transform.position = point;
                            m_Bullet.transform.up = point - m_PrePos;
                            m_PrePos = point;
                        }
                    }
                    else
                    {
                        m_Bullet.RecycleBullet(RecycleReason.TimeOver);
                    }
                }
            }
        }

        public override void SetTargetPos(Vector3 endPos)
        {
            Vector3 startPos = m_Bullet.transform.position;
            Vector3 end = endPos;
            // Casting to Vector2 drops z, so the distance ignores the z offset set in Init.
            Vector2 vector = (Vector2)(endPos - startPos);
            m_Dis = vector.magnitude;
            float ctrlX = UnityEngine.Random.Range(m_Bullet.BulletItem.moveParam[0] * 1000f, m_Bullet.BulletItem.moveParam[1] * 1000f) / 1000f;
            // The control point lies halfway along the bullet's local up and ctrlX to the side;
            // e.g. distance 10 gives local (ctrlX, 5, 0).
            float ctrlY = m_Dis / 2f;
            float ctrlZ = 0;
            Vector3 ctrl = m_Bullet.transform.TransformPoint(new Vector3(ctrlX, ctrlY, ctrlZ));//获取子弹自身方向有偏移方向

            SetBezierPos(startPos, end, ctrl);
            this.m_T = 0f;
            this.m_IsSetPos = true;
            this.m_PrePos = startPos;
            // e.g. distance 10 at speed 5 gives a 2-second flight.
            this.m_MoveTime = m_Dis / m_Speed;
        }

        public override void Init(DYTrackBullet bullet)
        {
            base.Init(bullet);
            this.m_IsSetPos = false;
            if (m_Bullet.BulletItem.moveParam.Length > 2)
            {
                //发射器对Z轴的偏移
                var posZ = m_Bullet.transform.position;
                posZ.z = m_Bullet.BulletItem.moveParam[2];
                m_Bullet.transform.position = posZ;
            }
        }
    }
}
