/*
 * Takes a pooled bullet for the scene, sets its attack with a damage factor of 1 and restores its
 * penetration and bounce to their maximums. No sender or trigger flags are written to AtkData.
 */
using UnityEngine;


namespace MELVILIX
{
    public class DYSceneBulletEmitter
    {   
        public DYTrackBullet GetBullet(int bulletId, double atk)
        {
            DYTrackBullet enemyBullet = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);
            enemyBullet.SetData(atk, 1f);

            enemyBullet.SetCurPenetrationVal(enemyBullet.MaxPenetrationVal);
            enemyBullet.SetBounceVal(enemyBullet.MaxBounceVal);
            return enemyBullet;
        }
    }
}
