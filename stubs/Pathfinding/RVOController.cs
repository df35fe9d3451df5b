// Stand-in for the A* Pathfinding Project plug-in (namespace Pathfinding.RVO): the local avoidance
// agent. It keeps its settings; the movers here do no crowd avoidance, so its velocity stays zero.
using UnityEngine;

namespace Pathfinding.RVO
{
    public class RVOController : MonoBehaviour
    {
        public float agentTimeHorizon = 2f;
        public float obstacleTimeHorizon = 2f;
        public RVOLayer collidesWith = (RVOLayer)(-1);
        public int maxNeighbours = 10;
        public bool locked;

        /// <summary>The avoidance velocity computed for the agent.</summary>
        public Vector3 velocity => Vector3.zero;
    }
}
