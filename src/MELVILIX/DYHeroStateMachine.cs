/*
 * Runs two parallel hero states, an upper and a lower one. Each slot is swapped by exiting the old
 * state and entering the new one with this machine and the hero, so Init must be called first.
 * Each frame the upper state updates before the lower one. Input goes to the upper state first and
 * reaches the lower state only if not consumed. The special-state helpers fill the upper slot and
 * clear the lower one, while ResetNormalSate restores the fire and move states.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 角色AI模块状态机
    /// </summary>
    public class DYHeroStateMachine : IDYUpdate
    {
        public HeroPlayer AtkSoldier { get; private set; }
        private DYHeroBaseState m_CurDownState;
        private DYHeroBaseState m_CurUpState;

        public void Init(HeroPlayer lHAtkSoldier)
        {
            AtkSoldier = lHAtkSoldier;
        }

        public void ChangeDState(DYHeroBaseState lHAtkBaseState)
        {
            m_CurDownState?.OnExit();
            m_CurDownState = lHAtkBaseState;
            m_CurDownState?.OnEnter(this, AtkSoldier);
        }

        // 判断主角是否要进入被击退状态
        public void TryChangeToBeatBackState(DYAtkBullet atkBullet)
        {
            // Knockback happens only for a positive knockback value, and never while an attraction
            // is in progress.
            if (atkBullet.GetBeatBackVal() > 0 && (!(m_CurUpState is DYHeroAttractState)))
            {
                var beatBack = new DYHeroBeatBackState();
                // OnHit_Vec must follow ChangeUpState, because OnEnter sets the hero and timer
                // that OnHit_Vec uses.
                ChangeUpState(beatBack);
                beatBack.OnHit_Vec(atkBullet);
                ChangeDState(null);
            }
        }

        /// <summary>
        /// 进入区间吸引状态
        /// </summary>
        public void TryChangeToAttractState(Vector3 targetPos, float time)
        {
            var attractBack = new DYHeroAttractState();
            ChangeUpState(attractBack);
            // Same order as knockback: OnAttract reads the hero position, which needs the hero set
            // by OnEnter.
            attractBack.OnAttract(targetPos, time);
            ChangeDState(null);
        }

        /// <summary>
        /// 等待死亡
        /// </summary>
        public void ChangeWaitDeadthState()
        {
            var waitDeadth = new DYHeroTempDeadthState();
            ChangeUpState(waitDeadth);
            ChangeDState(null);
        }

        public void ChangeDeadthState()
        {
            DYHeroDeadthState deadthState = new DYHeroDeadthState();
            ChangeUpState(deadthState);
            ChangeDState(null);
        }
        
        // 进入到主角猫和老鼠模式
        public void ChangeToCarState()
        {
            // The only helper here that leaves the upper slot empty and puts its state in the
            // lower slot.
            ChangeUpState(null);
            ChangeDState(new DYHeroCarState());
        }

        /// <summary>
        /// 进入角色猫和老鼠模式开始时的表现，例如动画
        /// </summary>
        public void ChangeToShockAniState()
        {
            ChangeUpState(new DYHeroShockAniState());
            ChangeDState(null);
        }

        public void ResetNormalSate()
        {
            ChangeUpState(new DYHeroUpFireState());
            ChangeDState(new BTHeroDMoveState());
        }


        public void ChangeUpState(DYHeroBaseState lHAtkBaseState)
        {
            m_CurUpState?.OnExit();
            m_CurUpState = lHAtkBaseState;
            m_CurUpState?.OnEnter(this, AtkSoldier);
        }

        public void DUpdate(float dt)
        {
            m_CurUpState?.DUpdate(dt);
            m_CurDownState?.DUpdate(dt);
        }

        public void HandleInput(DYHeroInputData lHInput)
        {
            if (m_CurUpState != null)
            {
                // True means the upper state consumed the input. DYHeroUpFireState and the base
                // class return false, so with them the input falls through to the lower state.
                if (m_CurUpState.HandleInput(lHInput))
                {
                    return;
                }
            }

            m_CurDownState?.HandleInput(lHInput);
        }

        public void OnDestroy()
        {
            // Exits both states but leaves the references in place.
            m_CurUpState?.OnExit();
            m_CurDownState?.OnExit();
        }
    }
}
