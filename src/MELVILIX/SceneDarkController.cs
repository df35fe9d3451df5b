using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// Night mode of a pass: the scene is dark except for a circle of viewRange around the hero
    /// it sits on. SetNightModeActive switches the dark layer for the whole scene; each frame the
    /// light circle follows the hero.
    /// </summary>
    public class SceneDarkController : MonoBehaviour
    {
        public static bool NightModeActive { get; private set; }

        private float m_ViewRange;
        private Vector3 m_LightCenter;

        public static void SetNightModeActive(bool active)
        {
            NightModeActive = active;
        }

        public void StartNightMode(float viewRange)
        {
            m_ViewRange = viewRange;
            m_LightCenter = transform.position;
            SetNightModeActive(true);
        }

        public void SetViewRange(float viewRange)
        {
            m_ViewRange = viewRange;
        }

        public void EndNightMode()
        {
            SetNightModeActive(false);
        }

        public void DUpdate(float dt)
        {
            if (NightModeActive)
            {
                m_LightCenter = transform.position;
            }
        }
    }
}
