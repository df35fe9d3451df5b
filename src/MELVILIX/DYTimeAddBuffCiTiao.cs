/*
 * Applies every buff id from param index 3 onward to the hero each m_DtTime seconds, while
 * m_MaxAddTimes is above zero. Params 0 to 2 hold the interval, the starting timer value and the
 * max-times value. Record saves the timer and m_MaxAddTimes. Restore takes the timer back and
 * replays TryAddBuff once for each unit the saved count is below the configured one: configured 5
 * and saved 3 give 2 replays.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYTimeAddBuffCiTiao : DYBattleCiTiaoBaseItem
    {
        private float m_DtTime = 1;
        private float m_CurTime = 0;

        private int m_MaxAddTimes = 99999;
        
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_DtTime = (float)GetCitiaoParam()[0];
            // Param 1 sets the starting progress. With an interval of 10 and param 1 at 8, the
            // first buffs land after 2 seconds.
            m_CurTime = (float)GetCitiaoParam()[1];
            m_MaxAddTimes = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
        }

        public override void DUpdate(float dt)
        {
            // A max of zero or less stops the timer, and no buffs are added.
            if (m_MaxAddTimes > 0)
            {
                m_CurTime += dt;
                if (m_CurTime >= m_DtTime)
                {
                    // Subtracting keeps the leftover time, but at most one batch is added per
                    // frame even after a long dt.
                    m_CurTime -= m_DtTime;
                    TryAddBuff();
                }
            }
            
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            passCitiaoDTOItem.Param1 = m_CurTime;
            passCitiaoDTOItem.Param2 = m_MaxAddTimes;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);
            m_CurTime = (float)passCitiaoDTOItem.Param1;

            int triggerTimes = m_MaxAddTimes - EZMath.IDDoubleToInt(passCitiaoDTOItem.Param2);
            for (int i = 0; i < triggerTimes; i++)
            {
                TryAddBuff();
            }
        }

        private void TryAddBuff()
        {
            DYHeroBuffMgr buffMgr = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr;
            // Indices 0 to 2 are settings, so buff ids start at index 3.
            for (int i = 3; i < this.GetCitiaoParam().Length; i++)
            {
                int buffId = EZMath.IDDoubleToInt(GetCitiaoParam()[i]);
                buffMgr.AddBuff(buffId);
            }
        }
    }
}
