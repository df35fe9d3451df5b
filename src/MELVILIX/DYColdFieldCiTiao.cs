/*
 * Deals extra cold damage when a hero bullet hits a monster that already carries the buff named by
 * the item's first special trigger parameter, and can spawn an effect at the monster. The damage
 * scales with the hero's main bullet attack.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 寒冷刺骨
    /// </summary>
    public class DYColdFieldCiTiao : DYTriggerEventCiTiao
    {
        /// <summary>
        /// Stays -1 when specialtriggerParam is empty.
        /// </summary>
        private int m_RepeatBuffId = -1;
        private double m_DamageParam = -1;
        /// <summary>
        /// Set only when a second parameter exists; only positive ids spawn the effect.
        /// </summary>
        private int m_EffectId = -1;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            if (CiTiaoItem.specialtriggerParam.Length > 0)
            {
                m_RepeatBuffId = EZMath.IDDoubleToInt(CiTiaoItem.specialtriggerParam[0]);
            }
            m_DamageParam = GetCitiaoParam()[0];
            if (GetCitiaoParam().Length > 1)
            {
                m_EffectId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            }
        }

        protected override void TriggerSucess()
        {
        }

        protected override bool OnMonsterOnHit(DYAtkBullet baseBullet, DYAIMonster aIMonster)
        {
            if (aIMonster.BuffMgr.GetBuffById(m_RepeatBuffId) != null)
            {
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                // Example: a parameter of 0.5 plus a cold buff value of 0.2, times a main bullet
                // attack of 100, gives 70 damage.
                double damageVal = m_DamageParam + heroPlayer.BuffMgr.GetBuffVal(DYBuffType.BuffDamageCold);
                double realDamageVal = heroPlayer.BulletEmitter.GetMainBulletDamageAtk() * damageVal;
                aIMonster.OnHittedTriggerCiTiaoDamage(baseBullet.BulletItem.damageType, CiTiaoItem.id, realDamageVal);
                if (m_EffectId > 0)
                {
                    Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(m_EffectId, aIMonster.transform.position);
                }
                return true;
            }
            return false;
        }
    }
}
