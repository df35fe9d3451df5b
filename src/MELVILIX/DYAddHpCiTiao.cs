/*
 * Heals the hero by chance whenever a trigger fires. A trigger comes from a buff being added to a
 * monster, from every N level-ups, or from every N kills. A remaining-trigger count limits the
 * heals, and so does an optional cooldown in seconds, measured against mTimer, which DUpdate
 * advances. Trigger count, kill count, level baseline and last heal time are saved and restored
 * through the DTO's Param1 to Param4.
 */
using UnityEngine;
using Spine;
namespace MELVILIX
{
    /// <summary>
    /// 恢复条
    /// </summary>

    public class DYAddHpCiTiao : DYTriggerEventCiTiao
    {

        /// <summary>
        /// Remaining triggers; stays effectively unlimited unless specialtriggerParam supplies a
        /// count.
        /// </summary>
        private int m_TriggerTimes = 99999999; //触发的次数

        /// <summary>
        /// Cooldown in seconds after a heal; zero, or a third param that is absent, turns the
        /// cooldown off.
        /// </summary>
        private double mParam3;
        private float mTimer;
        /// <summary>
        /// Value of mTimer at the last heal while a cooldown is on; zero means no heal has been
        /// recorded yet.
        /// </summary>
        private float mTimerLimit ;
        private int m_CurLv = 0;
        private int m_DeadthCount ;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            // Level baseline that OnTriggerLvUp measures level gaps from.
            m_CurLv = Global.gApp.CurBattleScene.PassInfo.GetCurLv();
            if (CiTiaoItem.specialtriggerParam.Length > 0)
            {
                m_TriggerTimes = EZMath.IDDoubleToInt(CiTiaoItem.specialtriggerParam[0]);
            }

            if ( GetCitiaoParam().Length > 2)
            {
                mParam3 = GetCitiaoParam()[2];
            }
            mTimerLimit = 0;
        }

        protected override void TriggerSucess()
        {

            if (m_TriggerTimes > 0)
            {
                // The count is used up before the chance roll, so failed rolls and cooldown blocks
                // still spend a trigger.
                m_TriggerTimes--;
                //触发效果
                int chance = EZMath.IDDoubleToInt(GetCitiaoParam()[0] * 10000);
                int per = Random.Range(0, 10000);
                if (chance > per)
                {
                    if (HasTimeLimit())
                    {
                       return;
                    }
                    int ibuffid = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
                    Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.AddHp(ibuffid);

                    if (IsTimeLimit())
                    {
                        mTimerLimit = mTimer;
                    }
                }
            }

        }

        private bool IsTimeLimit()
        {
            return mParam3 > 0;
        }
        private bool HasTimeLimit()
        {
            // With a 5 second cooldown and the last heal at mTimer 12, heals are blocked until
            // mTimer passes 17; a heal recorded at exactly 0 starts no cooldown, because of the >
            // 0 check.
            if (IsTimeLimit() && mTimerLimit > 0 && mTimerLimit + mParam3 > mTimer)
            {
                return true;
            }
            return false;
        }

        public override void DUpdate(float dt)
        {
            // Time that only accumulates; it is compared against mTimerLimit to enforce the
            // cooldown.
            mTimer += dt;
        }

        protected override bool OnTriggerTryAddAIBuff(DYAIMonster aIMonster, DYBuffItem buffItem)
        {
            // Every buff added to any monster counts as one trigger.
            TriggerSucess();
            return true;
        }

        public override void RecordCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RecordCitiaoData(passCitiaoDTOItem);
            passCitiaoDTOItem.Param1 = m_TriggerTimes;
            passCitiaoDTOItem.Param2 = m_DeadthCount;
            passCitiaoDTOItem.Param3 = m_CurLv;
            passCitiaoDTOItem.Param4 = mTimerLimit;
        }

        public override void RestoreCitiaoData(DYPassCitiaoDTOItem passCitiaoDTOItem)
        {
            base.RestoreCitiaoData(passCitiaoDTOItem);
            m_TriggerTimes = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param1);
            m_DeadthCount = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param2);
            m_CurLv = EZMath.IDDoubleToInt(passCitiaoDTOItem.Param3);
            mTimerLimit = EZMath.DoubleToFloat(passCitiaoDTOItem.Param4);
        }

        protected override bool OnTriggerLvUp(int curLv)
        {
            int iLimit = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            // The level gap comes from trigger param 1; with a gap of 3 and a baseline of 5,
            // reaching level 8 triggers once and moves the baseline to 8. A jump to 11 also
            // triggers only once and leaves the baseline at 8.
            if ((curLv - m_CurLv) >= iLimit)
            {
                m_CurLv += iLimit;
                TriggerSucess();
            }
            return true;
        }

        protected override bool OnMonsterOnHitDeadth(DYAtkBullet bullet, DYAIMonster aIMonster)
        {
            m_DeadthCount++;
            // The kill threshold comes from trigger param 3; subtracting it instead of zeroing
            // carries any surplus kills over to the next count.
            int iLimit = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[3]);
            if (m_DeadthCount >= iLimit)
            {
                m_DeadthCount -= iLimit;
               
                TriggerSucess();
            }
            return false;
        }
    }
}
