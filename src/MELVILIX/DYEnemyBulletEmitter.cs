/*
 * Gives a monster a pooled tracking bullet. It takes the bullet from the scene cache, sets the
 * attack with a damage factor of 1, and restores penetration and bounce to their maximums. It
 * marks the monster as sender and turns off the bullet-buff and magic-crystal triggers. The caller
 * then initializes and places the bullet.
 */
using UnityEngine;


namespace MELVILIX
{
    public class DYEnemyBulletEmitter
    {
        private DYAIMonster m_AIPlayer;
        public DYEnemyBulletEmitter(DYAIMonster player)
        {
            m_AIPlayer = player;
        }
        public DYTrackBullet GetBullet(int bulletId, double atk)
        {
            DYTrackBullet enemyBullet = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);
            enemyBullet.SetData(atk, 1f);

            enemyBullet.SetCurPenetrationVal(enemyBullet.MaxPenetrationVal);
            enemyBullet.SetBounceVal(enemyBullet.MaxBounceVal);
            enemyBullet.AtkData.AIPlayer = m_AIPlayer;
            enemyBullet.AtkData.Sender = m_AIPlayer;
            enemyBullet.AtkData.TiggerBulletBuff = false;
            enemyBullet.AtkData.TiggerMagicCrystal = false;
            return enemyBullet;
        }

    
    }

}
