/*
 * Adds the hero buffs listed from param index 2 onward once every param-0 seconds, up to param-1
 * times, and tracks every buff added. When the trigger fires, all tracked buffs are removed and
 * the count and timer restart, so the buildup begins again.
 */
using System.Collections.Generic;
using UnityEngine;


namespace MELVILIX
{
    public class DYTriggerRmBuffCiTiao : DYTriggerEventCiTiao
    {
        protected List<DYBaseBuff> ExternBuff = new List<DYBaseBuff>();
        private float m_DtTime = 1;

        private float m_AddTimes = 0;
        private float m_MaxAddTime = 1;
        private float m_CurTime = 0;
        
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_DtTime = (float) GetCitiaoParam()[0];
            m_MaxAddTime = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
        }

        protected override void TriggerSucess()
        {
            foreach (DYBaseBuff baseBuff in ExternBuff)
            {
                baseBuff.RemoveBuff();
            }

            ExternBuff.Clear();

            m_AddTimes = 0;
            m_CurTime = 0;
        }


        public override void DUpdate(float dt)
        {
            // Once the cap is reached, the timer stops until TriggerSucess resets it.
            if (m_AddTimes < m_MaxAddTime)
            {
                m_CurTime += dt;
                if (m_CurTime >= m_DtTime)
                {
                    // Surplus time is kept: with an interval of 2, 2.5 seconds elapsed leaves 0.5.
                    // At most one add happens per frame.
                    m_CurTime -= m_DtTime;
                    AddBuff();
                }
            }
        }

        private void AddBuff()
        {
            m_AddTimes++;
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            for (int index = 2; index < GetCitiaoParam().Length; index++)
            {
                int param = EZMath.IDDoubleToInt(GetCitiaoParam()[index]);
                DYBaseBuff baseBuff = heroPlayer.BuffMgr.AddBuff(param);
                // Null results are not tracked, so only buffs actually added are removed later.
                if (baseBuff != null)
                {
                    ExternBuff.Add(baseBuff);
                }
            }
        }
    }
}
