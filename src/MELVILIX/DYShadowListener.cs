/*
 * Mirrors this object's renderer visibility into the InShadowView flag of the DYAIMonster found on
 * this object or its parents. Unity sends these callbacks only to objects that have a Renderer.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DYShadowListener : MonoBehaviour
    {
        [SerializeField]
        GameObject m_SkineNode;

        DYAIMonster m_Monster;

        private void Start()
        {
            m_Monster = gameObject.GetComponentInParent<DYAIMonster>();

            // Only monsters outside the camera view start hidden, and otherwise the flag keeps its
            // value until a callback arrives.
            if (m_Monster != null && !m_Monster.InCameraView)
            {
                m_Monster.InShadowView = false;
            }
        }

        private void OnBecameVisible()
        {
            if (m_Monster != null)
            {
                m_Monster.InShadowView = true;
            }
        }

        private void OnBecameInvisible()
        {
            if (m_Monster != null)
            {
                m_Monster.InShadowView = false;
            }
        }
    }
}
