/*
 * Base HP model for heroes and AI units. SetCurHp keeps current HP within 0 to max, and positive
 * heals are summed for stage statistics. Subclasses supply the damage math and can hook HP changes
 * by overriding SetCurHp and SetMaxHp.
 */
namespace MELVILIX
{
    public abstract class DYPlayerData
    {
        /// <summary>
        /// Both values start at 1, so GetHpParam returns 1 before initialisation rather than
        /// dividing by zero.
        /// </summary>
        protected double m_MaxHp = 1, m_Hp = 1, m_AddHp = 0;

        public abstract double GetDef();

        protected abstract double GetDamageParam(DYAtkBullet atkBullet);

        public abstract bool OnDamageByVal(double damage, DamageData damageData);
        public abstract double CalcDamage(DYAtkBullet atkBullet);

        public virtual double GetFireSpeed()
        {
            return 0;
        }

        public virtual double GetMoveSpeed()
        {
            return 0;
        }

        public virtual double GetMoveSpeedBaseVal()
        {
            return 0;
        }

        public double GetCurHp()
        {
            return m_Hp;
        }

        public double GetMaxCurHp()
        {
            return m_MaxHp;
        }

        public double GetHpParam()
        {
            double hpParam = m_Hp / m_MaxHp;
            // The ratio can exceed 1 only if the maximum is lowered without re-clamping HP, and it
            // is capped at 1 in that case.
            if (hpParam <= 1)
            {
                return hpParam;
            }
            return 1d;
        }

        protected virtual void SetCurHp(double hp)
        {
            m_Hp = hp;
            if (m_Hp < 0)
            {
                m_Hp = 0;
            }
            else if (m_Hp > m_MaxHp)
            {
                m_Hp = m_MaxHp;
            }
        }

        protected virtual void SetMaxHp(double maxHp)
        {
            m_MaxHp = maxHp;
        }

        /// <summary>
        /// 直接作死
        /// </summary>
        public void SetDeadthHp()
        {
            // Passing -1 relies on the clamp below to set HP to exactly 0.
            SetCurHp(-1);
        }

        // 作为副本统计使用
        public virtual double GetAddHp()
        {
            return m_AddHp;
        }

        public virtual void AddHp(double hp)
        {
            // Only positive amounts count toward the healing total. Damage taken through here does
            // not reduce it.
            if (hp > 0)
            {
                m_AddHp += hp;
            }
            double dstHp = m_Hp + hp;
            SetCurHp(dstHp);
        }

        public void AddMaxHp(double hp)
        {
            if (hp > 0)
            {
                SetMaxHp(m_MaxHp + hp);
                AddHp(hp);
            }
            else
            {
                // Lowering the max from full HP also lowers current HP, so 100 of 100 cut by 20
                // gives 80 of 80. Otherwise, AddHp(0) only re-clamps, so 50 of 100 cut by 60 gives
                // 40 of 40.
                bool bFullHp = (m_Hp >= m_MaxHp);
                SetMaxHp(m_MaxHp + hp);
                // 保证满血
                if (bFullHp)
                {
                    AddHp(hp);
                }
                else
                {
                    AddHp(0);
                }
            }
        }

        public void AddHpByPercent(double percent)
        {
            // The percent is a fraction of max HP, for example 0.1 of 500 heals 50.
            AddHp(m_MaxHp * percent);
        }

        public virtual void Destroy()
        {
        }
    }
}
