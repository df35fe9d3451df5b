/*
 * Base of every AI state. It keeps a None/Enter/Running/Exit flag that gates the three lifecycle
 * calls, so each subclass hook runs only at a valid point. SetBaseInfo must supply the manager,
 * machine and monster before Enter, because the subclass hooks use them. FaceTarget is a helper
 * shared by subclasses.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 这里可以是非战斗行为也可以是战斗行为
    /// </summary>
    public abstract class DYAIStateBase : ILifeCycle, IDYUpdate
    {
        protected DYAIState m_State;
        protected DYAIMgr m_AIMgr;
        protected DYAIStateMachine m_AIStateMachine;
        protected DYAIMonster m_Monster;

        protected abstract void EnterImp();
        protected abstract void RUpdate(float dt);
        protected abstract void ExitImp();

        public virtual void SetBaseInfo(DYAIMgr aiMgr, DYAIStateMachine stateMachine, DYAIMonster aiMonster)
        {
            this.m_AIMgr = aiMgr;
            this.m_AIStateMachine = stateMachine;
            this.m_Monster = aiMonster;
        }

        /// <summary>
        /// Enter only runs from None (not yet entered) or Exit, so re-entering an active state does
        /// nothing. Reused states must go through Exit first.
        /// </summary>
        public void Enter()
        {
            if (m_State == DYAIState.None || m_State == DYAIState.Exit)
            {
                m_State = DYAIState.Enter;
                EnterImp();
            }
        }

        public void DUpdate(float dt)
        {
            // The first update after Enter moves the flag to Running; updates before Enter or
            // after Exit do nothing.
            if (m_State == DYAIState.Enter || m_State == DYAIState.Running)
            {
                m_State = DYAIState.Running;
                RUpdate(dt);
            }
        }

        public void Exit()
        {
            // Exit is allowed from Enter too, so a state that is left before its first update
            // still runs ExitImp.
            if (m_State == DYAIState.Running || m_State == DYAIState.Enter)
            {
                m_State = DYAIState.Exit;
                ExitImp();
            }
        }

        protected void FaceTarget()
        {
            var lockObj = this.m_AIMgr.GetLockObj();
            if (lockObj != null)
            {
                var dir = lockObj.transform.position - m_Monster.transform.position;
                // Z is zeroed so turning only happens in the 2D plane.
                dir.z = 0;
                m_Monster.SetForward(dir);
            }
        }
    }
}
