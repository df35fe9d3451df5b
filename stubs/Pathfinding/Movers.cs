// Stand-in for the A* Pathfinding Project plug-in (namespace Pathfinding): the movers AIPath and
// AILerp, with the Seeker and SimpleSmoothModifier that sit beside them. A path is the straight
// line to the destination: a new destination is searched on the next frame of the engine loop,
// then each frame the mover steps toward it at maxSpeed.
using System.Collections.Generic;
using Pathfinding.Util;
using UnityEngine;

namespace Pathfinding
{
    /// <summary>What the two movers share.</summary>
    public abstract class AIBase : MonoBehaviour
    {
        private static readonly List<AIBase> Movers = new List<AIBase>();
        private static bool subscribed;

        public float maxSpeed = 5f;
        public float endReachedDistance = 0.2f;
        public bool enableRotation = true;
        public float rotationSpeed = 360f;
        public OrientationMode orientation = OrientationMode.ZAxisForward;
        public CloseToDestinationMode whenCloseToDestination = CloseToDestinationMode.Stop;

        private Vector3 dest = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
        private bool registered;

        /// <summary>Where the mover heads; a new one is searched on the next frame.</summary>
        public Vector3 destination
        {
            get => dest;
            set
            {
                dest = value;
                if (float.IsInfinity(value.x))
                {
                    hasPath = false;
                    return;
                }
                pathPending = true;
                var seeker = GetComponent<Seeker>();
                if (seeker != null)
                {
                    seeker.pending = true;
                }
                Register();
            }
        }

        /// <summary>True from a new destination until its path is found.</summary>
        public bool pathPending { get; private set; }

        public bool hasPath { get; private set; }

        /// <summary>True once within endReachedDistance of the end of the current path.</summary>
        public bool reachedEndOfPath { get; private set; }

        public Vector3 position => transform.position;

        /// <summary>The velocity the mover wants this frame (zero when stopped or arrived).</summary>
        public Vector3 desiredVelocity { get; private set; }

        private void Register()
        {
            if (registered)
            {
                return;
            }
            registered = true;
            if (!subscribed)
            {
                subscribed = true;
                EngineLoop.Tickers += Tick;
            }
            Movers.Add(this);
        }

        private void OnDestroy()
        {
            Movers.Remove(this);
        }

        private static void Tick()
        {
            foreach (var mover in Movers.ToArray())
            {
                if (mover == null)
                {
                    Movers.Remove(mover);
                    continue;
                }
                if (mover.enabled && mover.gameObject.activeInHierarchy)
                {
                    mover.Step(Time.deltaTime);
                }
            }
        }

        private void Step(float dt)
        {
            if (pathPending)
            {
                pathPending = false;
                hasPath = true;
                var seeker = GetComponent<Seeker>();
                if (seeker != null)
                {
                    seeker.pending = false;
                }
            }
            if (!hasPath)
            {
                desiredVelocity = Vector3.zero;
                return;
            }

            Vector3 from = transform.position;
            Vector3 offset = MovementPlane.Flatten(dest - from, orientation);
            float distance = offset.magnitude;
            reachedEndOfPath = distance <= endReachedDistance;
            bool stop = distance <= 0.0001f
                || (reachedEndOfPath && whenCloseToDestination == CloseToDestinationMode.Stop);
            if (stop || maxSpeed <= 0f)
            {
                desiredVelocity = Vector3.zero;
                return;
            }

            Vector3 direction = offset / distance;
            desiredVelocity = direction * maxSpeed;
            float step = Mathf.Min(maxSpeed * dt, distance);
            transform.position = from + direction * step;
            if (enableRotation)
            {
                transform.rotation = MovementPlane.Facing(direction, orientation);
            }
            reachedEndOfPath = distance - step <= endReachedDistance;
        }
    }

    /// <summary>Mover that follows its path with steering (here: straight at maxSpeed).</summary>
    public class AIPath : AIBase
    {
        public float radius = 0.5f;
        public float height = 2f;
        public float slowdownDistance = 0.6f;
        public bool slowWhenNotFacingTarget = true;
        public float pickNextWaypointDist = 2f;
        public float repathRate = 0.5f;

        /// <summary>Velocity on the movement plane, as the avoidance controller hands it over.</summary>
        public Vector2 velocity2D;

        /// <summary>Whether the game's pathing check is skipped for this mover.</summary>
        internal bool ignoreCheck;

        /// <summary>Turns off the game's pathing check for this mover.</summary>
        public void SetIngoreCheckTrue()
        {
            ignoreCheck = true;
        }
    }

    /// <summary>Mover that moves along its path at a fixed speed.</summary>
    public class AILerp : AIBase
    {
        public AILerp()
        {
            maxSpeed = 3f;
        }
    }

    /// <summary>Searches paths for the mover on the same GameObject.</summary>
    public class Seeker : MonoBehaviour
    {
        public bool drawGizmos = true;

        internal bool pending;

        /// <summary>True when no path request is waiting.</summary>
        public bool IsDone()
        {
            return !pending;
        }
    }

    /// <summary>Smooths found paths (a straight path needs none).</summary>
    public class SimpleSmoothModifier : MonoBehaviour
    {
        public float maxSegmentLength = 2f;
        public int iterations = 2;
    }
}

namespace Pathfinding.Util
{
    /// <summary>Plane math for the movers: 2D movers (Y forward) move on XY, 3D ones on XZ.</summary>
    internal static class MovementPlane
    {
        internal static Vector3 Flatten(Vector3 v, OrientationMode orientation)
        {
            return orientation == OrientationMode.YAxisForward ? new Vector3(v.x, v.y, 0f) : new Vector3(v.x, 0f, v.z);
        }

        internal static Quaternion Facing(Vector3 direction, OrientationMode orientation)
        {
            if (orientation == OrientationMode.YAxisForward)
            {
                float angle = Mathf.Atan2(-direction.x, direction.y) * Mathf.Rad2Deg;
                return Quaternion.Euler(0f, 0f, angle);
            }
            return Quaternion.LookRotation(direction, Vector3.up);
        }
    }
}
