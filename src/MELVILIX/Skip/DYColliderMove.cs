/*
 * Bullet behaviour that moves nothing and instead pulses its hit area. The collider stays at its
 * original offset for just over 0.1s, is pushed to a far offset, then returns after
 * m_ClockTimeDtTime. InitOnce records the original offset once, Init restarts the clock with the
 * collider in place, and the bullet is recycled after LiveTime.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYColliderMove : DYBaseMove
    {
        /// <summary>
        /// Far offset that parks the collider out of reach; assigning it to the 2D offset keeps
        /// only x and y.
        /// </summary>
        private static Vector3 MovePos = new Vector3(0f, 9000f, 0f);
        private float m_ClockTime;
        private float m_ClockTimeDtTime = 1f;
        private Collider2D m_Collider2D;
        private Vector3 m_ColliderOriPos;
        private bool m_InOriPos;

        private void FarAway()
        {
            this.m_InOriPos = false;
            this.m_Collider2D.offset = MovePos;
        }

        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                if (m_CurTime <= m_Bullet.LiveTime)
                {
                    this.m_ClockTime += dt;
                    if (this.m_InOriPos)
                    {
                        if (this.m_ClockTime > 0.1f)
                        {
                            this.FarAway();
                            // Subtracting instead of zeroing carries the overshoot forward; with
                            // dt 0.05 the collider leaves at 0.15s and returns 0.95s later.
                            this.m_ClockTime -= 0.1f;
                        }
                    }
                    else if (this.m_ClockTime >= this.m_ClockTimeDtTime)
                    {
                        this.m_ClockTime -= this.m_ClockTimeDtTime;
                        this.ResetPos();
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
            this.m_ClockTime = 0f;
            this.ResetPos();
        }

        protected override void InitOnce()
        {
            this.m_Collider2D = base.m_Bullet.Collider2D;
            this.m_ColliderOriPos = this.m_Collider2D.offset;
            this.m_ClockTimeDtTime = 1f;
            base.InitOnce();
        }

        private void ResetPos()
        {
            this.m_InOriPos = true;
            this.m_Collider2D.offset = this.m_ColliderOriPos;
        }
    }
}
