/*
 * Builds hero bullets from the scene bullet cache and applies the hero's buffs to damage,
 * penetration, bounce, speed and scale. SummonBullet creates a bullet at once. SummonDelayBullet
 * records a request in a fixed chain of 513 preallocated DYHeroBulletInfo nodes, which DUpdate
 * drains at ten per frame at most. Normal summons broadcast HeroSummonBullet and HeroAddBullet,
 * while ghost summons broadcast nothing.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// One queued delayed-bullet request plus its links in the emitter's node chain; a BulletId of
    /// -1 marks a free node.
    /// </summary>
    public class DYHeroBulletInfo
    {
        public int BulletId = -1;
        public SummType SummType = SummType.Normal;
        public double Atk = 0.0f;
        public Vector3 Position;
        public float OffsetAngle;
        public float OffsetPos = 0.0f;
        public DYHeroBulletInfo PreNode;
        public DYHeroBulletInfo NextNode;
    }

    public class DYHeroBulletEmitter  : IDYUpdate
    {
        /// <summary>
        /// Number of nodes added after the head, for 513 nodes in all.
        /// </summary>
        private static int MaxCount = 512;
        private DYHeroBulletInfo m_HeadNode;
        private DYHeroBulletInfo m_TailNode;
        private HeroPlayer m_HeroPlayer;

        public DYHeroBulletEmitter(HeroPlayer player)
        {
            m_HeroPlayer = player;
            m_HeadNode = new DYHeroBulletInfo();
            DYHeroBulletInfo pre = m_HeadNode;
            for (int i = 0; i < MaxCount; i++)
            {
                DYHeroBulletInfo node = new DYHeroBulletInfo();
                pre.NextNode = node;
                node.PreNode = pre;
                pre = node;
                // Clearing NextNode at each step leaves the last node created as the end of the
                // chain.
                pre.NextNode = null;
            }
            m_TailNode = pre;
        }

        /// <summary>
        /// Uses the weapon's own AtkVal, applies the scale buff after CalcBuffInfo has reset scale
        /// to one, turns both triggers on, and sends no messages.
        /// </summary>
        public DYTrackBullet GetBullet(int bulletId, DYHeroWeapon weapon)
        {
            DYTrackBullet heroBullet = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);
            double atk = weapon.AtkVal;
            CalcAtkParam(heroBullet,  heroBullet.BulletItem, atk);
            CalcBuffInfo(heroBullet);

            heroBullet.transform.localScale = (1 + m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.BulletScale))  * Vector3.one;
            heroBullet.AtkData.TiggerBulletBuff = true;
            heroBullet.AtkData.TiggerMagicCrystal = true;
            return heroBullet;
        }

        /// <summary>
        /// Applies no buffs: damage factor 1, the bullet's base penetration and bounce, both
        /// triggers off and no broadcast.
        /// </summary>
        public DYTrackBullet SummonUnMsgBullet(int bulletId)
        {
            double atk = m_HeroPlayer.BattleWpnMgr.GetWpnAtk();
            DYTrackBullet ret = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);

            ret.SetData(atk, 1f);
            ret.AtkData.HeroPlayer = m_HeroPlayer;
            ret.AtkData.Sender = m_HeroPlayer;
            ret.SetCurPenetrationVal(ret.MaxPenetrationVal);
            ret.SetBounceVal(ret.MaxBounceVal);
            ret.AtkData.TiggerBulletBuff = false;
            ret.AtkData.TiggerMagicCrystal = false;
            return ret;
        }

        public DYTrackBullet SummonBullet(int bulletId, double atk, SummType summType = SummType.Normal)
        {
            DYTrackBullet heroBullet;
            if (summType == SummType.Normal)
            {
                heroBullet = SummNormalBullet(bulletId, atk);
            }
            else
            {
                heroBullet = SummGhostBullet(bulletId, atk);
            }

            // Only bullets matching the current weapon's bullet id get the BulletScale buff;
            // others keep the scale of one set by CalcBuffInfo.
            if (bulletId == m_HeroPlayer.BattleWpnMgr.CurWeaponItem.bulletID)
            {
                heroBullet.transform.localScale = (1 + m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.BulletScale)) * Vector3.one;
            }
            return heroBullet;
        }

        private DYTrackBullet SummNormalBullet(int bulletId, double atk)
        {
            DYTrackBullet heroBullet = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);
            CalcAtkParam(heroBullet, heroBullet.BulletItem, atk);
            CalcBuffInfo(heroBullet);
            heroBullet.AtkData.TiggerBulletBuff = false;
            heroBullet.AtkData.TiggerMagicCrystal = true;

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroSummonBullet, (DYBaseBullet)heroBullet);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroAddBullet, (DYBaseBullet)heroBullet);
            return heroBullet;
        }

        private DYTrackBullet SummGhostBullet(int bulletId, double atk)
        {
            DYTrackBullet heroBullet = Global.gApp.CurBattleScene.BulletCacheMgr.GetBullet(bulletId);
            CalcAtkParam(heroBullet, heroBullet.BulletItem, atk);
            CalcBuffInfo(heroBullet);
            heroBullet.AtkData.TiggerBulletBuff = false;
            heroBullet.AtkData.TiggerMagicCrystal = false;
            return heroBullet;
        }

        private void CalcAtkParam(DYTrackBullet heroBullet, DYBulletCfgItem bulletCfgItem, double atk)
        {
            double dmg = GetBulletDamage(bulletCfgItem);
            heroBullet.SetData(atk, dmg);
        }

        public double GetBulletDamage(DYBulletCfgItem bulletCfgItem)
        {
            // For BulletDamageInc 0.2 and a damage-type buff of 0.1, the factor is 1.3. Then
            // CurIncDamage times the bullet curves is added, capped at 0.6: 0.1 times 8 gives 0.8,
            // which is capped to 0.6, for 1.9 in total.
            double dmg = 1.0f + m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.BulletDamageInc) + m_HeroPlayer.BuffMgr.GetBuffVal(bulletCfgItem.damageType);
            dmg += Mathf.Min(m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.CurIncDamage) * m_HeroPlayer.BattleWpnMgr.GetBulletCurves(), 0.6f);
            return dmg;
        }

        public double GetMainBulletDamageAtk()
        {
            DYBulletCfgItem bulletCfgItem = m_HeroPlayer.BattleWpnMgr.GetMainBullet();
            double dmg = GetBulletDamage(bulletCfgItem);
            // Expected main-bullet damage: the buff factor times the bullet's damageParam times
            // the weapon attack.
            return dmg * bulletCfgItem.damageParam * m_HeroPlayer.BattleWpnMgr.GetWpnAtk();
        }

        private void CalcBuffInfo(DYTrackBullet heroBullet)
        {
            heroBullet.AtkData.HeroPlayer = m_HeroPlayer;
            heroBullet.AtkData.Sender = m_HeroPlayer;

            // Resetting the scale here means bullets that get no BulletScale adjustment end at
            // scale one.
            heroBullet.transform.localScale = Vector3.one;
            // Penetration and bounce buffs add whole counts on top of the bullet's maximums; speed
            // is multiplied by one plus BulletSpeed.
            heroBullet.SetCurPenetrationVal(heroBullet.MaxPenetrationVal + m_HeroPlayer.BuffMgr.GetBuffValInt(DYBuffType.BulletPenetrate));
            heroBullet.SetBounceVal(heroBullet.MaxBounceVal + m_HeroPlayer.BuffMgr.GetBuffValInt(DYBuffType.BulletBounce));
            heroBullet.MulSpeed(1 + m_HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.BulletSpeed));
        }
        private void ChangeTailNode(DYHeroBulletInfo newNode)
        {
            // Appends the node after the current tail and makes it the new end of the chain.
            newNode.PreNode = m_TailNode;
            m_TailNode.NextNode = newNode;
            m_TailNode = newNode;
            m_TailNode.NextNode = null;
        }

        private void ChangeTailToHeadNode(DYHeroBulletInfo tailNode)
        {
            // Detaches the tail and relinks it in front of the head, recycling it as the next free
            // node.
            m_TailNode = tailNode.PreNode;
            m_TailNode.NextNode = null;

            m_HeadNode.PreNode = tailNode;
            tailNode.NextNode = m_HeadNode;
            m_HeadNode = tailNode;
            m_HeadNode.PreNode = null;
        }

        public void DUpdate(float dt)
        {
            // Requests are taken from the tail, so the newest pending one is spawned first. Passes
            // after the tail becomes free do nothing, because pending nodes always sit together at
            // the tail end.
            int maxSummonNum = 10;
            while (maxSummonNum > 0)
            {
                maxSummonNum--;
                if ( m_TailNode.BulletId > 0)
                {
                    SummonDelayBulletImp(m_TailNode);
                    m_TailNode.BulletId = -1;
                    ChangeTailToHeadNode(m_TailNode);
                }
            }
        }


        public void SummonDelayBullet(int bulletId, double atk, SummType summType, Vector3 pos, float offAngle, float offset)
        {
            // Ids of zero or less are ignored and use no node.
            if (bulletId > 0)
            {
                DYHeroBulletInfo node = AddBulletInfo();
                node.BulletId = bulletId;
                node.Atk = atk;
                node.SummType = summType;
                node.Position = pos;
                node.OffsetAngle = offAngle;
                node.OffsetPos = offset;
            }
        }

        private void SummonDelayBulletImp(DYHeroBulletInfo bulletInfo)
        {
            int bulletId = bulletInfo.BulletId;
            double atk = bulletInfo.Atk;
            SummType summType = bulletInfo.SummType;
            DYTrackBullet bullet = SummonBullet(bulletId, atk, summType);
            // Position is assigned after Init, so the stored position is where the bullet ends up
            // whatever Init sets; any explode effect is moved to the same point.
            bullet.Init(m_HeroPlayer.transform, bulletInfo.OffsetAngle, bulletInfo.OffsetPos);
            bullet.transform.position = bulletInfo.Position;
            if (bullet.ExplodeBulletEffect != null)
            {
                bullet.ExplodeBulletEffect.transform.position = bulletInfo.Position;
            }
        }

        private DYHeroBulletInfo AddBulletInfo()
        {
            // Takes the front node, which is free unless 513 requests are pending, and moves it to
            // the tail. Past that many, the oldest pending request is overwritten.
            DYHeroBulletInfo ret = m_HeadNode;
            m_HeadNode = m_HeadNode.NextNode;
            m_HeadNode.PreNode = null;

            ChangeTailNode(ret);
            return ret;
        }
    }
}
