/*
 * Before a monster is hit by a DYDamageBuffBase buff, passes the second parameter to that buff's
 * AddExternParam.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 冰封刺骨
    /// </summary>
    public class DYIncAiBuffDamageCiTiao : DYTriggerEventCiTiao
    {
        private double m_IncDamageParam;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            // Index 1 is the value used; index 0 is not read here.
            m_IncDamageParam = GetCitiaoParam()[1];
        }

        protected override void TriggerSucess()
        {
        }

        protected override bool OnTriggerMonsterOnHitByBuffBefor(DYAIMonster aIMonster, DYDamageBuffBase aiBuff)
        {
            aiBuff.AddExternParam((float)m_IncDamageParam);
            return false;
        }
    }
}
