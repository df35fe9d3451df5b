/*
 * Every m_CD seconds, shoots tracking bullets at enemies within the hero weapon's attack range.
 * The shot count is param 0, plus the weapon's bullet curves when the hero has a
 * TrackingBulletExtraCount buff. AddBullet tells DUpdate whether it fired. When there is no
 * target, the timer is pushed back one second and is not consumed, so the next try comes about a
 * second later.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYSummonBulletInAtkRange : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount;
        private int m_BulletId;
        private float m_CD;

        private float m_CurTime;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_CD = (float)GetCitiaoParam()[2];

            m_CurTime = 0;
        }

        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);

            m_CurTime += dt;

            // On failure the CD is not subtracted, but AddBullet has already taken 1 off. With CD
            // 3, a failed try at 3.02 leaves 2.02, so the next check runs about a second later.
            if (m_CurTime >= m_CD)
            {
                bool reset = AddBullet();
                if (reset)
                {
                    m_CurTime -= m_CD;
                }                
            }
        }

        public bool AddBullet()
        {
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            float atkRange = heroPlayer.BattleWpnMgr.GetAtkRange();

            var lockedObjs = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.FindRangeGo(atkRange);

            int lastCount = m_BulletCount;
            if(heroPlayer.BuffMgr.HasBuffByType(DYBuffType.TrackingBulletExtraCount))
            {
                int crueCount = heroPlayer.BattleWpnMgr.GetBulletCurves();
                lastCount += crueCount;
            }
                        
            // No target in range, or a count of zero or less, counts as a failed shot.
            if (lockedObjs.Count > 0 && lastCount > 0)
            {
                SummonBullet(heroPlayer, lockedObjs, lastCount);
            }
            else
            {
                m_CurTime -= 1;
                return false;
            }

            return true;
        }

        public void SummonBullet(HeroPlayer heroPlayer, List<DYLockObj> lockObjs, int lastCount)
        {
            double atk = heroPlayer.BattleWpnMgr.GetWpnAtk();

            // Targets are handed out in turn. With 5 bullets and 2 targets, the first pass hits 0
            // and 1 (3 left), the recursion hits 0 and 1 again (1 left), then 0.
            for (int i = 0; i < lockObjs.Count && lastCount > 0; i++)
            {
                DYLockObj lockObj = lockObjs[i];
                // Every bullet in the volley uses the same weapon attack, read once before the
                // loop.
                var bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk);
                bullet.Init(heroPlayer.RotateNode.transform, 0, 0);

                //目标
                (bullet as DYTrackBullet).SetTargetPos(lockObj.transform.position);
                lastCount--;
            }

            if(lastCount > 0)
            {
                // The caller guarantees at least one target, so each pass uses at least one bullet
                // and the recursion ends.
                SummonBullet(heroPlayer, lockObjs, lastCount);
            }
        }
    }
}
