/*
 * Lets a trigger item hand out a limited number of buff grants, where each grant adds every buff
 * listed in parameters 1 onward to the hero. The buff-add and monster-death hooks grant at once.
 * The death-limit and death-by-buff hooks share one kill counter and grant every N kills, keeping
 * any leftover kills. Recording saves the remaining grant budget and the kill counter. Restoring
 * replays the grants already used, but re-adds only buffs whose time is above 999.
 */
namespace MELVILIX
{
    // 触发一次 Buff
    public class DYTriggerBuffCiTiao: DYTriggerEventCiTiao
    {
        /// <summary>
        /// Remaining grants. Init loads it from parameter 0, and each TryAddBuff call decrements
        /// it, so a value of 0 or less blocks further grants.
        /// </summary>
        private int m_MaxTriggerTimes = 1;
        /// <summary>
        /// Kill counter shared by OnTriggerAIDeadthLimit and OnTriggerAIDeadthByDstBuff.
        /// </summary>
        private int m_DeadthCount = 0;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            // The base Init has to run first, because GetCitiaoParam reads data that the base sets
            // up.
            m_MaxTriggerTimes = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
        }

        protected override void TriggerSucess()
        {
            TryAddBuff(true);
        }

        /// <summary>
        /// forceAdd is true for live triggers, which add every listed buff. Restore passes false so
        /// that only buffs with time above 999 come back. Either way, one unit of the budget is
        /// used.
        /// </summary>
        private void TryAddBuff(bool forceAdd)
        {
            if (m_MaxTriggerTimes > 0)
            {
                HeroPlayer player = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                // Index 0 holds the grant budget, so buff ids start at index 1.
                for (int i = 1; i < GetCitiaoParam().Length; i++)
                {
                    int buffID = EZMath.IDDoubleToInt(GetCitiaoParam()[i]);
                    DYBuffItem buffItem = Global.gApp.gGameData.BuffDataN.Get(buffID);
                    // Ids with no buff data are skipped, and the grant is still counted.
                    if (buffItem != null)
                    {
                        if (forceAdd || buffItem.time > 999)
                        {
                            player.BuffMgr.AddBuff(buffID);
                        }
                    }
                }
                // Decrements once per grant, however many buffs were actually added.
                m_MaxTriggerTimes--;
            }
        }

        protected override bool OnTriggerTryAddAIBuff(DYAIMonster aIMonster, DYBuffItem buffItem)
        {
            TriggerSucess();
            return true;
        }

        /// <summary>
        /// Every monster death that reaches this hook uses a grant straight away, with no kill
        /// threshold.
        /// </summary>
        protected override bool OnTriggerAIDeadth(DYAIMonster aIMonster)
        {
            TriggerSucess();
            return true;
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            // Saves the remaining grants, not the number already used.
            passCitiaoDTOItem.Param1 = m_MaxTriggerTimes;
            passCitiaoDTOItem.Param2 = m_DeadthCount;
        }

        /// <summary>
        /// Does not call the base restore.
        /// </summary>
        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            // 剩余可触发次数
            int triggerCount = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param1);
            // Rebuilds the used grants from the value in Init. Example: Init budget 3 and saved
            // remaining 1 give 2 replays, and each replay decrements the budget, so it ends at 1.
            int needAddCount = m_MaxTriggerTimes - triggerCount;
            for (int i = 0; i < needAddCount; i++)
            {
                TryAddBuff(false);
            }
            // The kill counter is restored after the replay, which leaves it unchanged.
            m_DeadthCount = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param2);
        }

        protected override bool OnTriggerAIDeadthLimit(DYAIMonster aIMonster)
        {
            m_DeadthCount++;
            // The threshold comes from trigger parameter 1. Example: with a threshold of 5, the
            // fifth kill takes the counter to 5, it resets to 0, and a grant fires.
            int triggerDeadth = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (m_DeadthCount >= triggerDeadth)
            {
                // Subtracts the threshold instead of zeroing, so any kills beyond it carry over.
                m_DeadthCount -= triggerDeadth;
                TriggerSucess();
            }
            // Returns false even when a grant fires.
            return false;
        }

        protected override bool OnTriggerAIDeadthByDstBuff(DYAIMonster aIMonster, DYDamageBuffBase aiBuff)
        {
            m_DeadthCount++;
            // Uses trigger parameter 3 as its threshold but shares m_DeadthCount with the
            // death-limit hook, so kills from both paths add up.
            int triggerDeadth = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[3]);
            if (m_DeadthCount >= triggerDeadth)
            {
                m_DeadthCount -= triggerDeadth;
                TriggerSucess();
            }
            return false;
        }
    }
}
