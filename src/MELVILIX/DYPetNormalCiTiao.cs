/*
 * A pet entry that adds its configured buffs to the pet when one of several triggers fires: the
 * bullet curve count crossing a threshold, hits on chosen monster AI types, a monster group being
 * born, or hits restricted by buff type. The curve trigger works both ways, because the buffs
 * added on the upward crossing are kept and removed when the count falls back below the threshold.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYPetNormalCiTiao : DYPetBaseCiTiao
    {
        /// <summary>
        /// 监听子弹弧度
        /// </summary>
        /// <returns>true 中断其他刺条逻辑 false 不中断其他刺条逻辑</returns>
        protected override bool OnTriggerHeroBulletCurveChange(int curveCount)
        {
            ModifyPetBulletCurve(curveCount);
            return true;
        }

        /// <summary>
        /// The previous curve count, so that only crossings of the threshold act, not every change.
        /// </summary>
        private int lastHeroPlayerCurveCount;
        private readonly List<DYBaseBuff> ExternBuff = new List<DYBaseBuff>();
        
        private void ModifyPetBulletCurve(int curveCount)
        {
            // The threshold comes from trigger param 1. With a threshold of 3: going from 2 to 3
            // adds buffs, 3 to 5 does nothing, 5 to 1 removes them, and 1 to 2 does nothing.
            int biggerThanVal = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[1]);
            if (curveCount >= biggerThanVal && lastHeroPlayerCurveCount< biggerThanVal)
            {
                List<DYBaseBuff> dyBaseBuffs = AddTriggerPetBuff();
                ExternBuff.Clear();
                ExternBuff.AddRange(dyBaseBuffs);
            }
            else if (curveCount< biggerThanVal && lastHeroPlayerCurveCount>= biggerThanVal)
            {
                foreach (DYBaseBuff baseBuff in ExternBuff)
                {
                    baseBuff.RemoveBuff();
                }
                ExternBuff.Clear();
            }

            lastHeroPlayerCurveCount = curveCount;
        }

        /// <summary>
        /// 监听碰撞
        /// </summary>
        /// <returns>true 中断其他刺条逻辑 false 不中断其他刺条逻辑</returns>
        protected override bool OnMonsterOnHit(DYAtkBullet baseBullet, DYAIMonster monster)
        {
            //根据制定AITYPE 和AIBUFFTYPE 添加BUFF
            if (GetCitiaoTriggerParam().Length == 4)
            {
                // Acts only when the trigger params hold exactly four values. Params 2 and 3 give
                // the AI type values compared with the hit monster's AIType.
                int chenkAiType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]);
                int chenkAIBUFFType = EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[3]);

                if ((int) monster.AIType == chenkAiType || (int) monster.AIType == chenkAIBUFFType)
                {
                    AddTriggerPetBuff();
                }
            }

            return true;
        }

        protected override bool OnTriggerMonsterGroupBorn()
        {
            AddTriggerPetBuff();
            return true;
        }

        protected override bool OnMonsterOnHitRestrictBuffType(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            AddTriggerPetBuff();
            return true;
        }
    }
}
