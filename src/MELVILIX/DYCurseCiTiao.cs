/*
 * On hits from bullets whose attack data has TiggerBulletBuff set, rolls a chance and, on success,
 * applies a timed buff to the monster. The parameters are chance, buff id and time.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYCurseCiTiao : DYTriggerEventCiTiao
    {
        protected override bool OnMonsterOnHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            // The chance is scaled to 10000: 0.25 becomes 2500, compared against an integer roll
            // from 0 to 9999.
            if (baseBullet.AtkData.TiggerBulletBuff && (EZMath.IDDoubleToInt(GetCitiaoParam()[0] * 10000) >= Random.Range(0, 10000)))
            {
                TriggerCurseBuff(baseBullet,dYAIMonster);
            }
            return false;
        }

        private void TriggerCurseBuff(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            int buffId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            double time = GetCitiaoParam()[2];
            baseBullet.AddMonsterBuff(dYAIMonster, buffId, time);
        }

        protected override void TriggerSucess()
        {
        }
    }
}
