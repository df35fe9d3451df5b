/*
 * Every m_CD seconds, fires a fan of m_BulletCount bullets centred on the hero's RotateNode
 * facing, with m_BulletDtAngle degrees between them. Damage type 0 scales the weapon attack by
 * param 4, and other types use param 4 as flat attack. Params 0 to 5 are count, bullet id,
 * spacing, damage type, damage value and cooldown.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYTimeBulletForwardCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount;
        private int m_BulletId;

        private float m_BulletDtAngle;

        private int m_DamageType;
        private double m_DamageParamVal;

        private float m_CD;

        private float m_CurTime;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_BulletDtAngle = (float)GetCitiaoParam()[2];
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[3]);
            m_DamageParamVal = GetCitiaoParam()[4];

            m_CD = (float)GetCitiaoParam()[5];

            // Starting at 0 fires the first fan after one full cooldown.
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
            double atk = 1;

            if (m_DamageType == 0)
            {
                atk = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                atk = atk * m_DamageParamVal;
            }
            else
            {
                atk = m_DamageParamVal;
            }

            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;

            // This centres the fan. Three bullets at 15 degrees go out at -15, 0 and 15, and four
            // at 10 degrees at -15, -5, 5 and 15.
            float startAngle = -m_BulletDtAngle * (m_BulletCount - 1) / 2.0f;

            for (int i = 0; i < m_BulletCount; i++)
            {
                heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk).Init(heroPlayer.RotateNode.transform, startAngle, 0);

                startAngle += m_BulletDtAngle;
            }

            // Always returns true; DUpdate ignores the result.
            return true;
        }
    }
}
