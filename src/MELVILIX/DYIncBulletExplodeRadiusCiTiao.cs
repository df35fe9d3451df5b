/*
 * Just before a bullet hits a monster, enlarges the bullet and its explode effect by the first
 * parameter.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 爆能强度
    /// </summary>
    public class DYIncBulletExplodeRadiusCiTiao : DYTriggerEventCiTiao
    {
        protected override void TriggerSucess()
        {
        }

        protected override bool OnMonsterOnPreHit(DYAtkBullet baseBullet, DYAIMonster dYAIMonster)
        {
            if (dYAIMonster == null)
            {
                return false;
            }
            float rate = EZMath.DoubleToFloat(GetCitiaoParam()[0]);
            // Sets an absolute uniform scale rather than one relative to the current scale: 0.3
            // gives 1.3 on every axis.
            Vector3 finalScaler = Vector3.one * (1 + rate);
            baseBullet.tsf.localScale = finalScaler;
            if (baseBullet.ExplodeBulletEffect)
            {
                baseBullet.ExplodeBulletEffect.Tsf.localScale = finalScaler;
            }
            return true;
        }
    }
}
