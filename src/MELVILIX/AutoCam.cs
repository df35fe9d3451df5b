using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// The battle camera rig on CameraCtrlNode: it keeps the target in the middle of the view,
    /// moving in x and y and keeping its own z.
    /// </summary>
    public class AutoCam : PivotBasedCameraRig
    {
        protected override void FollowTarget(float deltaTime)
        {
            if (m_Target == null)
            {
                return;
            }
            Vector3 targetPos = m_Target.position;
            targetPos.z = transform.position.z;
            transform.position = targetPos;
            m_LastTargetPosition = m_Target.position;
        }

        /// <summary>
        /// Moves to the target at once, e.g. after the target was placed somewhere new.
        /// </summary>
        public void ForceUpdateTargetPos(float deltaTime)
        {
            FollowTarget(deltaTime);
        }
    }
}
