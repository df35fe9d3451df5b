/*
 * Counts summoned bullets. On every Nth bullet, it multiplies that bullet's attack by one plus the
 * first parameter and adds bullets to the weapon clip. N is the third trigger parameter.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 火力压制
    /// </summary>
    public class DYIncDamageReloadClipCiTiao : DYTriggerEventCiTiao
    {
        private double m_DamageVal;
        private int m_BulletClipCount;
        private int m_SumCount;
        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_DamageVal = GetCitiaoParam()[0];
            m_BulletClipCount = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
        }

        protected override bool OnSummonBullet(DYBaseBullet baseBullet)
        {
            m_SumCount++;
            // Example: with N = 5, bullets 1 to 4 are unchanged and return false, the 5th is
            // boosted and returns true, then the count restarts.
            if (m_SumCount >= EZMath.IDDoubleToInt(GetCitiaoTriggerParam()[2]))
            {
                m_SumCount = 0;
                baseBullet.AtkData.MulAtk(1 + m_DamageVal);
                // The number added is the second parameter.
                Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.AddBulletClip(m_BulletClipCount);
                return true;
            }
            return false;
        }

        protected override void TriggerSucess()
        {
        }
    }
}
