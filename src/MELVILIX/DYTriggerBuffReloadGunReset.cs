/*
 * Each successful trigger adds one set of the listed buffs until the number of tracked buff
 * instances reaches the cap in parameter 0. Every HeroReloadGun message removes all tracked
 * instances, which opens the cap again. The reload handler is subscribed in AddListener and
 * unsubscribed in RemoveListener with the same delegate, so the two calls must stay paired.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    // 触发时获得Buff（数量有上限），英雄换弹后立即取消掉所有buff
    public class DYTriggerBuffReloadGunReset:DYTriggerEventCiTiao
    {
        /// <summary>
        /// Buff instances added by this item, counted against the cap and removed on reload.
        /// </summary>
        private List<DYBaseBuff> m_Buffs = new List<DYBaseBuff>();
        private int m_BuffMaxCount;
        
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_BuffMaxCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
        }

        protected override void TriggerSucess()
        {
            // The cap compares buff instances, not trigger rounds. Example: with cap 3 and two
            // buffs per round, round one reaches 2, round two reaches 4, and any further rounds
            // add nothing.
            if (m_Buffs.Count >= m_BuffMaxCount)
            {
                return;
            }

            AddBuff();
        }
        
        private void OnHeroReloadGun(DYHeroWeapon heroReloadGun)
        {
            // The reload weapon argument is not used; any reload clears the buffs.
            RemoveAllBuff();
        }

        private void AddBuff()
        {
            HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            for (int i = 1; i < GetCitiaoParam().Length; i++)
            {
                int buffID = EZMath.IDDoubleToInt(GetCitiaoParam()[i]);
                DYBaseBuff buff = player.BuffMgr.AddBuff(buffID);
                if(buff!=null)
                {
                    m_Buffs.Add(buff);
                }
            }
        }

        private void RemoveAllBuff()
        {
            foreach (var e in m_Buffs)
            {
                e.RemoveBuff();
            }
            // Clearing resets the count that TriggerSucess checks.
            m_Buffs.Clear();
        }

        protected override void AddListener()
        {
            base.AddListener();
            Global.gApp.gMsgDispatcher.AddListener<DYHeroWeapon>(MsgIds.HeroReloadGun, OnHeroReloadGun);
        }

        protected override void RemoveListener()
        {
            base.RemoveListener();
            Global.gApp.gMsgDispatcher.RemoveListener<DYHeroWeapon>(MsgIds.HeroReloadGun, OnHeroReloadGun);
        }
    }
}
