/*
 * When a hero bullet hits a monster carrying the buff named by the first special trigger
 * parameter, fires an extra tracking bullet at that monster. Its damage is the weapon attack times
 * the second parameter.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 过载
    /// </summary>
    public class DYOverloadCiTiao : DYTriggerEventCiTiao
    {
        private int m_DstBuffId = -1;
        private int m_BulletId;
        private double m_DamageParam;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            // specialtriggerParam must hold at least one value here.
            m_DstBuffId = EZMath.IDDoubleToInt(CiTiaoItem.specialtriggerParam[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_DamageParam = GetCitiaoParam()[1];
        }

        protected override bool OnMonsterOnHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            if (dYAIMonster.BuffMgr.GetBuffById(m_DstBuffId) != null)
            {
                // Example: a weapon attack of 80 and a parameter of 0.5 give 40.
                double addDamage = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                addDamage *= m_DamageParam;
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                int bulletId = m_BulletId;
                // A bullet id of zero or less falls back to the current weapon's bullet.
                if (bulletId <= 0)
                {
                    bulletId = heroPlayer.BattleWpnMgr.CurWeaponItem.bulletID;
                }
                DYTrackBullet bullet = heroPlayer.BulletEmitter.SummonBullet(bulletId, addDamage, SummType.Normal);
                bullet.Init(dYAIMonster.transform, 0, 0);
            }
            return false;
        }

        protected override void TriggerSucess()
        {
        }
    }
}
