/*
 * Lower-layer car-mode state. Entering hides the hero object, activates the car and turns pet
 * following off. Each frame it collects props within the hero's pick range.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 猫和老鼠模式驾驶状态
    /// </summary>
    public class DYHeroCarState : DYHeroBaseState
    {
        /// <summary>
        /// Holds the same player as m_Hero.
        /// </summary>
        private HeroPlayer m_HeroPlayer;
        public override void OnEnter(DYHeroStateMachine stateMachine, HeroPlayer player)
        {
            base.OnEnter(stateMachine, player);
            m_HeroPlayer = player;

            // 车长什么样是后面ShockRoleCar创建出来的
            m_Hero.gameObject.SetActive(false);

            // 设置车激活
            m_Hero.ShockRoleCar.SetActive(true);

            // 设置宠物停止跟随
            Global.gApp.CurBattleScene.PlayerMgr.PetMgr.SetPetMgrEnable(false);
        }

        public override void DUpdate(float dt)
        {
            Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.GainInRangeProps(m_HeroPlayer.AtkFight.GetPickRange(), m_HeroPlayer);
        }

        public override void OnExit()
        {
            base.OnExit();
        }
    }
}
