using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Base of the camera rigs: holds the followed target and, while there is one, asks the rig to
    /// follow it every frame after the target has moved.
    /// </summary>
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
        [SerializeField]
        protected Transform m_Target;   // the object to follow

        public Transform Target
        {
            get { return m_Target; }
        }

        protected abstract void FollowTarget(float deltaTime);

        public virtual void SetTarget(Transform newTransform)
        {
            m_Target = newTransform;
        }

        protected virtual void LateUpdate()
        {
            if (m_Target != null)
            {
                FollowTarget(BaseScene.GetDtTime());
            }
        }
    }
}
