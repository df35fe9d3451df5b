/*
 * Wraps one DYAISkillBase as a state, passing Enter, Exit and per-frame updates to it. The skill
 * calls UseSkillEnd when done, and the state machine then returns to the default state.
 */
using MELVILIX.Skill;

namespace MELVILIX
{
    public class DYAISkillState : DYAIStateBase
    {
        private DYAISkillBase m_CurSkill;

        /// <summary>
        /// Must run before the state is entered, because EnterImp calls m_CurSkill.Enter; it also
        /// gives the skill this state so it can report its end.
        /// </summary>
        public void SetCurSkill(DYAISkillBase skillBase)
        {
            m_CurSkill = skillBase;
            skillBase.SetExcuteState(this);
        }

        public void UseSkillEnd(DYAISkillBase dyaiSkillBase)
        {
            this.m_AIStateMachine.ExitSkill();
        }

        protected override void EnterImp()
        {
            this.m_CurSkill.Enter();
        }

        protected override void ExitImp()
        {
            this.m_CurSkill.Exit();
        }

        protected override void RUpdate(float dt)
        {
            this.m_CurSkill.DUpdate(dt);
        }
    }
}
