/*
 * Final death state. Entering disables weapons, stops the body and plays the death animation on
 * both animation layers; it does nothing per frame and disables weapons again on exit.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYHeroDeadthState : DYHeroBaseState
    {
        public override void OnEnter(DYHeroStateMachine lHStateMachine, HeroPlayer lHAtkSoldier)
        {
            base.OnEnter(lHStateMachine, lHAtkSoldier);

            m_Hero.BattleWpnMgr.SetWpnEnalble(false);
            m_Hero.SetSpeed(Vector3.zero, 0);

            m_Hero.AnimCtrol.PlayUAnim(DYAnimName.Death, false);
            m_Hero.AnimCtrol.PlayDAnim(DYAnimName.Death, false);
        }

        public override void DUpdate(float dt)
        {

        }

        public override void OnExit()
        {
            base.OnExit();
            m_Hero.BattleWpnMgr.SetWpnEnalble(false);
        }
    }
}
