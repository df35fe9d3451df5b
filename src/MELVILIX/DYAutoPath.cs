/*
 * Pathfinding for one monster, built on an AIPath, RVOController and SimpleSmoothModifier from the
 * A* Pathfinding library. InitAutoPath adds and configures the components, and StartAutoPath and
 * ExitAutoPath turn them on and off around a chase. UpdateTarget, called each frame, moves the
 * destination and turns the monster along the planned velocity.
 */
using Pathfinding;
using Pathfinding.RVO;
using UnityEngine;

namespace MELVILIX
{
    public class DYAutoPath
    {
        private AIPath m_AiPath;
        private RVOController m_RvoController;
        private Seeker m_Seeker;
        private SimpleSmoothModifier m_SimpleSmooth;
        private DYAIMonster m_AIMonster;
        private float m_RotationSpeed = 360f;

        public void InitAutoPath(DYAIMonster AIMonster)
        {
            this.m_AIMonster = AIMonster;
            // Each call adds new components to the monster, so it runs once per monster.
            m_RvoController = this.m_AIMonster.gameObject.AddComponent<RVOController>();
            m_RvoController.agentTimeHorizon = 0.4f;
            m_RvoController.obstacleTimeHorizon = 0.6f;
            m_RvoController.collidesWith = RVOLayer.DefaultAgent;
            m_RvoController.maxNeighbours = 2;
            m_RvoController.locked = false;

            m_AiPath = this.m_AIMonster.gameObject.AddComponent<AIPath>();
            m_AiPath.SetIngoreCheckTrue();
            var collider2d = this.m_AIMonster.gameObject.GetComponent<CircleCollider2D>();
            if (collider2d != null)
            {
                // The path radius matches the CircleCollider2D when there is one, otherwise 1.5.
                m_AiPath.radius = collider2d.radius;
            }
            else
            {
                m_AiPath.radius = 1.5f;
            }

            m_AiPath.height = 1f;
            m_AiPath.slowdownDistance = 0;
            m_AiPath.enableRotation = true;
            // Some fields are set twice; the later line wins, so rotation stays disabled and the
            // agent stops near the destination.
            m_AiPath.orientation = OrientationMode.YAxisForward;
            m_AiPath.slowWhenNotFacingTarget = false;
            m_AiPath.whenCloseToDestination = CloseToDestinationMode.ContinueToExactDestination;
            m_AiPath.rotationSpeed = m_RotationSpeed;
            m_AiPath.enableRotation = false;
            m_AiPath.pickNextWaypointDist = 1;
            m_AiPath.repathRate = 0.2f;
            m_AiPath.whenCloseToDestination = Pathfinding.CloseToDestinationMode.Stop;

            m_SimpleSmooth = this.m_AIMonster.gameObject.AddComponent<SimpleSmoothModifier>();
            m_SimpleSmooth.maxSegmentLength = 0.3f;
            m_SimpleSmooth.iterations = 2;

            // The Seeker is fetched, not added, so it must already be on the monster's GameObject.
            m_Seeker = this.m_AIMonster.GetComponent<Seeker>();
            m_Seeker.drawGizmos = true;

            m_AiPath.velocity2D = m_RvoController.velocity;
        }

        public void StartAutoPath(float disOffset, float maxSpeed)
        {
            m_AiPath.maxSpeed = maxSpeed;
            m_AiPath.enabled = true;
            m_RvoController.enabled = true;
            m_AiPath.endReachedDistance = disOffset;
        }

        public void UpdateTarget(float dt, DYLockObj lockObj, float speed)
        {
            // The destination is changed only when the Seeker has no path search running, so
            // frequent target moves don't restart searches still in progress.
            if (m_Seeker.IsDone())
            {
                m_AiPath.destination = lockObj.transform.position;
            }

            m_AiPath.maxSpeed = speed;

            if (m_AiPath.desiredVelocity.sqrMagnitude > 0)
            {
                // Vector3.Lerp clamps t to 1: at dt 0.033 the facing moves 66% toward the desired
                // velocity, and at dt 0.05 or more it snaps fully.
                this.m_AIMonster.SetForward(Vector3.Lerp(
                    this.m_AIMonster.RotateNode.up, m_AiPath.desiredVelocity,
                    dt * 20));
            }
        }

        public void PauseSpeed()
        {
            this.m_AiPath.maxSpeed = 0;
        }

        public void ExitAutoPath()
        {
            // Speed goes to zero, both components are disabled and the arrival distance is reset
            // to 1 until the next StartAutoPath.
            m_AiPath.maxSpeed = 0;
            m_AiPath.enabled = false;
            m_RvoController.enabled = false;
            m_AiPath.endReachedDistance = 1f;
        }
    }
}
