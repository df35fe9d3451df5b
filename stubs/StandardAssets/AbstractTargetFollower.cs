// Stand-in for Unity Standard Assets' camera base class AbstractTargetFollower (here in the global
// namespace, where the game's camera rig finds it): a behaviour that follows a target transform.
// Subclasses move in FollowTarget, which runs every LateUpdate while there is a target.
using UnityEngine;

public abstract class AbstractTargetFollower : MonoBehaviour
{
    /// <summary>The transform followed.</summary>
    protected Transform m_Target;

    /// <summary>Moves toward the target; deltaTime is the frame's time.</summary>
    protected abstract void FollowTarget(float deltaTime);

    public virtual void SetTarget(Transform newTransform)
    {
        m_Target = newTransform;
    }

    protected virtual void LateUpdate()
    {
        if (m_Target != null && m_Target.gameObject.activeInHierarchy)
        {
            FollowTarget(Time.deltaTime);
        }
    }
}
