/*
 * A trigger effect that, on each successful trigger, spawns a fan of tracking bullets at the hero.
 * Its bullet count, bullet id, damage mode, damage value and angle range come from the entry's
 * params. Init reads the params and arms the cooldown, DUpdate counts the cooldown down every
 * frame, and TriggerSucess refuses to fire while the cooldown is still above zero. After a
 * successful trigger, the cooldown is restarted.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYTriggerHeroBullet2CiTiao : DYTriggerEventCiTiao
    {

        int m_BulletCount = 1;  //发射子弹数量
        int m_BulletId = 1;     //发射子弹ID
        int m_DamageType = 1;   //伤害类型 0-基于BulletID的 1-指定伤害
        //伤害计算时候的  ATK倍率参数
        double m_DamageParam = 1;
        /// <summary>
        /// Seconds left before the next fire; -1 means no cooldown is configured.
        /// </summary>
        float m_Cd = -1;

        float m_StartOffsetAngle1 = 0;
        float m_StartOffsetAngle2 = 0;
        float m_DtAngle = 0;

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);
            // Params [0] to [6] must all be present: count, bullet id, damage mode, damage value,
            // start-angle range low and high, and the angle step between bullets.
            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
            m_DamageParam = GetCitiaoParam()[3];
            m_StartOffsetAngle1 = (float)GetCitiaoParam()[4];
            m_StartOffsetAngle2 = (float)GetCitiaoParam()[5];
            m_DtAngle = (float)GetCitiaoParam()[6];

            // The cooldown starts armed, so the first trigger is blocked until the configured time
            // has elapsed.
            ResetCD();
        }

        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);
            m_Cd -= dt;
        }

        private void ResetCD()
        {
            // specialtriggerParam [0] is the cooldown in seconds; an empty array disables the
            // cooldown.
            if (CiTiaoItem.specialtriggerParam.Length != 0)
            {
                m_Cd = (float)CiTiaoItem.specialtriggerParam[0];
            }
            else
            {
                m_Cd = -1;
            }
        }

        private int GetBulletID()
        {
            // Param2 holds pairs of (entry id, bullet id). The first pair whose entry is currently
            // in use supplies the bullet; otherwise the default m_BulletId is used.
            for (int i = 0; i < GetCitiaoParam2().Length; i += 2)
            {
                int usedID = EZMath.IDDoubleToInt(GetCitiaoParam2()[i]);
                //找到Group中对应的词条
                if (Global.gApp.CurBattleScene.CiTiaoMgr.GetCiTiaoIsUsed(usedID) != null)
                {
                    return EZMath.IDDoubleToInt(GetCitiaoParam2()[i + 1]);
                }
            }
            return m_BulletId;
        }

        protected override void TriggerSucess()
        {
            if (m_Cd > 0)
            {
                return;
            }
            ResetCD();

            double dmg = 0;
            // Mode 0 scales the current weapon attack by m_DamageParam; any other mode uses
            // m_DamageParam as a flat damage value.
            if (m_DamageType == 0)
            {
                dmg = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                dmg *= m_DamageParam;
            }
            else
            {
                dmg = m_DamageParam;
            }
            float heroRotate = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.RotateNode.eulerAngles.z;
            // A random start angle is taken relative to the hero's rotation, and bullet i is
            // offset by step × i. For example, with a hero rotation of 90, offsets of 10 and 10, a
            // step of 15 and 3 bullets, the angles are 100, 115 and 130.
            float sAngle = Random.Range(m_StartOffsetAngle1 + heroRotate, m_StartOffsetAngle2 + heroRotate);
            float dtAngle = m_DtAngle;
            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            Vector3 heroPos = heroPlayer.transform.position - Vector3.forward * 0.8f;

            int bulletid = GetBulletID();
            // A bullet id of zero or less falls back to the bullet of the current weapon.
            if(bulletid <= 0)
            {
                bulletid = heroPlayer.BattleWpnMgr.CurWeaponItem.bulletID;
            }
            for (int i = 0; i < m_BulletCount; i++)
            {
                float angle = sAngle + dtAngle * i;
                //创建子弹
                DYTrackBullet bullet = heroPlayer.BulletEmitter.SummonBullet(bulletid, dmg, SummType.Normal);
                bullet.Init(heroPlayer.transform, angle, 0);
                bullet.transform.position = heroPos;
            }
        }
    }
}
