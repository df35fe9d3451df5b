/*
 * Upper-layer combat state. Entering caches the hero's fight module and weapon manager and
 * disables weapons. Each frame it updates the fight module and then the weapon manager; it never
 * consumes input.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 英雄的上层攻击状态
    /// </summary>
    public class DYHeroUpFireState : DYHeroBaseState
    {
        private DYAtkFight m_LHAtkFight;
        private DYBattleWpnMgr m_LHBattleWpnMgr;

        public override void OnEnter(DYHeroStateMachine lHStateMachine, HeroPlayer lHAtkSoldier)
        {
            base.OnEnter(lHStateMachine, lHAtkSoldier);

            m_LHAtkFight = lHAtkSoldier.AtkFight;

            m_Hero.BattleWpnMgr.SetWpnEnalble(false);
            m_LHBattleWpnMgr = lHAtkSoldier.BattleWpnMgr;
        }

        public override void DUpdate(float dt)
        {
            m_LHAtkFight.DUpdate(dt);
            m_LHBattleWpnMgr.DUpdate(dt);
        }

        public override void OnExit()
        {
            base.OnExit();
            m_Hero.BattleWpnMgr.SetWpnEnalble(false);
        }

        public override bool HandleInput(DYHeroInputData lHInput)
        {
            return false;
        }
    }
}
