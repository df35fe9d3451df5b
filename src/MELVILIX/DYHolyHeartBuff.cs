/*
 * Pre-hit trigger: when the bullet's id equals GetParam()[1], the hero's current HP, converted to
 * int, times GetParam()[2] is added to the attack as an extra parameter.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 圣心光环Buff
    /// </summary>
    public class DYHolyHeartBuff : DYTriggerEventBuff
    {
        public override void HandleAIPreHitted(DYAtkBullet dYAtkBullet, DYAIMonster AIMonster)
        {
            if (EZMath.IDFloatToInt(GetParam()[1]) == dYAtkBullet.BulletItem.id)
            {
                var val = EZMath.IDDoubleToInt(m_HeroBuffMgr.HeroPlayer.GetHp()) * GetParam()[2];
                dYAtkBullet.AtkData.AddExternParam(val);
            }
        }
    }
}
