/*
 * Forwards Unity's renderer visibility callbacks to the DYAIMonster found on this object or a
 * parent at Start, setting its InCameraView flag; if no monster is found, both callbacks do
 * nothing.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYVisibleListener : MonoBehaviour
    {
        private DYAIMonster m_Monster;
        private void Start()
        {
            m_Monster = GetComponentInParent<DYAIMonster>();
        }

        private void OnBecameVisible()
        {
            if (m_Monster != null)
                m_Monster.InCameraView = true;
        }

        private void OnBecameInvisible()
        {
            if (m_Monster != null)
                m_Monster.InCameraView = false;
        }
    }
}
