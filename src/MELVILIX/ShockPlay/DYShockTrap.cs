/*
 * Base for room traps. On Init it caches the hero, the scene bullet emitter, the map manager and
 * the containing room, then schedules bullet creation 0.1 seconds later on the map's timer. The
 * base tracks one hero-side and one monster-side bullet, and creating a replacement recycles the
 * tracked one first. Subclasses override CreateBullet or CreateBulletImp to change what is
 * spawned, and use the enable helpers to toggle the bullets without recycling them. DDestroy
 * recycles both tracked bullets after the base teardown.
 */
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    public class DYShockTrap : DYShockSwitch
    {
        /// <summary>
        /// Bullet config IDs; zero or negative means no bullet of that side is created.
        /// </summary>
        [SerializeField] protected int m_HeroBulletID;
        [SerializeField] protected int m_MonsterBulletID;

        protected HeroPlayer m_HeroPlayer;
        protected DYSceneBulletEmitter m_SceneBulletEmitter;
        protected DYShockMapMgr m_ShockMapMgr;
        
        private DYTrackBullet m_HeroBullet;
        private DYTrackBullet m_MonsterBullet;
        /// <summary>
        /// Records the last value passed to SetAllBulletEnable rather than reading the bullets'
        /// state; starts false.
        /// </summary>
        protected bool m_IsAllBulletEnable;
        
        protected DYShockMapData m_MapData;
        protected DYShockRoom m_ShockRoom; // 所在房间
        
        
        // 入口
        public override void Init()
        {
            base.Init();
            
            // 这几个也是比较通用的
            m_HeroPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            m_SceneBulletEmitter = Global.gApp.CurBattleScene.SceneBulletEmitter;
            m_ShockMapMgr = Global.gApp.CurBattleScene.ShockMapMgr;
            
            // Needs a DYShockMapData on this object or a parent; the room is then taken from it.
            m_MapData = gameObject.GetComponentInParent<DYShockMapData>();
            m_ShockRoom = m_MapData.GetShockRoom();
            
            // 会有布置子弹的需求，所以放init里，而不是构造方法里
            CreateBullet();
        }


        #region 子弹相关

        protected virtual void CreateBullet()
        {
            // One-shot timer 0.1 seconds out, so the bullets are spawned after Init returns rather
            // than during it.
            m_ShockMapMgr.GetTimerMgr().AddTimer(0.1f, 1, CreateBulletImp);
        }

        protected virtual void CreateBulletImp(float dt, bool end)
        {
            if (m_HeroBulletID > 0)
            {
                CreateHeroBullet(m_HeroBulletID);
            }

            if (m_MonsterBulletID > 0)
            {
                CreateMonsterBullet(m_MonsterBulletID);
            }
        }
        
        
        // 但有些英雄的发射源会有变化，所以多提供一个参数
        protected virtual void CreateHeroBullet(int bulletID)
        {
            // Recycling first keeps a single tracked hero bullet per trap.
            RecycleHeroBullet();

            m_HeroBullet = CreateHeroBulletImp(bulletID, transform);
        }

        protected DYTrackBullet CreateHeroBulletImp(int bulletID, Transform firePoint)
        {
            // Attack is the hero's current weapon attack, read at creation time, and the bullet is
            // summoned through the hero's own emitter.
            double atk = m_HeroPlayer.BattleWpnMgr.GetWpnAtk();
            DYTrackBullet bullet =
                m_HeroPlayer.BulletEmitter.SummonBullet(bulletID, atk, SummType.Normal);

            // Attached at firePoint with both offsets zero; the bullet is returned without being
            // stored, so callers must keep the reference themselves to recycle it.
            bullet.Init(firePoint, 0f, 0f);
            return bullet;
        }

        /// <summary>
        /// atk defaults to 1; subclasses pass 0 to get a zero-damage bullet.
        /// </summary>
        protected virtual void CreateMonsterBullet(int bulletID, double atk = 1)
        {
            RecycleMonsterBullet();
            
            // 先都简单处理，伤害值给1
            DYTrackBullet bullet = m_SceneBulletEmitter.GetBullet(bulletID, atk);
            bullet.Init(transform, 0f, 0f);
            m_MonsterBullet = bullet;
        }
        
        
        protected void SetAllBulletEnable(bool enable)
        {
            SetHeroBulletEnable(enable);
            SetMonsterBulletEnable(enable);

            // Set after both toggles, so the flag matches what was just applied.
            m_IsAllBulletEnable = enable;
        }

        protected void SetHeroBulletEnable(bool enable)
        {
            if (m_HeroBullet != null)
            {
                m_HeroBullet.gameObject.SetActive(enable);
            }
        }


        protected void SetMonsterBulletEnable(bool enable)
        {
            if (m_MonsterBullet != null)
            {
                m_MonsterBullet.gameObject.SetActive(enable);
            }
        }
        
        
        #endregion


        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);
        }
        

        #region 销毁

        // 大多数机关，都不会允许角色子弹滞留屏幕内，因为会出现跨房间挂Buff的问题
        // 像火焰喷发这种机关，火焰伤害会带到下一个房间

        protected void RecycleHeroBullet()
        {
            if (m_HeroBullet != null)
            {
                m_HeroBullet.RecycleBullet(RecycleReason.TrapInvalid);
            }
        }
        
        protected void RecycleMonsterBullet()
        {
            if (m_MonsterBullet != null)
            {
                m_MonsterBullet.RecycleBullet(RecycleReason.TrapInvalid);
            }
        }


        /// <summary>
        /// Recycles whichever of the two tracked bullets exist, using RecycleReason.TrapInvalid.
        /// </summary>
        protected void RecycleAllBullet()
        {
            RecycleHeroBullet();

            RecycleMonsterBullet();
        }
        

        public override void DDestroy()
        {
            // Base teardown runs first, then the tracked bullets are recycled.
            base.DDestroy();

            RecycleAllBullet();
        }
        

        #endregion
    }
}
