/*
 * Upper-layer state for the car-mode intro. Entering looks up the open BattleUI panel and hides
 * its dynamic node, and exiting shows it again. If no such panel is found, both calls are skipped.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 玩家进入猫和老鼠模式后播放的动画
    /// </summary>
    public class DYHeroShockAniState : DYHeroBaseState
    {
        private BattleUI m_BattleUI;
        public override void OnEnter(DYHeroStateMachine stateMachine, HeroPlayer player)
        {
            base.OnEnter(stateMachine, player);
            m_BattleUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
            m_BattleUI?.SetDynamicNodeVisible(false);
        }

        public override void DUpdate(float dt)
        {
            
        }

        public override void OnExit()
        {
            base.OnExit();
            m_BattleUI?.SetDynamicNodeVisible(true);
        }
    }
}
