/*
 * Every m_DtTime seconds, fires a ring of m_BulletCount bullets evenly spaced around the hero from
 * a random start angle. Damage type 0 scales the weapon attack by param 3, and any other type uses
 * param 3 as flat attack. With bind set to 1, the bullets are parented to the hero and move with
 * it.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace MELVILIX
{
    public class DYTimeBulletCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount = 1;
        private int m_BulletId = 1;
        private int m_DamageType = 1;
        private double m_DamageParamVal = 1;
        private float m_DtTime = 1;

        private float m_CurTime = 0;

        private int m_BulletBind = 0;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
            m_DamageParamVal = GetCitiaoParam()[3];
            m_DtTime = (float)GetCitiaoParam()[4];
            m_BulletBind = EZMath.IDDoubleToInt(GetCitiaoParam()[5]);

            // Starting at a full interval makes the first ring fire on the first DUpdate.
            m_CurTime = m_DtTime;
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if(m_CurTime >= m_DtTime)
            {
                m_CurTime -= m_DtTime;
                AddBullet();
            }
        }

        private void AddBullet()
        {
            double atk = 1;

            // Type 0 example: weapon attack 200 with param 1.5 gives 300.
            if (m_DamageType == 0)
            {
                atk = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                atk = atk * m_DamageParamVal;
            }
            else
            {
                atk = m_DamageParamVal;
            }

            // The integer overload of Random.Range returns a whole degree from 0 to 359.
            float angle = UnityEngine.Random.Range(0, 360);
            // This is integer division, so 7 bullets get 51 degrees each and the last gap is 54; a
            // count of 0 throws DivideByZeroException.
            float dtAngle = 360 / m_BulletCount;

            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            Vector3 pos = heroPlayer.transform.position;
            for (int i = 0; i < m_BulletCount; i++)
            {
                float curAngle = angle + dtAngle * i;
                var bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk);
                bullet.Init(heroPlayer.transform, curAngle, 0);
                // Every bullet starts at the hero's world position captured before the loop,
                // whatever Init placed it at.
                bullet.transform.position = pos;

                //如果子弹绑定
                if (m_BulletBind == 1)
                {
                    // Reparenting without keeping world position, then zeroing localPosition, pins
                    // the bullet to the hero's origin.
                    bullet.transform.SetParent(heroPlayer.transform, false);
                    bullet.transform.localPosition = Vector3.zero;
                }
            }
        }
    }
}
