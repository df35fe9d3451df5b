/*
 * Fires a fan of tracking bullets from the hero each time the hero lands a crit, and from the
 * shadow player as well when one exists. Init reads the bullet count, bullet id, damage mode,
 * damage value and angle range from the citiao params. A cooldown taken from the first special
 * trigger param counts down in DUpdate and is reset by each volley. Super crits are consumed
 * without firing.
 */
using UnityEngine;


namespace MELVILIX
{
    public class DYTriggerHeroBulletCiTiao : DYTriggerEventCiTiao
    {
        private int m_BulletCount = 1;//生成的子弹个数
        private int m_BulletId = 1;//生成的子弹id
        private int m_DamageType = 1;// 伤害类型  0表示比例填入攻击力的百分比  1表示直接填入攻击力数值
        private double m_DamageParam = 1;// 有多种含义
        private float m_Cd = -1;//触发间隔
        private float m_StartOffsetAngle1;
        private float m_StartOffsetAngle2;
        private float m_DtAngle;


        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
            m_DamageParam = GetCitiaoParam()[3];

            m_StartOffsetAngle1 = (float) GetCitiaoParam()[4];
            m_StartOffsetAngle2 = (float) GetCitiaoParam()[5];
            m_DtAngle = (float) GetCitiaoParam()[6];

            ResetCD();
        }

        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);

            m_Cd -= dt;
        }

        void ResetCD()
        {
            // With no special trigger param the cooldown is -1, which never blocks TriggerSucess.
            if (CiTiaoItem.specialtriggerParam.Length > 0)
            {
                m_Cd = (float) CiTiaoItem.specialtriggerParam[0];
            }
            else
            {
                m_Cd = -1;
            }
        }

        /// <summary>
        /// Param2 holds pairs of (citiao id, bullet id), and the first pair whose citiao is in use
        /// wins. For example, [12, 500, 13, 600] with only 13 in use gives 600. If none is in use,
        /// the bullet id from param 1 is used.
        /// </summary>
        int GetBulletID()
        {
            for (int i = 0; i < GetCitiaoParam2().Length; i += 2)
            {
                int citiaoId = EZMath.IDDoubleToInt(GetCitiaoParam2()[i]);
                if (Global.gApp.CurBattleScene.CiTiaoMgr.GetCiTiaoIsUsed(citiaoId) != null)
                {
                    return EZMath.IDDoubleToInt(GetCitiaoParam2()[i + 1]);
                }
            }

            return m_BulletId;
        }


        protected override void TriggerSucess()
        {
            // While the cooldown is above zero, crits do nothing.
            if (m_Cd > 0)
            {
                return;
            }

            ResetCD();

            //子弹攻击力的比例系数
            double damage = 0;
            // Mode 0 multiplies the weapon attack by the damage param, so attack 200 with param
            // 0.5 gives 100. Any other mode uses the param as flat damage.
            if (m_DamageType == 0)
            {
                damage = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                damage = damage * m_DamageParam;
            }
            else
            {
                damage = m_DamageParam;
            }

            float angle = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.RotateNode.eulerAngles.z;
            //子弹发射起始角度
            float offsetAngle = Random.Range(m_StartOffsetAngle1 + angle, m_StartOffsetAngle2 + angle);
            //子弹偏差角度
            float dtAngle = m_DtAngle;

            //生成子弹
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            Vector3 bulletPos = heroPlayer.transform.position - Vector3.forward * 0.8f;
            int bulletId = GetBulletID();
            // A bullet id of zero or less falls back to the current weapon's bullet.
            if (bulletId <= 0)
            {
                bulletId = heroPlayer.BattleWpnMgr.CurWeaponItem.bulletID;
            }


            for (int i = 0; i < m_BulletCount; i++)
            {
                // Bullets spread by a fixed step: a start of 10, a step of 15 and a count of 3
                // give 10, 25 and 40.
                float finalOffsetAngle = offsetAngle + dtAngle * i;
                DYTrackBullet dytrackBullet = heroPlayer.BulletEmitter.SummonBullet(bulletId, damage);

                dytrackBullet.Init(heroPlayer.transform, finalOffsetAngle);
                dytrackBullet.transform.position = bulletPos;
            }

            // The shadow fires the same volley, with the same angles and damage, from its own
            // position.
            HeroPlayer shadowPlayer = Global.gApp.CurBattleScene.PlayerMgr.ShadowPlayer;
            if (shadowPlayer != null)
            {
                Vector3 shadowBulletPos = shadowPlayer.transform.position - Vector3.forward * 0.8f;
                for (int i = 0; i < m_BulletCount; i++)
                {
                    float finalOffsetAngle = offsetAngle + dtAngle * i;
                    DYTrackBullet dytrackBullet = shadowPlayer.BulletEmitter.SummonBullet(bulletId, damage);

                    dytrackBullet.Init(shadowPlayer.transform, finalOffsetAngle);
                    dytrackBullet.transform.position = shadowBulletPos;
                }
            }
        }


        /// <summary>
        /// Returns true without firing, so super crits never spawn this volley.
        /// </summary>
        protected override bool OnTriggerHeroSuperCrit(DYAtkBullet bullet)
        {
            return true;
        }


        //发生暴击时 触发
        protected override bool OnTriggerHeroCrit(DYAtkBullet bullet)
        {
            TriggerSucess();
            return true;
        }
    }
}
