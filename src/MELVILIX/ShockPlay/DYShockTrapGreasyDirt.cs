/*
 * Grease patch that spawns its first hero bullet and a zero-attack monster bullet and shows the
 * grease effect. When a monster carrying a fire damage buff enters, it ignites once: each side
 * whose second bullet ID is set gets that bullet through the base create methods, which recycle
 * the first one, and the new monster bullet uses the default attack of 1. The fire-start effect
 * plays, and a 0.5 second timer swaps it for the steady fire effect. DUpdate is empty and skips
 * the base.
 */
using UnityEngine;

namespace MELVILIX.ShockPlay
{
    // 被油渍弄脏的区域
    // 当敌人或者人物的Buff被引燃后，地面也会形成火焰区域
    public class DYShockTrapGreasyDirt : DYShockTrap
    {
        [SerializeField] private int m_HeroBulletID2;
        [SerializeField] private int m_MonsterBulletID2;
        
        [SerializeField] private GameObject m_EffectGreasy;
        [SerializeField] private GameObject m_EffectFireStart;
        [SerializeField] private GameObject m_EffectFire;
        
        /// <summary>
        /// Set on ignition and never cleared, so later monsters entering change nothing.
        /// </summary>
        private bool m_IsOnFire;


        public override void Init()
        {
            base.Init();

            PlayGreasyEffect();
        }

        protected override void CreateBulletImp(float dt, bool end)
        {
            // 角色走到这个区域，会激活角色的Buff，从而导致速度下降
            if (m_HeroBulletID > 0)
            {
                CreateHeroBullet(m_HeroBulletID);
            }

            // 本身是带伤害的子弹，但是要求伤害为0
            if (m_MonsterBulletID > 0)
            {
                CreateMonsterBullet(m_MonsterBulletID, 0);
            }
        }


        public override void OnTriggerEnterImp(DYLockObj obj)
        {
            base.OnTriggerEnterImp(obj);

            // Only monster entries can ignite the patch; others only reach the base handler.
            if (obj is DYAIMonster && !m_IsOnFire)
            {
                var monster = obj as DYAIMonster;
                TriggerSuccess(monster);
            }
        }


        private void TriggerSuccess(DYAIMonster monster)
        {
            // A monster without the fire buff leaves the patch greasy; the patch can still ignite
            // on a later entry.
            if (monster.BuffMgr.HasBuffByType(DYBuffType.AIDamageBuffFire))
            {
                m_IsOnFire = true;
                
                if (m_HeroBulletID2 > 0)
                {
                    CreateHeroBullet(m_HeroBulletID2);
                }

                if (m_MonsterBulletID2 > 0)
                {
                    // Default attack of 1, unlike the zero-attack first monster bullet.
                    CreateMonsterBullet(m_MonsterBulletID2);
                }
                
                PlayFireStartEffect();
                // Fixed 0.5 second start phase before the steady fire effect.
                m_ShockMapMgr.GetTimerMgr().AddTimer(0.5f, 1, OnFireStartEnd);
            }
        }


        private void OnFireStartEnd(float arg1, bool arg2)
        {
            PlayFireEffect();
        }


        /// <summary>
        /// Each of the three effect helpers shows exactly one effect and hides the other two;
        /// unassigned effects are skipped.
        /// </summary>
        private void PlayGreasyEffect()
        {
            if (m_EffectGreasy != null)
            {
                m_EffectGreasy.SetActive(true);
            }
            
            if (m_EffectFireStart != null)
            {
                m_EffectFireStart.SetActive(false);
            }
            
            if (m_EffectFire != null)
            {
                m_EffectFire.SetActive(false);
            }
        }
        
        
        private void PlayFireStartEffect()
        {
            if (m_EffectGreasy != null)
            {
                m_EffectGreasy.SetActive(false);
            }
            
            if (m_EffectFireStart != null)
            {
                m_EffectFireStart.SetActive(true);
            }
            
            if (m_EffectFire != null)
            {
                m_EffectFire.SetActive(false);
            }
        }
        
        private void PlayFireEffect()
        {
            if (m_EffectGreasy != null)
            {
                m_EffectGreasy.SetActive(false);
            }
            
            if (m_EffectFireStart != null)
            {
                m_EffectFireStart.SetActive(false);
            }
            
            if (m_EffectFire != null)
            {
                m_EffectFire.SetActive(true);
            }
        }


        public override void DUpdate(float dt)
        {
        }


        public override void DDestroy()
        {
            base.DDestroy();
        }
    }
}
