using UnityEngine;

namespace MELVILIX
{
    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        // This script is designed to be placed on the root object of a camera rig,
        // comprising 3 gameobjects, each parented to the next:

        // 	Camera Rig
        // 		Pivot
        // 			Camera

        protected Transform m_Cam;                  // the transform of the camera
        protected Transform m_Pivot;                // the point at which the camera pivots around
        protected Vector3 m_LastTargetPosition;

        public override void SetTarget( Transform newTransform )
        {
            base.SetTarget( newTransform );
            
            // The camera is looked up on every SetTarget call and its parent is used as the pivot,
            // so the rig must keep Camera directly under Pivot.
            m_Cam = GetComponentInChildren<Camera>().transform;
            m_Pivot = m_Cam.parent;
            // Follow the new target at once so the rig does not lag a frame behind it.
            FollowTarget( BaseScene.GetDtTime() );
        }
    }
}
