// Stand-in for the A* Pathfinding Project plug-in (namespaces Pathfinding, Pathfinding.RVO): the
// settings enums the game names.
namespace Pathfinding
{
    /// <summary>What a mover does once within endReachedDistance of its destination.</summary>
    public enum CloseToDestinationMode
    {
        Stop,
        ContinueToExactDestination,
    }

    /// <summary>Which local axis of a mover points along its way: +Z (3D, moving on XZ) or +Y
    /// (2D, moving on XY).</summary>
    public enum OrientationMode
    {
        ZAxisForward,
        YAxisForward,
    }
}

namespace Pathfinding.RVO
{
    /// <summary>Avoidance layers of RVO agents.</summary>
    [System.Flags]
    public enum RVOLayer
    {
        DefaultAgent = 1 << 0,
    }
}
