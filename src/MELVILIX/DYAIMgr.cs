/*
 * Ties one monster to a state machine and a skill manager. The constructor builds both and gives
 * each a back-reference to this manager. Init must run before the first DUpdate: it initialises
 * skills and then puts the state machine into its default state. Each tick advances skills before
 * states.
 */
using MELVILIX.Skill;
using UnityEngine;

namespace MELVILIX
{
    public class DYAIMgr : IDYDestroy, IDYUpdate
    {
        public DYAIStateMachine AIStateMachine { get; private set; }
        public DYAISkillMgr AISkillMgr { get; private set; }

        private DYAIMonster m_AIMonster;

        public DYAIMgr(DYAIMonster monster)
        {
            m_AIMonster = monster;
            AIStateMachine = new DYAIStateMachine(this, monster);
            AISkillMgr = new DYAISkillMgr(this, monster);
        }

        public void Init()
        {
            AISkillMgr.Init();
            AIStateMachine.ChangeToDefaultState();
        }

        public void DUpdate(float dt)
        {
            AISkillMgr.DUpdate(dt);
            AIStateMachine.DUpdate(dt);
        }
        
        //获取action用的对象
        public DYLockObj GetLockObj()
        {
            // Every AI managed this way targets the current battle scene's hero.
            return Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
        }

        public void AIDeadth()
        {
            AIStateMachine.ChangeState(DYAIStateType.Deadth);
        }

        public void DDestroy()
        {
        }
    }
}
