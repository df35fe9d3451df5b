/*
 * Damage logic shared by AI damage-over-time buffs. Damage type 0 asks the monster to apply damage
 * as a percentage, and types 1 and 2 as a flat value; GetDamage supplies the amount.
 * m_ExternDamageParam is cleared before each hit or lethal check, so only AddExternParam calls
 * made after that reset count.
 */
namespace MELVILIX
{
    public abstract class DYDamageBuffBase : DYAIBaseBuff
    {
        protected int m_DamageType;
        protected float m_DamageDtTime;
        protected float m_ValParam;
        protected float m_ExternDamageParam;
        protected void HitMonster()
        {
            m_ExternDamageParam = 0;
            // Damage types other than 0, 1 or 2 deal nothing.
            if (m_DamageType == 0)
            {
                m_AIBuffMgr.AIMonnter.CalcDamageByBuffPercent(this);
            }
            else if (m_DamageType == 1 || m_DamageType == 2)
            {
                m_AIBuffMgr.AIMonnter.CalcDamageByBuffVal(this);
            }
        }
        /// <summary>
        /// Returns true only while the hero has PantsRed and the damage the monster would take is
        /// at least its current HP.
        /// </summary>
        protected bool TryCurseHitMonster()
        {
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.HasBuffByType(DYBuffType.PantsRed))
            {
                m_ExternDamageParam = 0;
                double finalVal = 0;
                if (m_DamageType == 0)
                {
                    finalVal = m_AIBuffMgr.AIMonnter.CalcRealDamageByBuffPercent(this);
                }
                else if (m_DamageType == 1 || m_DamageType == 2)
                {
                    finalVal = m_AIBuffMgr.AIMonnter.CalcRealDamageByBuffVal(this);
                }
                // E.g. a computed 30 against 30 HP counts as lethal.
                if (finalVal >= m_AIBuffMgr.AIMonnter.GetHp())
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        public void AddExternParam(float val)
        {
            m_ExternDamageParam += val;
        }
        public virtual float GetDamage()
        {
            float addition = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(BuffItem.damageType);
            // Adds the hero's buff value for this item's damageType, e.g. a value of 10 with
            // extern 0.2 and addition 0.3 gives 15.
            return m_ValParam * (1 + m_ExternDamageParam + addition);
        }
    }
}
