/*
 * Deals extra damage to a monster whenever a buff is being added to it, or has been added. The
 * damage type of the buff is passed on. Mode 0 takes a fraction of max HP and applies only to
 * Normal monsters. Mode 1 deals a fixed amount. Both modes are multiplied by 1 plus the hero's
 * buff value of type m_DamageValIncType, and any other mode does nothing. TriggerSucess is empty,
 * so damage comes only from the two hooks.
 */
namespace MELVILIX
{
    // 对已经有减益buff的怪物造成伤害
    public class DYTriggerBuffOnDamageCiTiao:DYTriggerEventCiTiao
    {
        /// <summary>
        /// Parameter 0 selects the mode: 0 for a share of max HP, 1 for a flat value.
        /// </summary>
        private int m_DamageType = -1;
        private double m_DamageVal;

        // 伤害值加成所用的buff类型
        private int m_DamageValIncType;

        
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_DamageVal = GetCitiaoParam()[1];
            m_DamageValIncType = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
        }

        protected override void TriggerSucess()
        {
        }

        protected override bool OnTriggerAddAIBuff(DYAIMonster aIMonster, DYAIBaseBuff aiBuff)
        {
            AddDamage(aIMonster, aiBuff.BuffItem.damageType);
            return true;
        }
        
        private void AddDamage(DYAIMonster aIMonster, int damageType)
        {
            if (m_DamageType == 0)
            {
                if (aIMonster.AIType == DYAIType.Normal)
                {
                    // Example: max HP 1000, m_DamageVal 0.05 and a hero buff value of 0.2 give
                    // 1000 × 0.05 × 1.2 = 60.
                    aIMonster.OnHittedTriggerCiTiaoDamage(damageType, CiTiaoItem.id, aIMonster.GetMaxHp() * m_DamageVal * (1 + Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(m_DamageValIncType)));
                }
            }
            else if (m_DamageType == 1)
            {
                // Example: m_DamageVal 40 with a hero buff value of 0.5 gives 60.
                aIMonster.OnHittedTriggerCiTiaoDamage(damageType, CiTiaoItem.id, m_DamageVal * (1 + Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(m_DamageValIncType)));
            }
        }

        protected override bool OnTriggerTryAddAIBuff(DYAIMonster aIMonster, DYBuffItem buffItem)
        {
            AddDamage(aIMonster, buffItem.damageType);
            return true;
        }
    }
}
