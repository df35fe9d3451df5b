/*
 * Counts monster-buff events. Every m_SingleTriggerTimes events grants hero buff m_BuffID, up to
 * m_TriggerCountMax grants. Events are ignored while the hero already holds m_BuffExitCount or
 * more copies of that buff, or once the cap is reached. Record and Restore carry the partial count
 * and the grant total.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerAddBuffTimesCiTiao : DYTriggerEventCiTiao
    {
        private int m_TriggerCountMax;
        private int m_SingleTriggerTimes;

        private int m_BuffID;
        private int m_BuffExitCount;

        private int m_BuffTimes;
        private int m_TriggeredTimes;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_TriggerCountMax = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_SingleTriggerTimes = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_BuffID = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
            m_BuffExitCount = EZMath.IDDoubleToInt(GetCitiaoParam()[3]);
        }

        /// <summary>
        /// Left empty because the buff is granted inside OnTriggerAddAIBuffOR, not on trigger
        /// success.
        /// </summary>
        protected override void TriggerSucess()
        {
        }

        protected override bool OnTriggerAddAIBuffOR(DYAIMonster aIMonster, DYAIBaseBuff aiBuff)
        {
            // Once the grant cap is reached, every event returns false and is not counted.
            if (m_TriggeredTimes >= m_TriggerCountMax)
            {
                return false;
            }

            var buffs = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffsById(m_BuffID);
            // With an exit count of 3, an event that arrives while the hero holds 3 copies is not
            // counted.
            if(buffs.Count >= m_BuffExitCount)
            {
                return false;
            }

            this.m_BuffTimes++;
            if (m_BuffTimes >= m_SingleTriggerTimes)
            {
                // With a step of 3, events 1 and 2 only count. Event 3 grants the buff and brings
                // m_BuffTimes back to 0.
                m_BuffTimes -= m_SingleTriggerTimes;
                m_TriggeredTimes++;

                //不要排斥同一个buff源
                AddHeroBuffById(m_BuffID);
            }
            // Returns true for every counted event, whether or not a buff was granted.
            return true;
        }


        #region DYPassCitiaoDTOItem
        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);

            passCitiaoDTOItem.Param1 = m_BuffTimes;
            passCitiaoDTOItem.Param2 = m_TriggeredTimes;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);

            // Only the counters are restored, so progress toward the next grant and the grant cap
            // carry over.
            m_BuffTimes = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param1);
            m_TriggeredTimes = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param2);
        }
        #endregion
    }
}
