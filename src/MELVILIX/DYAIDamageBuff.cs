/*
 * Periodic damage buff on an AI monster, set up from the same three parameters as the curse buff
 * but without the lethal-hit shortcut and using the base GetDamage. Each update adds dt to a timer
 * and hits the monster whenever a full interval has passed, carrying the remainder forward.
 */
namespace MELVILIX
{
    public class DYAIDamageBuff : DYDamageBuffBase
    {
        private float m_CurDamageTime;
        public override void BuffInit(DYAIBuffMgr heroBuffMgr, float keepTime, float val)
        {
            base.BuffInit(heroBuffMgr, keepTime, val);
            m_ValParam = GetParam()[0];
            m_DamageType = EZMath.IDFloatToInt(GetParam()[1]);
            m_DamageDtTime = GetParam()[2];
            // The timer starts full, so the first update hits at once.
            m_CurDamageTime = m_DamageDtTime;
            if (m_DamageType == 2)
            {
                m_ValParam *= (float)Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
            }
        }
        /// <summary>
        /// Replaces timing and damage wholesale; curTime goes to both the buff's elapsed time and
        /// the tick timer.
        /// </summary>
        public void ResetDamageInfo(float damageVal, float curTime, float dtTime, float keepTime)
        {
            ResetBuffTime(curTime);
            SetBuffKeepTime(keepTime);
            m_CurDamageTime = curTime;
            m_DamageDtTime = dtTime;
            m_ValParam = damageVal;
        }
        public void ResetCurseInfo(float damageVal, float curTime, float addTime)
        {
            ResetBuffTime(curTime);
            m_DamageDtTime += addTime;
            SetBuffKeepTime(m_DamageDtTime * 1.1f);
            m_CurDamageTime = curTime;
            m_ValParam = damageVal;
        }
        public override void DUpdate(float dt)
        {
            
            m_CurDamageTime += dt;
            // At most one hit per frame: with interval 0.5 and dt 1.2, one hit fires and 0.7
            // carries over, so the next frame fires again.
            if (m_CurDamageTime >= m_DamageDtTime)
            {
                m_CurDamageTime -= m_DamageDtTime;
                HitMonster();
            }
            // The base update runs after the hit, so a buff expiring this frame still deals its
            // tick.
            base.DUpdate(dt);
        }
    }
}
