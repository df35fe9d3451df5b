/*
 * Adds movement and timed spawning to attacking bullets. DUpdate drives the assigned DYBaseMove
 * mover and, when externTimeBullet is configured, spawns extra bullets at a fixed interval while
 * the bullet is awake. The Set methods pass their path targets to the mover, which SetMoveMode
 * must have created first; without a mover they do nothing.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYTrackBullet : DYAtkBullet
    {
        public Skip.DYBaseMove BulletMove;

        float m_TimeBulletTime;
        float m_TimeBulletDt;
        bool m_HasTimeBullet;

        /// <summary>
        /// externTimeBullet is [interval, starting timer, bullet ids...]. With fewer than 3 entries
        /// the timed spawn stays off for this firing.
        /// </summary>
        public override void Init(Transform firePoint, float dtAngleZ = 0, float offset = 0)
        {
            base.Init(firePoint, dtAngleZ, offset);
            InitBullet(firePoint, dtAngleZ, offset);
            m_HasTimeBullet = false;
            if (BulletItem.externTimeBullet.Length >= 3)
            {
                m_TimeBulletDt = (float)BulletItem.externTimeBullet[0];
                // The timer starts from entry 1, so [0.5, 0.5, 101] spawns 101 on the first update
                // and then every 0.5 seconds.
                m_TimeBulletTime = (float)BulletItem.externTimeBullet[1];
                m_HasTimeBullet = true;
            }
            
        }


        public override void DUpdate(float dt)
        {
            if (Sleep == false)
            {
                if (m_HasTimeBullet)
                {
                    m_TimeBulletTime += dt;
                    if (m_TimeBulletTime >= m_TimeBulletDt)
                    {
                        // Subtracting keeps the overshoot. At most one round is spawned per update
                        // even if dt spans several intervals.
                        m_TimeBulletTime -= m_TimeBulletDt;
                        // Every id from index 2 on is spawned at this bullet's position and
                        // heading (angle 0).
                        for (int i = 2; i < BulletItem.externTimeBullet.Length; i++)
                        {
                            int timeBulletId = EZMath.IDDoubleToInt(BulletItem.externTimeBullet[i]);
                            AddBulletImp(base.transform, timeBulletId, 0);
                        }
                    }
                }

                if (BulletMove != null)
                {
                    BulletMove.DUpdate(dt);
                }
            }
        }

        public void SetBezierPosByUp(Vector3 endPos, float minHeight, float maxHeight)
        {
            BulletMove?.SetBezierPosByUp(endPos, minHeight, maxHeight);
        }

        public void SetBezierPosByConllerPos(Vector3 endPos, Vector3 contrllerPos)
        {
            BulletMove?.SetBezierPosByConllerPos(endPos, contrllerPos);
        }

        public virtual void SetLerpPos(Vector3 startVec, Vector3 endPos)
        {
            BulletMove?.SetLerpPos(startVec, endPos);
        }
        
        public virtual void SetTargetPos(Vector3 endPos)
        {
            BulletMove?.SetTargetPos(endPos);
        }

        /// <summary>
        /// Sets LiveTime from the flat xy distance: 10 units at speed 5 gives 2 seconds. A speed of
        /// 0 or less leaves LiveTime as it was.
        /// </summary>
        public virtual void SetLerpPosCalcLiveTimeBySpeed(Vector3 startVec, Vector3 endPos)
        {
            if (BulletMove != null)
            {
                BulletMove.SetLerpPos(startVec, endPos);
                if (Speed > 0)
                {
                    Vector3 dt = endPos - startVec;
                    dt.z = 0;
                    LiveTime = (dt.magnitude / Speed);   
                }
            }
        }

        public void SetMoveMode(string moveType)
        {
            // The mover is built once by class name in the MELVILIX.Skip namespace and kept across
            // pool reuse; Init runs on every call.
            if (string.IsNullOrEmpty(moveType) == false && BulletMove == null)
            {
                BulletMove =
                    ReflectionUtil.GetObject("MELVILIX.Skip." + moveType) as MELVILIX.Skip.DYBaseMove;
            }

            if (BulletMove != null)
            {
                BulletMove.Init(this);
            }
        }

        /// <summary>
        /// Restarts only the mover's timer; the LiveTime property is unchanged. TryBounce calls
        /// this after each bounce.
        /// </summary>
        public void ResetLiveTime()
        {
            BulletMove?.ResetTime();
        }
    }
}
