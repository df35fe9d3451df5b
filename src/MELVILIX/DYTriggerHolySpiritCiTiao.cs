/*
 * Counts monster kills and, after every set number of kills, raises the hero's max HP or current
 * HP by a fixed amount, up to a limit on the number of raises. Both counters are written into the
 * saved citiao data and read back on restore.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 圣灵为己
    /// </summary>
    public class DYTriggerHolySpiritCiTiao : DYTriggerEventCiTiao
    {
        private int m_DeadthCount;
        private int m_AddMaxHpTimes = 0;

        protected override void TriggerSucess()
        {
            // Param 0 is the amount and param 1 the limit on raises. Param 2 is the kind: 0 raises
            // max HP, and any other value raises current HP.
            int timesLimit = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            if (m_AddMaxHpTimes < timesLimit)
            {
                m_AddMaxHpTimes++;
                
                int addHpVal = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                int addType = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
                if (addType == 0)
                {
                    heroPlayer.AddMaxHp(addHpVal);
                }
                else
                {
                    heroPlayer.AddHp(addHpVal);
                }
            }
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            passCitiaoDTOItem.Param1 = m_AddMaxHpTimes;
            passCitiaoDTOItem.Param2 = m_DeadthCount;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);
            // Restoring replays TriggerSucess once per saved raise. This reapplies the HP gains to
            // the hero and rebuilds m_AddMaxHpTimes, still capped by the limit.
            int tryAddHpHeartFruitTimes = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param1);
            for (int index = 0; index < tryAddHpHeartFruitTimes; index++)
            {
                TriggerSucess();
            }

            m_DeadthCount = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param2);
        }

        //监听怪物死亡
        protected override bool OnMonsterOnHitDeadth(DYAtkBullet bullet, DYAIMonster aIMonster)
        {
            m_DeadthCount++;
            int lastCount = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[3]);
            // The threshold comes from trigger param 3. With 5, every fifth kill raises HP and the
            // counter returns to 0.
            if (m_DeadthCount >= lastCount)
            {
                m_DeadthCount -= lastCount;
                TriggerSucess();
            }


            return false;
        }
    }
}
