/*
 * Keeps a ring of bullets orbiting the hero and rebuilds it every m_DtTime seconds, or as soon as
 * the allowed count changes. The count is the weapon's bullet curves plus one, capped at param 0.
 * While a shadow player exists, a matching ring orbits it on a separate node under the bullet root
 * that DYSyncTsfPos moves to the shadow. AddBullet always recycles both rings before building new
 * ones, so only one set of each is alive. Param 6 is the orbit radius passed to Init, and param 7
 * is the spin rate in degrees per second.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYTimeBulletHotWheelCiTiao : DYBattleCiTiaoBaseItem
    {
        private int m_BulletCount = 1;
        private int m_BulletId = 1;
        private int m_DamageType = 1;
        private double m_DamageParamVal = 1;
        private float m_DtTime = 1;

        private float m_CurTime = 0;

        private float m_Radius;
        private float m_RSpeed;

        private int m_BulletBind;

        /// <summary>
        /// Parented to the hero's UnScaleNode, so the wheel follows the hero; spinning this node
        /// carries the bullets around.
        /// </summary>
        private Transform m_RotateNode;
        /// <summary>
        /// The shadow ring's node lives under the global bullet node, and SyncTsf makes it follow
        /// the shadow hero.
        /// </summary>
        private DYSyncTsfPos m_ShadowNodeTools;

        private List<DYBaseBullet> m_HotWheelBullet = new List<DYBaseBullet>(4);

        private List<DYBaseBullet> m_HotWheelShadowBullet = new List<DYBaseBullet>(4);

        public override void Init(DYCiTiaoBaseGroup ciTiaoBaseGroup, DYCiTiaoItemData ciTiaoItemData)
        {
            base.Init(ciTiaoBaseGroup, ciTiaoItemData);

            m_BulletCount = EZMath.IDDoubleToInt(GetCitiaoParam()[0]);
            m_BulletId = EZMath.IDDoubleToInt(GetCitiaoParam()[1]);
            m_DamageType = EZMath.IDDoubleToInt(GetCitiaoParam()[2]);
            m_DamageParamVal = GetCitiaoParam()[3];
            m_DtTime = (float)GetCitiaoParam()[4];
            m_BulletBind = EZMath.IDDoubleToInt(GetCitiaoParam()[5]);

            m_Radius = EZMath.IDDoubleToInt(GetCitiaoParam()[6]);
            m_RSpeed = EZMath.IDDoubleToInt(GetCitiaoParam()[7]);

            // Starting at a full interval builds the ring on the first DUpdate.
            m_CurTime = m_DtTime;

            m_RotateNode = new GameObject("HotWheel").transform;
            m_RotateNode.SetParent(Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.UnScaleNode, false);
            // Sets the wheel 0.8 units along local -z from the hero.
            m_RotateNode.localPosition = -Vector3.forward * 0.8f;

            GameObject shadowNodeGo = new GameObject("HotWheel");
            m_ShadowNodeTools = shadowNodeGo.AddComponent<DYSyncTsfPos>();
            m_ShadowNodeTools.Offset = -Vector3.forward * 0.8f;
            m_ShadowNodeTools.transform.SetParent(Global.gApp.gBulletNode.transform);
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_CurTime >= m_DtTime)
            {
                m_CurTime -= m_DtTime;
                AddBullet();
            }
            else
            {
                // With param 0 at 4, curves rising from 1 to 2 takes the wanted count from 2 to 3.
                // The ring is rebuilt at once, and the timer restarts so the next periodic rebuild
                // comes a full interval later.
                int curBulletCount = Mathf.Min(1 + Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetBulletCurves(), EZMath.IDDoubleToInt(GetCitiaoParam()[0]));
                if(curBulletCount != m_HotWheelBullet.Count)
                {
                    AddBullet();
                    m_CurTime = 0;
                }
            }

            if (m_RotateNode != null)
            {
                // Spin is param 7 degrees per second about z, scaled by the frame time.
                m_RotateNode.transform.Rotate(Vector3.forward, (float)GetCitiaoParam()[7] * dt);
            }

            if(m_ShadowNodeTools != null)
            {
                if(Global.gApp.CurBattleScene.PlayerMgr.ShadowPlayer == null)
                {
                    // Once the shadow is gone, the sync target is dropped and its ring is
                    // recycled.
                    m_ShadowNodeTools.SyncTsf = null;
                    if (m_HotWheelShadowBullet.Count > 0)
                    {
                        RecycleShadowBullet();
                    }
                }
                else
                {
                    if (m_HotWheelShadowBullet.Count == 0 && m_HotWheelBullet.Count > 0)
                    {
                        // A shadow with no ring yet triggers a full rebuild, so both rings are
                        // recreated together.
                        AddBullet();
                    }
                }
                // The shadow node spins at the same rate as the main node.
                m_ShadowNodeTools.transform.Rotate(Vector3.forward, (float)GetCitiaoParam()[7] * dt);
            }
        }

        private void RecycleShadowBullet()
        {
            foreach (var bullet in m_HotWheelShadowBullet)
            {
                bullet.RecycleBullet(RecycleReason.TimeOver);
            }
            m_HotWheelShadowBullet.Clear();
        }

        private void AddBullet()
        {
            foreach(var bullet in m_HotWheelBullet)
            {
                bullet.RecycleBullet(RecycleReason.TimeOver);
            }
            m_HotWheelBullet.Clear();

            // Both rings are rebuilt together, so they share the same random start angle and
            // count.
            RecycleShadowBullet();

            double atk = 1;

            if (m_DamageType == 0)
            {
                atk = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetWpnAtk();
                atk = atk * GetCitiaoParam()[3];
            }
            else
            {
                atk = GetCitiaoParam()[3];
            }

            // Example: 2 bullet curves give 3 bullets unless param 0 is smaller.
            int bulletCount = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BattleWpnMgr.GetBulletCurves() + 1;
            bulletCount = Mathf.Min(bulletCount, EZMath.IDDoubleToInt(GetCitiaoParam()[0]));

            float angle = UnityEngine.Random.Range(0, 360);
            // This is integer division: 3 bullets sit 120 degrees apart, and 7 would sit 51
            // degrees apart.
            float dtAngle = 360 / bulletCount;

            HeroPlayer heroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            for (int i = 0; i < bulletCount; i++)
            {
                float curAngle = angle + dtAngle * i;
                var bullet = heroPlayer.BulletEmitter.SummonBullet(m_BulletId, atk);
                // Wheel bullets are built with TiggerMagicCrystal off, and the shadow ring below
                // does the same.
                bullet.AtkData.TiggerMagicCrystal = false;
                // Each bullet is parented to the spinning node before Init, so it orbits at radius
                // param 6 as the node turns.
                bullet.transform.SetParent(m_RotateNode, false);
                bullet.Init(m_RotateNode.transform, curAngle, (float)GetCitiaoParam()[6]);
                m_HotWheelBullet.Add(bullet);
            }

            HeroPlayer shadowHero = Global.gApp.CurBattleScene.PlayerMgr.ShadowPlayer;
            if(shadowHero != null)
            {
                // Points the sync tool at the shadow hero so the shadow ring follows it.
                m_ShadowNodeTools.SyncTsf = shadowHero.transform;

                for (int i = 0; i < bulletCount; i++)
                {
                    float curAngle = angle + dtAngle * i;
                    var bullet = shadowHero.BulletEmitter.SummonBullet(m_BulletId, atk);
                    bullet.AtkData.TiggerMagicCrystal = false;
                    bullet.transform.SetParent(m_ShadowNodeTools.transform, false);
                    bullet.Init(m_ShadowNodeTools.transform, curAngle, (float)GetCitiaoParam()[6]);
                    m_HotWheelShadowBullet.Add(bullet);
                }
            }
        }
    }
}
