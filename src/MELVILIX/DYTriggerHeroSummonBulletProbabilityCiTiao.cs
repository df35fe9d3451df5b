/*
 * On each monster hit made by an attack flagged as a bullet-buff trigger, rolls a chance. On
 * success it spawns a bullet at the hit monster, dealing weapon attack times the damage param.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerHeroSummonBulletProbabilityCiTiao : DYTriggerEventCiTiao
    {
        int m_BulletId = 1; //生成的子弹id
        float m_Ratio = 1;
        double m_DamageParam = 1; // HeroPlayer的攻击力 * m_DamageParam 


        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_Ratio = (float)GetCitiaoParam()[1];
            m_DamageParam = GetCitiaoParam()[2];
        }


        protected override  bool  OnMonsterOnHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            //攻击到的是子弹附带的BUFF
            if (baseBullet.AtkData.TiggerBulletBuff )
            {
                // The ratio is scaled by 10000 and compared with Unity's integer roll in 0..9999,
                // so a ratio of 1 or more always passes.
                if (EZMath.IDDoubleToInt(m_Ratio * 10000) >= Random.Range(0, 10000))
                {
                    double damage = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                    damage = damage * m_DamageParam;

                    Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BulletEmitter.SummonBullet(m_BulletId, damage)
                        .Init(dYAIMonster.transform, 0, 0);
                }
            }

            // Returns false, so other entries still process this hit.
            return false;
        }

        protected override void TriggerSucess()
        {
            
        }
    }
}
