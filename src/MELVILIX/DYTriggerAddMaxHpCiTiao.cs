/*
 * Raises the hero's max HP by param 0 on each monster death and counts how many times it did so.
 * Record saves that count. Restore replays TriggerSucess the saved number of times, so the max-HP
 * gain is reapplied.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerAddMaxHpCiTiao : DYTriggerEventCiTiao
    {
        private int m_TriggerTimes = 0;

        protected override void TriggerSucess()
        {
            m_TriggerTimes++;

            int addHp = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);

            Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.AddMaxHp(addHp);
        }

        #region DYPassCitiaoDTOItem
        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);

            passCitiaoDTOItem.Param1 = m_TriggerTimes;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);

            int times = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param1);
            // Each replay also increments m_TriggerTimes, so a counter starting from 0 ends equal
            // to the saved value.
            for (int i = 0; i < times; i++)
            {
                TriggerSucess();
            }

        }
        #endregion

        protected override bool OnTriggerAIDeadth(DYAIMonster aiMonster)
        {
            TriggerSucess();
            return true;
        }
    }
}
