/*
 * Holds one skill instance per ID in the monster config's skill list, built by reflection from
 * each skill's skillType, with a countdown list at matching indices. Init replaces the starting
 * countdowns with a random value between 0.8 and 1.5 times each skill's skillCd. Every update all
 * countdowns drop by dt; unless the state machine is already in a skill state, the first ready
 * skill in list order whose condition matches is started and given a fresh random countdown.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAISkillMgr : IDYDestroy, IDYUpdate
    {
        private DYAIMgr m_AIMgr;
        private DYAIMonster m_AIMonster;

        private List<DYAISkillBase> m_Skills;
        /// <summary>
        /// Index i is the time left for skill i; it keeps going below zero while a ready skill
        /// waits.
        /// </summary>
        private List<float> m_CountDown = new List<float>();

        public DYAISkillMgr(DYAIMgr aiMgr, DYAIMonster aiMonster)
        {
            m_AIMgr = aiMgr;
            m_AIMonster = aiMonster;
            m_Skills = new List<DYAISkillBase>(aiMonster.MonsterItem.skill.Length);

            foreach (var skillID in aiMonster.MonsterItem.skill)
            {
                var skillItem = Global.gApp.gGameData.AISkillN.Get(skillID);
                // Placeholder value until Init randomizes it.
                m_CountDown.Add(skillItem.skillCd);
                m_Skills.Add(CreatSkill(skillItem));
            }
        }

        public void Init()
        {
            ReSetCd();
        }

        private void ReSetCd()
        {
            for (int i = 0; i < m_Skills.Count; i++)
            {
                var skill = m_Skills[i];
                float cd = skill.AISkillItem.skillCd;
                // Float Random.Range, e.g. skillCd 4 gives a value from 3.2 to 6.
                m_CountDown[i] = Random.Range(cd * 0.8f, cd * 1.5f);
            }
        }

        private void CdUpdate(float dt)
        {
            for (int i = 0; i < m_CountDown.Count; i++)
            {
                // Runs before the skill-state check, so cooldowns keep counting while another
                // skill plays.
                m_CountDown[i] -= dt;
            }
        }

        private DYAISkillBase CreatSkill(DYAISkillNItem skillItem)
        {
            // skillType must name a DYAISkillBase class in MELVILIX.Skill. Anything else leaves
            // null here, and SetBaseInfo fails.
            var skill = ReflectionUtil.GetObject("MELVILIX.Skill." + skillItem.skillType) as DYAISkillBase;
            skill.SetBaseInfo(m_AIMgr, this, m_AIMonster, skillItem);
            return skill;
        }

        public void DUpdate(float dt)
        {
            CdUpdate(dt);

            if (m_AIMgr.AIStateMachine.InSkillState())
            {
                return;
            }

            for (int i = 0; i < m_Skills.Count; i++)
            {
                // A ready skill whose condition fails keeps its expired countdown and is checked
                // again next frame; at most one skill starts per update.
                if (m_CountDown[i] <= 0)
                {
                    var skill = m_Skills[i];
                    if (skill.MatchCondition())
                    {
                        float cd = skill.AISkillItem.skillCd;
                        m_CountDown[i] = Random.Range(cd * 0.8f, cd * 1.5f);
                        m_AIMgr.AIStateMachine.UseSkill(skill);
                        break;
                    }
                }
            }
        }

        public void DDestroy()
        {
        }
    }
}
