/*
 * Grants the hero a set of buffs each time monster deaths reach a threshold, up to a maximum
 * number of grants. When TriggerSucess runs, it removes every buff it granted and resets both
 * counters. Init adds HeroDamageInjured to the trigger events. Granted buff instances are kept in
 * ExternBuff so they can be removed later. Restoring re-adds one set per recorded grant, which
 * rebuilds that list.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    // 怪物死亡累计到一定数量获得Buff，英雄受伤时移除这些Buff并重置计数
    public class DYTriggerBuffInjuredResetCiTiao:DYTriggerEventCiTiao
    {
        /// <summary>
        /// Instances returned by AddBuff. Only these are removed, not other copies of the same buff
        /// id.
        /// </summary>
        protected List<DYBaseBuff> ExternBuff = new List<DYBaseBuff>();
        /// <summary>
        /// Grants made since the last reset. It is a float but only ever holds whole counts.
        /// </summary>
        private float m_AddTimes;
        private float m_MaxAddTime = 1;
        private int m_DeadthCount;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            // HeroDamageInjured is added after base Init.
            AddTriggerEvent(DYCiTiaoEventType.HeroDamageInjured);
            m_MaxAddTime = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
        }

        protected override void TriggerSucess()
        {
            for (int i = 0; i < ExternBuff.Count; i++)
            {
                var b = ExternBuff[i];
                b.RemoveBuff();
            }
            // Clearing the list stops a later reset from removing the same instances again.
            ExternBuff.Clear();

            // 触发成功后要重置
            m_DeadthCount = 0;
            // Resetting the grant count lets the thresholds grant again up to m_MaxAddTime.
            m_AddTimes = 0;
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
            // Each saved grant re-adds a full set, so ExternBuff matches what the reset will
            // remove.
            for (int i = 0; i < m_AddTimes; i++)
            {
                AddBuff();
            }
        }

        protected override bool OnTriggerAIDeadth(DYAIMonster aIMonster)
        {
            m_DeadthCount++;
            // The threshold is trigger parameter 1. Example: threshold 10 and max 2 give grants on
            // kills 10 and 20, and further kills only raise the counter.
            int triggerDeadth = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (m_DeadthCount >= triggerDeadth && m_AddTimes < m_MaxAddTime)
            {
                m_AddTimes++;
                // Kills beyond the threshold carry into the next grant.
                m_DeadthCount -= triggerDeadth;
                AddBuff();
            }
            return false;
        }

        private void AddBuff()
        {
            HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            // Parameter 0 is the maximum grant count, so buff ids start at index 1.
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
    }
}
