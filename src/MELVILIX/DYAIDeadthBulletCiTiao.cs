/*
 * Fires a ring of delayed hero bullets from the spot where any monster dies, unless the hero is in
 * a car. Init reads the bullet count, the bullet id and a damage multiplier from the item's
 * params. AddListener and RemoveListener tie MonsterDeadth to the MonsterDead message. Each death
 * spreads the bullets evenly over 360 degrees from a random start angle, with the weapon's attack
 * scaled by the multiplier.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYAIDeadthBulletCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount = 1;
        private int m_BulletId = 1;
        private double m_DamageParam = 1;
        /// <summary>
        /// Summon type passed with every queued bullet; it is Normal until SetBroadSummBullet
        /// changes it.
        /// </summary>
        private SummType m_BroadSumBullet = SummType.Normal;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageParam = GetCitiaoParam()[2];
        }

        public void SetBroadSummBullet(SummType tag)
        {
            m_BroadSumBullet = tag;
        }

        private void MonsterDeadth(DYAIMonster dYAIMonster)
        {
            if ( Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.IsInCarState())
            {
                return;
            }
            double atk = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
            atk *= m_DamageParam;
            float offset = Random.Range(0, 360);
            // Integer division, so m_BulletCount must be above zero; 3 bullets gives 120 degrees
            // apart, while 7 gives 51, which leaves a small gap in the ring.
            float space = 360 / m_BulletCount;
            //子弹生成 垂直面上
            Vector3 pos = dYAIMonster.transform.position  - Vector3.forward * 0.8f;

            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            int bulletId = m_BulletId;
            // An id of zero or less falls back to the bullet of the hero's current weapon.
            if (bulletId <= 0)
            {
                bulletId = heroPlayer.BattleWpnMgr.CurWeaponItem.bulletID;
            }

            for (int i = 0; i < m_BulletCount; i++)
            {
                float offAngle = (offset + space * i);
                // Bullets are only queued here; the emitter's DUpdate spawns them on later frames.
                heroPlayer.BulletEmitter.SummonDelayBullet(bulletId, atk, m_BroadSumBullet, pos, offAngle, 0);
            }
        }

        protected override void AddListener()
        {
            base.AddListener();
            Global.gApp.gMsgDispatcher.AddListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadth);
        }

        protected override void RemoveListener()
        {
            base.RemoveListener();
            Global.gApp.gMsgDispatcher.RemoveListener<DYAIMonster>(MsgIds.MonsterDead, MonsterDeadth);
        }


    }
}
