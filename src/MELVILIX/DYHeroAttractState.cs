/*
 * Upper-layer state that slides the hero in a straight line toward a target over a set time.
 * OnEnter disables weapons, plays idle on both animation layers and stops the body. OnAttract must
 * then supply the start, end and duration. DUpdate interpolates the transform until the time runs
 * out, then returns the machine to its normal states.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 吸引状态，用于区间proptt道具吸向主角
    /// </summary>
    public class DYHeroAttractState : DYHeroBaseState
    {
        // 吸引时间
        private float m_AttractTime = 1f;

        private float m_CurTime;
        private Vector3 m_StartPos;
        private Vector3 m_EndPos;

        public override void OnEnter(DYHeroStateMachine stateMachine, HeroPlayer player)
        {
            base.OnEnter(stateMachine, player);
            m_Hero.BattleWpnMgr.SetWpnEnalble(false);

            m_Hero.AnimCtrol.PlayUAnim(DYAnimName.Idle, false);
            m_Hero.AnimCtrol.PlayDAnim(DYAnimName.Idle, false);

            m_CurTime = 0f;

            m_Hero.SetSpeed(Vector2.zero, 0f);
        }


        /// <summary>
        /// Takes the hero's current position as the start. It is called after OnEnter, which has
        /// already reset the timer.
        /// </summary>
        public void OnAttract(Vector3 pos, float time)
        {
            m_StartPos = m_Hero.GetPos();
            m_EndPos = pos;
            m_AttractTime = time;
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            // Example: duration 0.5 with 0.25 elapsed puts the hero halfway. Once elapsed time
            // reaches the duration, the machine switches back to the fire and move states.
            if (m_CurTime < m_AttractTime)
            {
                // 平动，直接对位置做插值
                m_Hero.transform.position = Vector3.Lerp(m_StartPos, m_EndPos, m_CurTime / m_AttractTime);
            }
            else
            {
                m_StateMachine.ResetNormalSate();
            }
        }
    }
}
