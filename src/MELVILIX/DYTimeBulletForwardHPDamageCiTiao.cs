/*
 * Fires the same centred fan as the forward bullet item every m_CD seconds, but damage grows with
 * the hero's current HP. Each bullet's attack is weapon attack × param 3 × current HP, read at the
 * moment of firing. Params 0 to 4 are count, bullet id, spacing, HP factor and cooldown.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYTimeBulletForwardHPDamageCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount;
        private int m_BulletId;

        private float m_BulletDtAngle;

        private double m_DamageParamVal;

        private float m_CD;

        private float m_CurTime;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_BulletDtAngle = (float)GetCitiaoParam()[2];
            // The value goes through float before being stored as double, so it carries float
            // precision only.
            m_DamageParamVal = (float)GetCitiaoParam()[3];
            m_CD = (float)GetCitiaoParam()[4];

            m_CurTime = 0;
        }

        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);

            m_CurTime += dt;

            if (m_CurTime >= m_CD)
            {
                m_CurTime -= m_CD;
                AddBullet();
            }
        }

        public bool AddBullet()
        {
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            double atk = heroPlayer.BattleWpnMgr.GetWpnAtk();

            double hp = heroPlayer.HeroData.GetCurHp();
            // Weapon attack 100, factor 0.01 and HP 500 give 100 × 0.01 × 500 = 500 attack per
            // bullet.
            atk = atk * m_DamageParamVal * hp;

            // Fan centring works as in the forward item: 3 bullets at 20 degrees go out at -20, 0
            // and 20.
            float startAngle = -m_BulletDtAngle * (m_BulletCount - 1) / 2.0f;

            for (int i = 0; i < m_BulletCount; i++)
            {
                heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk).Init(heroPlayer.RotateNode.transform, startAngle, 0);

                startAngle += m_BulletDtAngle;
            }

            return true;
        }
    }
}
