// Stand-in for the A* Pathfinding Project plug-in: the scene's AstarPath component (global
// namespace) and its graphs (namespace Pathfinding). The game's scene holds one grid graph, so
// graphs[0] is a GridGraph; Scan lays out its nodes.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public NavGraph[] graphs = { new GridGraph() };

    /// <summary>Rebuilds the given graph.</summary>
    public void Scan(NavGraph graphToScan)
    {
        graphToScan?.ScanInternal();
    }
}

namespace Pathfinding
{
    public abstract class NavGraph
    {
        internal abstract void ScanInternal();
    }

    /// <summary>A grid of width by depth nodes of nodeSize units, centred at center.</summary>
    public class GridGraph : NavGraph
    {
        public Vector3 center;
        public Vector2 unclampedSize = new Vector2(10f, 10f);

        internal int width = 10;
        internal int depth = 10;
        internal float nodeSize = 1f;
        internal int nodeCount;

        public void SetDimensions(int width, int depth, float nodeSize)
        {
            this.width = width;
            this.depth = depth;
            this.nodeSize = nodeSize;
            unclampedSize = new Vector2(width * nodeSize, depth * nodeSize);
        }

        internal override void ScanInternal()
        {
            nodeCount = width * depth;
        }
    }
}
