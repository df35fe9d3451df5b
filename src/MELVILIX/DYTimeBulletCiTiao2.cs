/*
 * Every m_DtTime seconds, fires one bullet from the hero, shifted by m_PosOffset on world x and
 * turned by m_StartAngle about z. Damage follows the same rule as the ring items: type 0 scales
 * the weapon attack by the param, and other types use it flat. Params 0 to 6 are bullet id, damage
 * type, damage value, interval, offset, start angle and bind flag.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class DYTimeBulletCiTiao2 : DYBattleCiTiaoBaseItem
    {
        private int m_BulletId = 1;
        private int m_DamageType = 1;
        private double m_DamageParamVal = 1;
        private float m_DtTime = 1;

        private float m_PosOffset;
        private float m_StartAngle;
        private int m_BulletBind;

        private float m_CurTime = 0;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageParamVal = GetCitiaoParam()[2];
            m_DtTime = (float)GetCitiaoParam()[3];
            m_PosOffset = (float)GetCitiaoParam()[4];
            m_StartAngle = (float)GetCitiaoParam()[5];
            m_BulletBind = EZMath.IDDoubleToInt(GetCitiaoParam()[6]);
            // Starting at 0 delays the first shot by a full interval.
            m_CurTime = 0;
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_CurTime >= m_DtTime)
            {
                m_CurTime -= m_DtTime;
                AddBullet();
            }
        }

        private void AddBullet()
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

            var bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk);
            bullet.Init(heroPlayer.transform, 0, 0);
            //如果子弹绑定
            if (m_BulletBind == 1)
            {
                bullet.transform.SetParent(heroPlayer.transform, false);
                bullet.transform.localPosition = Vector3.zero;
            }

            // The offset is applied after any binding and is along world x, so it ignores which
            // way the hero faces.
            bullet.transform.position = bullet.transform.position + new Vector3(m_PosOffset, 0, 0);

            // The start angle is added on top of the rotation Init gave the bullet.
            bullet.transform.eulerAngles = bullet.transform.eulerAngles + new Vector3(0, 0, m_StartAngle);
        }
    }
}
