/*
 * While the hero has a holy shield, fires a volley of tracking bullets at nearby monsters at a
 * fixed interval. The parameters are interval, bullet count, bullet id and a damage multiplier
 * applied to the weapon attack.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 圣盾冲击
    /// </summary>
    public class DYHolyShieldImPackCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount = 1;
        private int m_BulletId = 1;
        private double m_DamageVal = 1;
        private float m_DtTime = 1;
        /// <summary>
        /// Starts at 1, so with an interval of 1 or less the first shielded update fires.
        /// </summary>
        private float m_CurTime = 1;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_DtTime = (float)GetCitiaoParam()[0];
            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
            m_DamageVal = GetCitiaoParam()[3];
        }

        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);
            if (Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.HolyShield) > 0)
            {
                // The timer pauses, rather than resetting, while there is no shield.
                m_CurTime += dt;
                if (m_CurTime >= m_DtTime)
                {
                    // At most one volley per update, even if dt spans several intervals.
                    m_CurTime -= m_DtTime;
                    AddBullet();
                }
            }
        }

        private void AddBullet()
        {
            // Targets come from FindRangeGo with 8; when none are found the volley is skipped.
            var lockObj = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.FindRangeGo(8);
            if (lockObj.Count > 0)
            {
                HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                double realDamage = m_DamageVal * Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                for (int i = 0; i < m_BulletCount; i++)
                {
                    DYTrackBullet bullet = null;
                    // While several targets remain, each bullet takes a random one and removes it
                    // from the list; once one is left, every remaining bullet goes to it. Example:
                    // 3 targets and 5 bullets give two random distinct targets one bullet each and
                    // the last target three.
                    if (lockObj.Count > 1)
                    {
                        bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, realDamage, SummType.Normal);
                        int index = Random.Range(0, lockObj.Count);
                        bullet.Init(lockObj[index].transform, 0, 0);
                        lockObj.RemoveAt(index);
                    }
                    else if (lockObj.Count == 1)
                    {
                        bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, realDamage, SummType.Normal);
                        bullet.Init(lockObj[0].transform, 0, 0);

                    }
                }
            }
        }
    }
}
