/*
 * Before a hero bullet hits, checks whether the monster's HP parameter is at least the first
 * special trigger param. If it is, passes param 0 to MulExternParamTemp on the bullet's attack
 * data and marks the damage as Type2.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerIncBulletDamageCiTiao : DYTriggerEventCiTiao
    {
        protected override void TriggerSucess()
        {
            
        }



        protected override bool OnMonsterOnPreHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            if (baseBullet.AtkData.HeroPlayer != null)
            {
                if (dYAIMonster.AIData.GetHpParam() >= CiTiaoItem.specialtriggerParam[0])
                {
                    baseBullet.AtkData.MulExternParamTemp(GetCitiaoParam()[0]);

                    baseBullet.AtkData.DamageType = DamageType.Type2;
                }
            }

            return false;
        }
    }
}
