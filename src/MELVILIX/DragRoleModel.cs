using UnityEngine;
using UnityEngine.EventSystems;

namespace MELVILIX
{
    /// <summary>
    /// Drag area over a shown model: a horizontal drag turns m_MainNode (set by the panel) about
    /// its vertical axis.
    /// </summary>
    public class DragRoleModel : MonoBehaviour, IDragHandler
    {
        public Transform m_MainNode;

        [SerializeField]
        private float m_RotateSpeed = 0.5f; // degrees per pixel dragged

        public void OnDrag(PointerEventData eventData)
        {
            if (m_MainNode == null)
            {
                return;
            }
            Vector3 angles = m_MainNode.localEulerAngles;
            angles.y -= eventData.delta.x * m_RotateSpeed;
            m_MainNode.localEulerAngles = angles;
        }
    }
}
