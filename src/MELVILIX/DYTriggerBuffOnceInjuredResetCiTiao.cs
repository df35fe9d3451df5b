/*
 * Grants the hero a set of buffs when monster deaths reach a threshold. While any listed buff id
 * is on the hero, kills are not counted. When TriggerSucess runs, it removes the buffs this item
 * granted and clears the kill counter, but it does not reset m_AddTimes. As a result, at most
 * m_MaxAddTime grants happen over the item's lifetime. The kill threshold is cached from trigger
 * parameter 1 in Init.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    // 怪物死亡累计到一定数量获得Buff（Buff存在时不计数），英雄受伤时移除这些Buff
    public class DYTriggerBuffOnceInjuredResetCiTiao:DYTriggerEventCiTiao
    {
        /// <summary>
        /// Instances granted by this item; TriggerSucess removes exactly these.
        /// </summary>
        private List<DYBaseBuff> ExternBuff = new List<DYBaseBuff>();
        /// <summary>
        /// Total grants so far. TriggerSucess never lowers it, so it caps all grants.
        /// </summary>
        private float m_AddTimes;
        private float m_MaxAddTime = 1;
        private int m_DeadthCount;
        private int m_DeathTriggerTimes;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            AddTriggerEvent(DYCiTiaoEventType.HeroDamageInjured);
            m_MaxAddTime = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_DeathTriggerTimes = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
        }

        protected override void TriggerSucess()
        {
            for (int i = 0; i < ExternBuff.Count; i++)
            {
                var b = ExternBuff[i];
                b.RemoveBuff();
            }
            ExternBuff.Clear();
            // Only the kill counter resets; m_AddTimes stays.
            m_DeadthCount = 0;
        }

        protected override bool OnTriggerAIDeadth(DYAIMonster aIMonster)
        {
            // Kills made while a listed buff is on the hero are ignored, even if the buff came
            // from a source other than this item.
            if (CheckBuffExist())
            {
                return false;
            }

            m_DeadthCount++;
            // Example: with threshold 5 and max 1, the fifth counted kill grants once, and later
            // kills never grant again.
            if (m_DeadthCount >= m_DeathTriggerTimes && m_AddTimes < m_MaxAddTime)
            {
                m_AddTimes++;
                m_DeadthCount -= m_DeathTriggerTimes;
                AddBuff();
            }
            return false;
        }

        private void AddBuff()
        {
            HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            for (int i = 1; i < GetCitiaoParam().Length; i++)
            {
                int buffID = EZMath.IDDoubleToInt(GetCitiaoParam()[i]);
                var b = player.BuffMgr.AddBuff(buffID);
                if (b != null)
                {
                    ExternBuff.Add(b);
                }
            }
        }

        /// <summary>
        /// Returns true as soon as any listed id has at least one active instance on the hero, and
        /// false when every list is empty.
        /// </summary>
        private bool CheckBuffExist()
        {
            HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            for (int i = 1; i < GetCitiaoParam().Length; i++)
            {
                int buffID = EZMath.IDDoubleToInt(GetCitiaoParam()[i]);
                // GetBuffsById must return a non-null list, because its Count is read directly.
                var b = player.BuffMgr.GetBuffsById(buffID);
                if (b.Count > 0)
                {
                    return true;
                }
            }
            return false;
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            passCitiaoDTOItem.Param1 = m_AddTimes;
            passCitiaoDTOItem.Param2 = m_DeadthCount;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);
            m_DeadthCount = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param2);
            m_AddTimes = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param1);
            // Re-adds one set per recorded grant, refilling ExternBuff.
            for (int i = 0; i < m_AddTimes; i++)
            {
                AddBuff();
            }
        }
    }
}
