/*
 * Per-monster AI state machine. It keeps one current state and forwards updates to it. Pursue,
 * BeatBack and Death instances are made on first use and reused; StraightMove and skill states are
 * new on each change. Every switch exits the old state, binds the new one to this machine and then
 * enters it. The default state comes from the monster's wave data.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYAIStateMachine : IDYUpdate
    {
        private DYAIMgr m_AIMgr;
        private DYAIStateBase m_CurAIStateBase;
        private DYAIMonster m_AIMonster;

        private DYAIStateBase m_Pursue;
        private DYAIStateBase m_BeatBack;
        private DYAIStateBase m_Deadth;
        private DYAIStateBase m_StraightMove;

        public DYAIStateMachine(DYAIMgr aiMgr, DYAIMonster monster)
        {
            this.m_AIMonster = monster;
            this.m_AIMgr = aiMgr;
        }

        public void DUpdate(float dt)
        {
            if (m_CurAIStateBase != null)
            {
                m_CurAIStateBase.DUpdate(dt);
            }
        }

        public void BeatBackState(DYAtkBullet AtkBullet)
        {
            if (CanBeatBack())
            {
                var backVal = AtkBullet.GetBeatBackVal();
                if (backVal > 0)
                {
                    // If already knocked back, the same state is reused without a switch, so
                    // SetBeatBackInfo restarts the push.
                    var aiState = m_CurAIStateBase as DYAIBeatBackState;
                    if (aiState == null)
                    {
                        aiState = ChangeState(DYAIStateType.BeatBack) as DYAIBeatBackState;
                    }

                    // 3D rigs are pushed opposite to the monster's facing; with Spine 2D the push
                    // follows the bullet's up direction.
                    if (!Global.UseSpine2D)
                        aiState.SetBeatBackInfo(backVal, -m_AIMonster.RotateNode.up);
                    else
                        aiState.SetBeatBackInfo(backVal, AtkBullet.transform.up);
                }
            }
        }

        public void ExitBeatBackState()
        {
            ChangeToDefaultState();
        }

        public bool InSkillState()
        {
            return m_CurAIStateBase is DYAISkillState;
        }

        /// <summary>
        /// Fails, returning false, while a skill is running; a new skill cannot interrupt the
        /// current one.
        /// </summary>
        public bool UseSkill(MELVILIX.Skill.DYAISkillBase skillBase)
        {
            if (!InSkillState())
            {
                var skillState = new DYAISkillState();
                skillState.SetCurSkill(skillBase);
                ChangeStateImp(skillState);
                return true;
            }

            return false;
        }

        public void ExitSkill()
        {
            ChangeToDefaultState();
        }

        public void ChangeToDefaultState()
        {
            // enemyDefState is cast to DYAIStateType, so the wave data must hold a value
            // ChangeState handles.
            var stateType = (DYAIStateType)m_AIMonster.Wave.WaveData.enemyDefState;
            ChangeState(stateType);
        }

        public DYAIStateBase ChangeState(DYAIStateType stateType)
        {
            DYAIStateBase aiStateBase = null;
            if (stateType == DYAIStateType.Pursue)
            {
                if (m_Pursue == null)
                {
                    m_Pursue = new DYAIPursueState();
                }

                aiStateBase = m_Pursue;
            }
            else if (stateType == DYAIStateType.StraightMove)
            {
                // Unlike the other cases, a new instance is made on every switch.
                m_StraightMove = new DYAIStraightMoveState();
                aiStateBase = m_StraightMove;
            }
            else if (stateType == DYAIStateType.BeatBack)
            {
                if (m_BeatBack == null)
                {
                    m_BeatBack = new DYAIBeatBackState();
                }

                aiStateBase = m_BeatBack;
            }
            else if (stateType == DYAIStateType.Deadth)
            {
                if (m_Deadth == null)
                {
                    m_Deadth = new DYAIDeadthState();
                }

                aiStateBase = m_Deadth;
            }
            else
            {
                Debug.LogError("ChangeState Error not supprot type" + stateType.ToString());
            }

            ChangeStateImp(aiStateBase);
            return aiStateBase;
        }

        /// <summary>
        /// Exiting first and then entering means a switch to the state that is already current
        /// still runs its exit and entry, since Exit leaves the flag at Exit, which lets Enter run
        /// again.
        /// </summary>
        private void ChangeStateImp(DYAIStateBase aiStateBase)
        {
            if (m_CurAIStateBase != null)
            {
                m_CurAIStateBase.Exit();
            }

            aiStateBase.SetBaseInfo(m_AIMgr, this, m_AIMonster);
            m_CurAIStateBase = aiStateBase;
            m_CurAIStateBase.Enter();
        }

        private bool CanBeatBack()
        {
            // Skills cannot be interrupted, and monsters whose table beatBack is 0 or less never
            // get knocked back.
            return !(m_CurAIStateBase is DYAISkillState) && m_AIMonster.MonsterItem.beatBack > 0;
        }
    }
}
