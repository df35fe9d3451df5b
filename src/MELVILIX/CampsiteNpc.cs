/*
 * Drives a campsite NPC that switches at random between standing, cheering and walking to nearby
 * points, adding its pathfinding components itself. Update counts a timer down and, when it
 * expires or a walk ends, RandomState picks the next state, setting animation, path follower and
 * timer.
 */
using Pathfinding;
using UnityEngine;

namespace MELVILIX
{
    public class CampsiteNpc : MonoBehaviour
    {
        private AILerp m_AiPath;
        private Animator m_Animator;
        private NpcState m_NpcState;

        private float m_StateChangeTime;

        private void Start()
        {
            // Seeker and SimpleSmoothModifier are added so AILerp can request and smooth paths;
            // nothing here references them again.
            gameObject.AddComponent<Seeker>();
            m_AiPath = gameObject.AddComponent<AILerp>();
            gameObject.AddComponent<SimpleSmoothModifier>();
            m_AiPath.enableRotation = true;
            m_AiPath.orientation = OrientationMode.YAxisForward;
            m_Animator = GetComponentInChildren<Animator>();
            m_NpcState = NpcState.Idle;
            // Integer Random.Range excludes the maximum, so the first idle lasts 3 to 9 seconds.
            m_StateChangeTime = Random.Range(3, 10);
        }

        private void Update()
        {
            if (m_NpcState == NpcState.Run)
            {
                m_StateChangeTime -= Time.deltaTime;
                if (!m_AiPath.pathPending)
                {
                    // Once no request is pending, reaching the end or having no path ends the
                    // walk; otherwise the 20-second timer ends it.
                    if (m_AiPath.reachedEndOfPath || !m_AiPath.hasPath)
                    {
                        RandomState();
                        return;
                    }
                }
                if (m_StateChangeTime <= 0)
                {
                    RandomState();
                }
            }
            else
            {
                m_StateChangeTime -= Time.deltaTime;
                if (m_StateChangeTime <= 0)
                {
                    RandomState();
                }
            }
        }

        public void RandomState()
        {
            // Casts 1, 2 or 3, since the integer maximum is exclusive; the current state can be
            // picked again.
            SetNpcState((NpcState) Random.Range(1, 4));
        }

        void SetNpcState(NpcState npcState)
        {
            m_NpcState = npcState;
            if (m_NpcState == NpcState.Idle)
            {
                m_AiPath.enabled = false;
                m_StateChangeTime = Random.Range(3, 10);
                m_Animator.Play("idle");
            }
            else if (m_NpcState == NpcState.Cheer)
            {
                m_AiPath.enabled = false;
                m_StateChangeTime = Random.Range(3, 10);
                m_Animator.Play("cheer");
            }
            else if (m_NpcState == NpcState.Run)
            {
                m_Animator.Play("run");
                m_AiPath.enabled = true;
                m_AiPath.destination = PickRandomPoint();
                m_StateChangeTime = 20;
            }
        }
        
        private Vector3 PickRandomPoint() {
            // Offset of up to 10 units, flattened onto the XY plane by zeroing z.
            Vector3 point = Random.insideUnitSphere * 10;
            point.z = 0;
            point += m_AiPath.position;
            return point;
        }
    }
}
