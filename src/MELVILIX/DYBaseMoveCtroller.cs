/*
 * Wraps a player's Rigidbody2D and Collider2D to drive 2D movement. Init caches the player and
 * both components, so it must run before any speed or collider call. SetSpeed scales a requested
 * speed by the player's move-speed scale and writes the rigidbody velocity. The buff section keeps
 * a separate stored move speed that SetOriSpeed, ResetCurSpeed and SetCurSpeed adjust and
 * GetMoveSpeed reads.
 */
using UnityEngine;

namespace MELVILIX
{
    public enum MoveCtroller
    {
        AIPlayer, AtkSoldier, ShuaTeamE, Boss, ShuaTeam
    }

    public abstract class DYBaseMoveCtroller
    {
        /// <summary>
        /// Only AIPlayer and AtkSoldier produce a controller; every other value returns null.
        /// </summary>
        public static DYBaseMoveCtroller GetMoveCtroller(MoveCtroller moveCtroller)
        {
            if (moveCtroller == MoveCtroller.AIPlayer) { return new DYAIMoveCtroller(); }
            if (moveCtroller == MoveCtroller.AtkSoldier) { return new DYSoldierMoveCtroller(); }
            return null;
        }

        public float BaseSpeed { get; set; }
        // 刚开始的时候，初始的移动速度（要注意，这个数据只能修改一次（在Create的时候做初始化）
        private float m_OriSpeed = 4.5f;

        public Rigidbody2D MRigidbody2D { get; private set; }
        public Collider2D MCollider2D { get; private set; }
        /// <summary>
        /// Buff-adjusted move speed. SetSpeed never reads it; it is only read back through
        /// GetMoveSpeed.
        /// </summary>
        private float m_MoveSpeed;
        /// <summary>
        /// Magnitude last applied by SetSpeed, reset to zero whenever the body is stopped.
        /// </summary>
        private float m_CurSpeed;

        private BasePlayer m_Player;

        public virtual void Init(BasePlayer lHPlayer)
        {
            // Each Init call resets BaseSpeed to 2.5, overriding any earlier SetBaseSpeed.
            BaseSpeed = 2.5f;

            m_Player = lHPlayer;

            MRigidbody2D = lHPlayer.gameObject.GetComponent<Rigidbody2D>();
            MCollider2D = lHPlayer.gameObject.GetComponent<Collider2D>();
        }

        #region 移动相关控制
        /// <summary>
        /// 该函数返回速度缩放比（true速度/配置表速度）
        /// </summary>
        /// <param name="speedVec"></param>
        /// <param name="speedVal"></param>
        /// <returns></returns>
        public float SetSpeed(Vector3 speedVec, float speedVal = -1)
        {
            // A speed is applied only when speedVal is positive and the direction has an x or y
            // component above 0.001. Otherwise the body is stopped and -1 returned. Example:
            // speedVal 5, scale 1 and BaseSpeed 2.5 give velocity speedVec*5 and return 2. The
            // direction is not normalised here.
            if (speedVal > 0)
            {
                if (Mathf.Abs(speedVec.x) > 0.001f || Mathf.Abs(speedVec.y) > 0.001f)
                {
                    float tv = speedVal * m_Player.GetMoveSpeedScale();
                    m_CurSpeed = tv;
                    SetRigdBodySpeed(speedVec * tv);
                    return tv / BaseSpeed;
                }
            }
            SetRigdBodySpeed(Vector3.zero);
            m_CurSpeed = 0;
            return -1;
        }

        private void SetRigdBodySpeed(Vector3 speed)
        {
            // A body with simulation off gets zero velocity instead of the requested one.
            if (MRigidbody2D.simulated)
            {
                MRigidbody2D.velocity = speed;
            }
            else
            {
                MRigidbody2D.velocity = Vector3.zero;
            }
        }

        public float GetCurSpeed()
        {
            return m_CurSpeed;
        }

        /// <summary>
        /// 通过导航来设置速度。因为导航就算是移动，速度也不会修改成0
        /// </summary>
        /// <param name="speedVec"></param>
        /// <param name="speedVal"></param>
        public void SetSpeedByAgent(Vector3 speedVec, float speedVal)
        {
            // SetSpeed records the speed, and the velocity is then zeroed. GetCurSpeed reports the
            // requested speed while the body itself keeps zero velocity.
            SetSpeed(speedVec, speedVal);
            MRigidbody2D.velocity = Vector3.zero;
        }

        public void SetCollider2DEnable(bool enable)
        {
            MCollider2D.enabled = enable;
            // Disabling also stops the body, because SetSpeed with the default speedVal of -1
            // takes the stop branch.
            if (!enable)
            {
                SetSpeed(Vector3.zero);
            }
        }
        #endregion

        #region BUFF移动速度相关修改

        public void SetOriSpeed(float oriSpeed)
        {
            // Also copies the value into the move speed, so a later ResetCurSpeed restores it.
            m_OriSpeed = oriSpeed;
            SetCurSpeed(m_OriSpeed);
        }

        public void ResetCurSpeed()
        {
            // Restores the value last passed to SetOriSpeed, or 4.5 if that was never called.
            m_MoveSpeed = m_OriSpeed;
        }

        public void SetBaseSpeed(float speed)
        {
            BaseSpeed = speed;
        }

        public void SetCurSpeed(float speed)
        {
            m_MoveSpeed = speed;
        }

        public float GetMoveSpeed()
        {
            return m_MoveSpeed;
        }
        #endregion
    }
}
