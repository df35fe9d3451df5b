/*
 * A monster skill that stops, plays a start animation, then shows a shield object and keeps
 * walking toward its locked target for a set time, then hides the shield and plays a closing
 * animation before ending. Three phases, Start, Play and End, are timed by totalTime[0..2] and
 * animated by animParam[0..2]. DUpdate moves from one phase to the next and sets m_CurTime back to
 * zero at each change. The shield is hidden at setup, when Play ends, and again on Exit.
 */
using DG.Tweening.Core.Easing;
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAIShieldSkill : DYAISkillBase
    {
        float m_CurTime;
        enum SkillStep
        {
            None,
            Start,
            Play,
            End,
        }
        SkillStep m_SkillStep;
        /// <summary>
        /// The fire point's GameObject serves as the shield visual; only its active flag is
        /// toggled.
        /// </summary>
        GameObject m_ShieldTsf;

        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);
            // Hiding the shield right after finding it keeps it invisible until the Play phase
            // turns it on.
            m_ShieldTsf = FindFirePoint().gameObject;
            DisableShield();
        }

        public override void Enter()
        {
            base.Enter();
            m_CurTime = 0;
            m_Monster.MoveStop();
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0]);
            m_SkillStep = SkillStep.Start;
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if(m_SkillStep == SkillStep.Start)
            {
                // The timer restarts at zero on each change, so any overshoot past the threshold
                // is dropped rather than carried into the next phase.
                if(m_CurTime >= AISkillItem.totalTime[0])
                {
                    m_CurTime = 0;
                    m_SkillStep = SkillStep.Play;
                    m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[1]);
                    EnableShield();
                }
            }
            else if(m_SkillStep == SkillStep.Play)
            {
                if(m_CurTime >= AISkillItem.totalTime[1])
                {
                    m_CurTime = 0;
                    m_SkillStep = SkillStep.End;
                    m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[2]);
                    m_Monster.MoveStop();
                    DisableShield();
                }
                else
                {
                    // On every Play frame that does not end the phase, the monster keeps moving
                    // toward the locked target while shielded.
                    m_Monster.MoveToLockObj(0.25f);
                }
            }
            else if(m_SkillStep == SkillStep.End)
            {
                if(m_CurTime >= AISkillItem.totalTime[2])
                {
                    m_CurTime = 0;
                    m_Monster.MoveStop();
                    ReleaseSkillEnd();
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Hiding here as well covers the skill being left during Play, before that phase's own
            // DisableShield call runs.
            DisableShield();
        }

        void EnableShield()
        {
            m_ShieldTsf.SetActive(true);
        }

        void DisableShield()
        {
            m_ShieldTsf.SetActive(false);
        }
    }

}
