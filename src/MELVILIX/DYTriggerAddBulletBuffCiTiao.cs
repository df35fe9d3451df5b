/*
 * Adds hit-buff info from the config params to each bullet the hero fires and to the bullet of
 * each hero super crit.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerAddBulletBuffCiTiao : DYTriggerEventCiTiao
    {

        protected override void TriggerSucess()
        {
        }

        protected override bool OnHeroFireBullet(DYBaseBullet bullet)
        {
            AddBulletHitBuff(bullet);

            return true;
        }

        protected override bool OnTriggerHeroSuperCrit(DYAtkBullet bullet)
        {
            AddBulletHitBuff(bullet);
            return true;
        }

        private void AddBulletHitBuff(DYBaseBullet bullet)
        {
            // Params are read as consecutive pairs, each pair passed as the two floats of one
            // AddHitBuffInfo call.
            for (int i = 0; i < GetCitiaoParam().Length; i += 2)
            {
                bullet.AtkData.AddHitBuffInfo((float)GetCitiaoParam()[i], (float)GetCitiaoParam()[i + 1]);
            }
        }
    }
}
