using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// A monster spawn point carried with the camera. It can be used while it does not sit on the
    /// static map (walls, blocks), so spawned monsters never start inside them.
    /// </summary>
    public class DYBornTrigger : MonoBehaviour
    {
        [SerializeField]
        private float m_Radius = 0.4f; // the same probe size DYBattleUtils uses for free points

        /// <summary>
        /// True when no static map collider overlaps the point.
        /// </summary>
        public bool GetIsOutMap()
        {
            return Physics2D.OverlapCircle(transform.position, m_Radius, BattleConfig.StaticMapMask) == null;
        }
    }
}
