using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Camera rig of the battle: the rig eases toward the target in x and y and keeps its own z,
    /// so the camera under the pivot keeps its distance.
    /// </summary>
    public class AutoCam : PivotBasedCameraRig
    {
        [SerializeField]
        private float m_MoveSpeed = 3f; // how fast the rig moves to keep up with the target

        protected override void FollowTarget(float deltaTime)
        {
            if (m_Target == null || deltaTime <= 0)
            {
                return;
            }
            Vector3 pos = transform.position;
            Vector3 targetPos = m_Target.position;
            float t = Mathf.Clamp01(deltaTime * m_MoveSpeed);
            transform.position = new Vector3(Mathf.Lerp(pos.x, targetPos.x, t), Mathf.Lerp(pos.y, targetPos.y, t), pos.z);
        }

        /// <summary>
        /// Puts the rig on the target at once, as after the target was moved by hand.
        /// </summary>
        public void ForceUpdateTargetPos(float deltaTime)
        {
            if (m_Target == null)
            {
                return;
            }
            Vector3 targetPos = m_Target.position;
            transform.position = new Vector3(targetPos.x, targetPos.y, transform.position.z);
            m_LastTargetPosition = targetPos;
            FollowTarget(deltaTime);
        }
    }
}
