/*
 * Keeps a monster circling its target by chasing random points around it. Each point is picked
 * inside a circle of radius m_RandomFarDis around the locked object. A new point is chosen when
 * m_Interval seconds pass or when the monster comes within the near distance of the current point.
 * With no living lock object, the monster stands still, and this skill never calls ReleaseSkillEnd
 * itself.
 */
using System;
using DG.Tweening;
using UnityEngine;
using MELVILIX.Skill;

namespace MELVILIX.Skill
{
    public class DYAIRoundRunSkill : DYAISkillBase
    {
        private float m_RandomNearDis;
        private float m_RandomFarDis;
        private float m_Interval = 5f;
        private float m_LastRandom = 0;
        private Vector3 m_PursuePosition;
        private float m_NearDis;
    
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster,DYAISkillNItem aiSkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, aiSkillItem);

            ParseSkillParam(0, out float p0, 1f);
            ParseSkillParam(1, out float p1, 10f);
            // The first two params may come in either order, because Min and Max sort them; 10 and
            // 3 become near 3 and far 10.
            m_RandomNearDis = Mathf.Min(p0, p1);
            m_RandomFarDis = Mathf.Max(p0, p1);
            // The near distance is stored squared so it can be compared with sqrMagnitude; a near
            // distance of 3 gives 9.
            m_NearDis = (Vector3.up * m_RandomNearDis).sqrMagnitude;
            ParseSkillParam(2, out m_Interval, 5f);
        }
    
        public override void Enter()
        {
            base.Enter();

            var lockObj = m_AIMgr.GetLockObj();
            if (lockObj && lockObj.Live)
            {
                RandomPursuePos(lockObj);
            }
        }
    
        public override void DUpdate(float dt)
        {
            var lockObj = m_AIMgr.GetLockObj();
            if (lockObj && lockObj.Live)
            {
                m_LastRandom += dt;
                if (m_LastRandom > m_Interval)
                {
                    RandomPursuePos(lockObj);
                }

                var pos = m_Monster.GetPos();
                var dir = m_PursuePosition - pos;
                var distance = dir.sqrMagnitude;
                // Near means close to the chosen point, not to the target; the monster then picks
                // a fresh point and heads for it in the same frame.
                if (distance <= m_NearDis)
                {
                    RandomPursuePos(lockObj);
                    dir = m_PursuePosition - pos;
                    distance = dir.sqrMagnitude;
                }
                if (distance > 0)
                {
                    m_Monster.Move(dir, 1f);
                }
                else
                {
                    m_Monster.Move(Vector3.zero, 0f);
                }
            }
            else
            {
                m_Monster.Move(Vector3.zero, 0f);
            }
        }
    
        public override void Exit()
        {
            base.Exit();
        }
    
        private void RandomPursuePos(DYLockObj lockObj)
        {
            // insideUnitCircle scaled by the far distance puts the point anywhere within that
            // radius of the target, including very close to it.
            var randomCircle = UnityEngine.Random.insideUnitCircle * m_RandomFarDis;
            var pos = lockObj.GetPos();
            pos.x += randomCircle.x;
            pos.y += randomCircle.y;
            // z is forced to 0 so the point stays in the 2D plane.
            pos.z = 0;
            m_PursuePosition = pos;
            m_LastRandom = 0;
        }
    }
}
