/*
 * Before a bullet hits, checks whether the monster carries a buff of the configured type. If it
 * does, adjusts the bullet's attack data with the configured value: damage type 0 calls
 * MulExternParamTemp, and any other type calls AddExternParamTemp.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerIncBulletDamageForBuffCiTiao : DYTriggerEventCiTiao
    {
        private int m_BuffType;
        private int m_DamageType;
        private double m_DamageParamVal;

        protected override void TriggerSucess()
        {
            
        }

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            // Param 0 is the buff type, param 1 the damage mode and param 2 the value.
            m_BuffType = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageParamVal = (float) GetCitiaoParam()[2];
        }
        
        /// <summary>
        /// 监听碰撞
        /// </summary>
        /// <returns>true 中断其他刺条逻辑 false 不中断其他刺条逻辑</returns>
        protected override bool OnMonsterOnPreHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            // A null monster is ignored, and the hit goes on unchanged.
            if (dYAIMonster == null)
            {
                return false;
            }

            if (dYAIMonster.BuffMgr.HasBuffByType(m_BuffType))
            {
                if (m_DamageType == 0)
                {
                    baseBullet.AtkData.MulExternParamTemp(m_DamageParamVal);
                }
                else
                {
                    baseBullet.AtkData.AddExternParamTemp(m_DamageParamVal);
                }
            }

            return false;
        }
    }
}
