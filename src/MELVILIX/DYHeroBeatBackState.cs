/*
 * Upper-layer knockback state. After OnEnter, OnHit_Vec takes the strength and direction from the
 * bullet. Each DUpdate then pushes the hero away at a speed that eases down over the knockback
 * time, while raising the model node along a parabola on its local z axis. When time is up the
 * machine returns to normal states, and OnExit puts the model node back at zero.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 英雄击退状态
    /// </summary>
    public class DYHeroBeatBackState : DYHeroBaseState
    {
        // 角色高度控制
        public float m_V0 = 25f;
        private float m_G = 1f;

        private float m_BackStartSpeed = 1f;
        private float m_BackEndSpeed = 0.5f;
        private float m_BackTime = 0.2f;
        private float m_Weight = 1;

        private Transform m_HeorNode;

        private float m_CurTime;
        private Vector2 m_SpeedVec;

        public override void OnEnter(DYHeroStateMachine stateMachine, HeroPlayer player)
        {
            base.OnEnter(stateMachine, player);
            m_Hero.BattleWpnMgr.SetWpnEnalble(false);

            m_Hero.AnimCtrol.PlayUAnim(DYAnimName.Idle, false);
            m_Hero.AnimCtrol.PlayDAnim(DYAnimName.Idle, false);

            m_HeorNode = m_Hero.RotateNode;
            m_Weight = 1;

            m_CurTime = 0;
        }

        public void OnHit_Vec(DYAtkBullet bullet)
        {
            m_BackStartSpeed = bullet.GetBeatBackVal();
            m_BackEndSpeed = m_BackStartSpeed * 0.7f;
            m_BackTime = 0.8f;
            m_CurTime = 0;
            // Points from the bullet to the hero, so the push is away from the hit.
            m_SpeedVec = (m_Hero.transform.position - bullet.transform.position).normalized;

            // Gravity is chosen so the arc lands at 40% of the knockback time. With V0 25 and time
            // 0.8, g is 156.25. Height 25t - 78.125t² then returns to zero at t = 0.32.
            m_G = 2 * m_V0 / (m_BackTime * 0.4f);

            m_Hero.SetSpeed(Vector2.zero, 0);
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_CurTime < m_BackTime)
            {
                // Speed falls linearly from the bullet's value to 70% of it. It is then scaled by
                // the global time scale and divided by the weight of 1.
                var speed = Mathf.Lerp(m_BackStartSpeed, m_BackEndSpeed, m_CurTime / m_BackTime);
                m_Hero.SetSpeed(m_SpeedVec, speed * BaseScene.TimeScale / m_Weight);

                var curHeight = m_V0 * m_CurTime - m_G * m_CurTime * m_CurTime / 2;
                // After the arc lands, height is clamped to zero, so the node never dips below its
                // rest position.
                curHeight = Mathf.Max(curHeight, 0);
                m_HeorNode.localPosition = new Vector3(0, 0, -curHeight);
            }
            else
            {
                m_StateMachine.ResetNormalSate();
            }
        }


        public override void OnExit()
        {
            base.OnExit();
            m_Hero.BattleWpnMgr.SetWpnEnalble(false);
            m_HeorNode.localPosition = new Vector3(0, 0, 0);
        }
    }
}
