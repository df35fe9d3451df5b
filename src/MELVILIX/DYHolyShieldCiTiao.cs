/*
 * Gives the hero a shield buff on a cooldown. While no shield is active a timer runs, and when it
 * reaches the cooldown the buff is added and tracked. The cooldown shrinks with the hero's
 * HolyShieldCd buff value and with seconds accumulated from ReduceHolyCd messages. When
 * RemoveHeroBuff names the tracked shield, the timer and the reduction restart from zero, and
 * Record/RestoreCitiaoData save whether a shield was up along with the timer.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 圣盾 
    /// </summary>
    public class DYHolyShieldCiTiao : DYBattleCiTiaoBaseItem
    {
        private float m_DtTime = 1;
        private float m_CurTime;
        private float m_ReduceTime;

        private int m_BuffId;
        private HeroPlayer m_HeroPlayer;
        private DYBaseBuff m_ShieldBuff;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_HeroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            m_BuffId = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_DtTime = (float)GetCitiaoParam()[1];
            // The timer starts full, so the first update grants a shield unless the computed
            // cooldown is above the interval.
            m_CurTime = m_DtTime;
        }

        /// <summary>
        /// The dt argument is unused. Example: an interval of 10, a HolyShieldCd value of 0.25 and
        /// 1 second of reduction give 10 / 1.25 - 1 = 7.
        /// </summary>
        private float GetDtTime(float dt)
        {
            return m_DtTime / (1 + m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.HolyShieldCd)) - m_ReduceTime;
        }

        /// <summary>
        /// Accumulates until the next shield is granted or the tracked shield is removed.
        /// </summary>
        private void ReduceHolyCd(float rdTime)
        {
            m_ReduceTime += rdTime;
        }

        protected override void AddListener()
        {
            base.AddListener();
            Global.gApp.gMsgDispatcher.AddListener<float>(MsgIds.ReduceHolyCd, ReduceHolyCd);
        }

        protected override void RemoveListener()
        {
            base.RemoveListener();
            Global.gApp.gMsgDispatcher.RemoveListener<float>(MsgIds.ReduceHolyCd, ReduceHolyCd);
        }
        public override void DUpdate(float dt)
        {
            if (m_ShieldBuff == null)
            {
                m_CurTime += dt;
                float CurTime = GetDtTime(m_DtTime);
                if (m_CurTime >= CurTime)
                {
                    // Subtracts to carry any overshoot forward, though removing the shield later
                    // zeroes the timer anyway.
                    m_CurTime -= CurTime;
                    m_ReduceTime = 0;
                    AddBuff();
                }
            }
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            if (m_ShieldBuff != null)
            {
                passCitiaoDTOItem.Param1 = 1;
            }
            else
            {
                passCitiaoDTOItem.Param1 = 0;
            }
            // Param1 is 1 when a shield is up and 0 otherwise; Param2 holds the timer.
            passCitiaoDTOItem.Param2 = m_CurTime;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);
            m_CurTime = (float)passCitiaoDTOItem.Param2;
            // Restores the shield only if one was recorded and none is up yet.
            if (passCitiaoDTOItem.Param1 > 0 && m_ShieldBuff == null)
            {
                AddBuff();
            }
        }

        protected override void RemoveHeroBuff(DYBaseBuff dYBaseBuff)
        {
            base.RemoveHeroBuff(dYBaseBuff);
            // Compared by reference, so only the exact buff this entry added resets the cycle.
            if (m_ShieldBuff == dYBaseBuff)
            {
                m_ShieldBuff = null;
                m_CurTime = 0;
                m_ReduceTime = 0;
            }
        }


        private void AddBuff()
        {
            if (m_ShieldBuff == null)
            {
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                // If AddBuff returns null, the field stays null and the timer keeps running.
                m_ShieldBuff = heroPlayer.BuffMgr.AddBuff(m_BuffId);
            }

        }
    }
}
