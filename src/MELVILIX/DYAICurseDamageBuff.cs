/*
 * Periodic damage buff on an AI monster that reads its damage value, damage type and tick interval
 * from the buff's parameter table. Each update first checks whether the hero's PantsRed rule says
 * the next hit would kill; if so, it forces a hit this frame. Otherwise it hits once per interval.
 * Its damage adds the hero's PantsOriange value only while the monster also carries an
 * AIDamageBuffFire buff.
 */
namespace MELVILIX
{
    public class DYAICurseDamageBuff : DYDamageBuffBase
    {
        private float m_CurDamageTime;
        public override void BuffInit(DYAIBuffMgr heroBuffMgr, float keepTime, float val)
        {
            base.BuffInit(heroBuffMgr, keepTime, val);
            m_ValParam = GetParam()[0];
            m_DamageType = EZMath.IDFloatToInt(GetParam()[1]);
            m_DamageDtTime = GetParam()[2];
            // Starting the timer at a full interval makes the first DUpdate deal a hit at once.
            m_CurDamageTime = m_DamageDtTime;
            if (m_DamageType == 2)
            {
                // Type 2 scales the parameter by the hero's weapon attack, e.g. 0.5 with attack 40
                // gives 20 per hit.
                m_ValParam *= (float)Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
            }
        }
        public void ResetDamageInfo(float damageVal, float curTime, float dtTime, float keepTime)
        {
            ResetBuffTime(curTime);
            SetBuffKeepTime(keepTime);
            // The same curTime is written to both the buff's elapsed time and the tick timer.
            m_CurDamageTime = curTime;
            m_DamageDtTime = dtTime;
            m_ValParam = damageVal;
        }
        public void ResetCurseInfo(float damageVal, float curTime, float addTime)
        {
            ResetBuffTime(curTime);
            m_DamageDtTime += addTime;
            // Keep time becomes 1.1 times the lengthened interval, e.g. interval 2 plus 1 gives 3
            // and a keep time of 3.3 seconds.
            SetBuffKeepTime(m_DamageDtTime * 1.1f);
            m_CurDamageTime = curTime;
            m_ValParam = damageVal;
        }
        public override void DUpdate(float dt)
        {
            if (TryCurseHitMonster())
            {
                // Setting the timer to one full interval guarantees that the check below fires
                // this frame.
                m_CurDamageTime = m_DamageDtTime;
            }
            m_CurDamageTime += dt;
            if (m_CurDamageTime >= m_DamageDtTime)
            {
                m_CurDamageTime -= m_DamageDtTime;
                HitMonster();
            }
            base.DUpdate(dt);
        }
        public override float GetDamage()
        {
            float addition = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.PantsOriange);
            if (addition > 0 && m_AIBuffMgr.HasBuffByType(DYBuffType.AIDamageBuffFire))
            {
                // With addition 0.5 and no extern bonus, a value of 10 deals 15.
                return m_ValParam * (1 + m_ExternDamageParam + addition);
            }
            return m_ValParam * (1 + m_ExternDamageParam);
        }
    }
}
