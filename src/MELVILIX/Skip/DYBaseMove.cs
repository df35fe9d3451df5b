/*
 * The base for bullet movement strategies that a DYTrackBullet updates each frame. Init binds the
 * strategy to a bullet, resets its timer and copies the bullet's speed. InitOnce runs only on the
 * first Init, so a reused strategy instance does its one-time setup only once. Subclasses store
 * start, end and control points and sample a quadratic Bezier through GetBezierPoint. The lerp,
 * target and Bezier setters are empty or plain stores here, for subclasses to override.
 */
using UnityEngine;

namespace MELVILIX.Skip
{
    public abstract class DYBaseMove : IDYUpdate
    {
        protected DYTrackBullet m_Bullet;
        protected float m_Speed;
        protected float m_CurTime = 0;
        /// <summary>
        /// Stays true after the first Init, which is what keeps InitOnce from running again when
        /// the instance is reused.
        /// </summary>
        protected bool m_HasInit = false;

        protected Vector3 m_StartPos;
        protected Vector3 m_EndPos;
        protected Vector3 m_ControlPos;

        public virtual void Init(DYTrackBullet bullet)
        {
            m_Bullet = bullet;
            m_CurTime = 0;
            m_Speed = bullet.Speed;
            if (!m_HasInit)
            {
                m_HasInit = true;
                InitOnce();
            }
        }

        protected virtual void InitOnce()
        {
        }

        public abstract void DUpdate(float dt);

        public virtual void SetBezierPosByConllerPos(Vector3 endPos, Vector3 contrllerPos)
        { }

        public virtual void SetBezierPosByUp(Vector3 endPos, float minHeight, float maxHeight)
        { }

        public void ResetTime()
        {
            m_CurTime = 0;
        }

        public virtual void SetLerpPos(Vector3 startVec, Vector3 endPos)
        {
            m_StartPos = startVec;
            m_EndPos = endPos;
        }

        public virtual void SetTargetPos(Vector3 endPos)
        { 
        }

        /// <summary>
        /// Subclasses call this to set all three curve points before sampling with GetBezierPoint.
        /// </summary>
        protected void SetBezierPos(Vector3 startPos, Vector3 endPos, Vector3 controlPos)
        {
            m_StartPos = startPos;
            m_EndPos = endPos;
            m_ControlPos = controlPos;
        }

        protected Vector3 GetBezierPoint(float t)
        {
            // Quadratic Bezier: t = 0 gives the start, t = 1 the end, and t = 0.5 gives 0.25 of
            // the start plus 0.5 of the control plus 0.25 of the end. Values of t above 1 are not
            // clamped and extrapolate past the end.
            return Mathf.Pow(1 - t, 2) * m_StartPos + 2 * (1 - t) * t * m_ControlPos + Mathf.Pow(t, 2) * m_EndPos;
        }
    }

}
