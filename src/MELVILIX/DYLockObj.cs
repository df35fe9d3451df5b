/*
 * Base for scene objects that can be locked onto. Live is switched only through LockObjLive and
 * LockObjDeadth, with Destroy calling the latter, and CanBeSelected returns Live by default.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYLockObj : DYSceneObj
    {
        // mono生命周期仍然有效
        public bool InCameraView { get; set; } = false;
        public bool Live { get; private set; } = false;
        /// <summary>
        /// Stays -1 until SetGuid is called.
        /// </summary>
        protected int m_Guid = -1;

        public void SetGuid(int guid)
        {
            m_Guid = guid;
        }

        public int GetGuid()
        {
            return m_Guid;
        }

        protected virtual void LockObjLive()
        {
            Live = true;
        }

        protected void LockObjDeadth()
        {
            Live = false;
        }

        public virtual bool CanBeSelected()
        {
            return Live;
        }

        public virtual float GetScale()
        {
            return 1f;
        }

        // Destroy意味着物体已经被摧毁
        protected virtual void Destroy()
        {
            LockObjDeadth();
        }
    }
}
