/*
 * Homing bullet motion: while a locked object is live, each frame turns the bullet's up axis
 * toward it in the XY plane and moves forward. Otherwise the frame searches for a new lock without
 * moving. The bullet is recycled after LiveTime.
 */
namespace MELVILIX.Skip
{
    using UnityEngine;

    public class DYLockToTargetMove : DYBaseMove
    {
        private DYLockObj m_LockTsf;

        public override void DUpdate(float dt)
        {
            if (!m_Bullet.Sleep)
            {
                m_CurTime += dt;
                if (m_CurTime <= m_Bullet.LiveTime)
                {
                    if (m_Speed > 0f)
                    {
                        if ((m_LockTsf != null) && m_LockTsf.Live)
                        {
                            Vector3 to = m_LockTsf.transform.position - m_Bullet.transform.position;
                            to.z = 0f;
                            // The lerp factor is 3*dt; e.g. at dt 0.02 up moves 6% of the way
                            // toward the flattened offset vector.
                            m_Bullet.transform.up = Vector3.Lerp(m_Bullet.transform.up, to, 3f * dt);
                            m_Bullet.transform.Translate((Vector3.up * m_Speed) * dt, Space.Self);
                        }
                        else
                        {
                            this.FindLockTsf();
                        }
                    }
                }
                else
                {
                    m_Bullet.RecycleBullet(RecycleReason.TimeOver);
                }
            }
        }

        private void FindLockTsf()
        {
            // Tries each moveParam value in order and keeps the first non-null result. If none is
            // found, the lock stays null and the search repeats next frame.
            foreach (float num in this.m_Bullet.BulletItem.moveParam)
            {
                this.m_LockTsf = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.FingSingleGo(this.m_Bullet.transform.position, num);
                if (this.m_LockTsf != null)
                {
                    return;
                }
            }
        }

        public override void Init(DYTrackBullet bullet)
        {
            base.Init(bullet);
            this.m_LockTsf = null;
        }
    }
}
