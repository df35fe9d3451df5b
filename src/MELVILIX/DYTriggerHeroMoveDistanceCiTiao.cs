/*
 * Fires a fan of bullets from the hero each time the hero has travelled a configured distance, and
 * from the shadow player as well when present. Init stores the hero's starting position. DUpdate
 * adds the distance moved since the last frame to a counter and, once the counter exceeds the
 * trigger distance, fires a volley at the current weapon attack.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerHeroMoveDistanceCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletId = 1; //生成的子弹id
        private int m_BulletCount = 1; //生成的子弹个数

        float m_TriggerDistance;
        float m_DistanceCounter;
        float m_DtAngle;

        Vector3 m_PlayerLastPos;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DtAngle = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);

            m_TriggerDistance = EZMath.IDDoubleToInt(GetCitiaoParam()[3]);
            // Starting from the current position keeps the first frame's step at zero.
            m_PlayerLastPos = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.GetPos();

            m_DistanceCounter = 0;
        }


        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            Vector3 curPlayerPos = heroPlayer.GetPos();
            float curAddDistance = (curPlayerPos - m_PlayerLastPos).magnitude;
            m_PlayerLastPos = curPlayerPos;

            m_DistanceCounter += curAddDistance;
            if (m_DistanceCounter > m_TriggerDistance)
            {
                // Subtracting keeps the surplus: with a distance of 10, a counter of 12 leaves 2.
                // Only one volley fires per frame, even if several distances were covered.
                m_DistanceCounter -= m_TriggerDistance;
                double wpnAtk = heroPlayer.BattleWpnMgr.GetWpnAtk();

                int bulletId = m_BulletId;
                if (bulletId <= 0)
                {
                    bulletId = heroPlayer.BattleWpnMgr.CurWeaponItem.bulletID;
                }

                // Angles are centred on the facing: a count of 3 with a step of 20 gives -20, 0
                // and 20 relative to RotateNode.
                float startAngle = -m_DtAngle * (m_BulletCount - 1) / 2;

                for (int i = 0; i < m_BulletCount; i++)
                {
                    heroPlayer.BulletEmitter.SummonBullet(bulletId, wpnAtk)
                        .Init(heroPlayer.RotateNode, startAngle);
                    startAngle += m_DtAngle;
                }

                HeroPlayer shadowPlayer = Global.gApp.CurBattleScene.PlayerMgr.ShadowPlayer;
                if (shadowPlayer != null)
                {
                    startAngle = -m_DtAngle * (m_BulletCount - 1) / 2;

                    for (int i = 0; i < m_BulletCount; i++)
                    {
                        shadowPlayer.BulletEmitter.SummonBullet(bulletId, wpnAtk)
                            .Init(shadowPlayer.RotateNode, startAngle);
                        startAngle += m_DtAngle;
                    }
                }
            }
        }
    }
}
