/*
 * Holds the state every pooled bullet shares: config, penetration and bounce counters, attack
 * data, physics components and its visual effect. InitBulletBaseInfo runs once when
 * DYBulletCacheMgr creates the instance. PreInit runs on each draw from the pool, and then Init
 * and InitBullet set its direction and position. RecycleBullet disables the bullet, spawns its
 * extern bullets and gives it back to the cache. AddBulletImp picks an emitter by the owner set in
 * AtkData, so spawned bullets keep the parent's owner.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYBaseBullet : DYLockObj, IDYUpdate
    {
        protected DYEffectNode m_BulletEffect;
        protected bool m_Trigger;
        protected int m_CurPenetrationVal;
        protected int m_CurBounceVal;
        protected int HittedEffectId;
        protected int BulletEffectId;
        protected int BulletId;
        protected Rigidbody2D m_Rigidbody2D;
        protected DYTriggerType m_TriggerType;
        public float Speed { get; private set; }
        public float LiveTime { get; set; }
        public bool Sleep { get; protected set; }
        public DYBulletCfgItem BulletItem { get; protected set; }
        public int MaxBounceVal { get; private set; }
        public DYEffectNode ExplodeBulletEffect{ get; private set; }
        public Collider2D Collider2D { get; protected set; }
        public DYBulletData AtkData { get; set; }

        public Transform tsf { get; private set; }

        /// <summary>
        /// Runs each time a pooled bullet is fired: it marks the object live, turns collision and
        /// physics back on and restarts LiveTime from config.
        /// </summary>
        public virtual void Init(Transform firePoint, float dtAngleZ = 0, float offset = 0)
        {
            LockObjLive();
            tsf = this.transform;
            Sleep = false;
            this.SetEnable(true);
            LiveTime = this.BulletItem.livetime;
        }

        /// <summary>
        /// One-time setup per instance. DYObject and DYTriggerType come from config strings through
        /// Enum.Parse, which throws on a name that is not defined. The Collider2D and Rigidbody2D
        /// must sit on the same GameObject, since SetEnable uses both without null checks.
        /// </summary>
        public void InitBulletBaseInfo(DYBulletCfgItem bulletCfgItem)
        {
            AtkData = new DYBulletData();
            BulletItem = bulletCfgItem;
            BulletEffectId = bulletCfgItem.bulletEffect;
            HittedEffectId = bulletCfgItem.hitEffect;
            MaxPenetrationVal = bulletCfgItem.pierceVal;
            MaxBounceVal = bulletCfgItem.bounceVal;
            Speed = bulletCfgItem.speed;
            LiveTime = bulletCfgItem.livetime;
            DYObject = (DYObject)System.Enum.Parse(typeof(DYObject), bulletCfgItem.DYObject);
            m_TriggerType = (DYTriggerType)System.Enum.Parse(typeof(DYTriggerType), bulletCfgItem.DYTriggerType);
            this.Collider2D = this.GetComponent<Collider2D>();
            this.m_Rigidbody2D = this.GetComponent<Rigidbody2D>();
        }
        
        /// <summary>
        /// Resets the pooled state before reuse: it clears AtkData and restores penetration and
        /// bounce to the configured maximums.
        /// </summary>
        public void PreInit()
        {
            AtkData.Clear();
            m_CurBounceVal = MaxBounceVal;
            m_CurPenetrationVal = MaxPenetrationVal;
        }
        
        public void SetEffectId(int effectId)
        {
            BulletEffectId = effectId;
        }

        public void SetCurPenetrationVal(int penetrationVal)
        {
            m_CurPenetrationVal = penetrationVal;
        }

        public void SetBounceVal(int bounceVal)
        {
            m_CurBounceVal = bounceVal;
        }

        public void AddBounceVal(int bounceInc)
        {
            m_CurBounceVal += bounceInc;
        }

        /// <summary>
        /// Always scales the configured base speed, so calls don't stack: speed 10 with
        /// MulSpeed(1.5) twice stays 15.
        /// </summary>
        public void MulSpeed(float param)
        {
            Speed =  BulletItem.speed * param;
        }

        /// <summary>
        /// Sleep, triggering, collider and physics simulation are toggled together; a disabled
        /// bullet ignores contacts in TriggerEntity.
        /// </summary>
        public void SetEnable(bool enable)
        {
            Sleep = !enable;
            m_Trigger = enable;
            Collider2D.enabled = enable;
            m_Rigidbody2D.simulated = enable;
        }

        public void SetBulletId(int bulletId)
        {
            this.BulletId = bulletId;
        }
        
        public void ZMWave_SetTimeScale(float timeScale)
        {
            if (m_BulletEffect != null)
            {
                m_BulletEffect.ZMWave_SetTimeScale(timeScale);
            }
        }
        

        /// <summary>
        /// The direction is the fire point's up with z dropped, rotated by dtAngleZ degrees about
        /// z. The side offset is applied along the bullet's own right after that rotation, so
        /// fanned bullets shift at right angles to their own heading.
        /// </summary>
        protected void InitBullet(Transform firePoint, float dtAngleZ, float offset)
        {
            Vector3 forward = firePoint.up;
            forward.z = 0;
            if (Mathf.Abs(dtAngleZ) > 0)
            {
                Vector3 newDir = Quaternion.Euler(0, 0, dtAngleZ) * forward;
                this.transform.up = newDir;
            }
            else
            {
                this.transform.up = forward;
            }
            Vector3 right = this.transform.right * offset + firePoint.transform.position;
            this.transform.position = right;
            
            InitBulletEffect();
        }

        /// <summary>
        /// Reverses the heading and then rotates it by a random angle in [-bounceAngle,
        /// bounceAngle]. With 90 the new direction lies anywhere in the half-plane facing back the
        /// way it came.
        /// </summary>
        protected void Bounce(float bounceAngle)
        {
            Vector3 curForward  = -this.transform.up;
            Vector3 newForward = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-bounceAngle, bounceAngle)) * curForward;
            this.transform.up = newForward;
        }

        /// <summary>
        /// effectTYpe 0 attaches a looping effect node to the bullet and keeps it across pool
        /// reuse. effectTYpe 1 places a separate effect at the bullet's current position and
        /// rotation and exposes it as ExplodeBulletEffect.
        /// </summary>
        protected void InitBulletEffect()
        {
            ExplodeBulletEffect = null;
            if (this.BulletEffectId > 0)
            {
                if (BulletItem.effectTYpe == 0)
                {
                    if (m_BulletEffect == null)
                    {
                        m_BulletEffect = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(this.BulletEffectId);
                        m_BulletEffect.transform.SetParent(this.transform, false);
                        m_BulletEffect.transform.localPosition = Vector3.zero;
                    }

                    m_BulletEffect.ZMWave_Play();
                }
                else if (BulletItem.effectTYpe == 1)
                {
                     var effectNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(this.BulletEffectId);
                     effectNode.transform.position = this.transform.position;
                     effectNode.transform.localEulerAngles = this.transform.localEulerAngles;
                     effectNode.ZMWave_Play();
                     ExplodeBulletEffect = effectNode;
                }
                
            }
        }

        /// <summary>
        /// Stores the base attack and the type multiplier; the config damageParam becomes
        /// Param_BulletItem in AtkData.DamageParam.
        /// </summary>
        public void SetData(double Atk, double typeDamageParam = 1)
        {
            AtkData.Param_BulletType = typeDamageParam;
            AtkData.Param_BulletItem = this.BulletItem.damageParam;
            AtkData.AtkVal = Atk;
        }
        
        /// <summary>
        /// Hero bullets scale knockback by the BulletBeatBack buff: hitbackVal 2 with a buff of 0.5
        /// gives 3.
        /// </summary>
        public float GetBeatBackVal()
        {
            if (AtkData.HeroPlayer != null)
            {
                return BulletItem.hitbackVal * (1 + AtkData.HeroPlayer.BuffMgr.GetBuffVal(DYBuffType.BulletBeatBack));
            }

            return BulletItem.hitbackVal;
        }

        public abstract void DUpdate(float dt);

        /// <summary>
        /// Only acts while Live. Recycling also spawns the config's externBullet, so bullets that
        /// split on expiry or impact do it here before the node goes back to the pool under its
        /// BulletId.
        /// </summary>
        public void RecycleBullet(RecycleReason recycleReason)
        {
            if (Live)
            {
                Destroy();
                this.SetEnable(false);
                m_BulletEffect?.StopSimple();
                TryAddExtenrBullet(base.transform, BulletItem.externBullet);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.BulletRecycle, this, recycleReason);
                Global.gApp.CurBattleScene.BulletCacheMgr.ZMWave_Recycle(this.BulletId, this);
            }
        }

        /// <summary>
        /// Needs at least 4 entries; shorter or null arrays spawn nothing.
        /// </summary>
        protected void TryAddExtenrBullet(Transform firePoint, int[] bulletInfos)
        {
            if (bulletInfos == null || bulletInfos.Length < 4)
            {
                return;
            }
            AddExternBulletImp(firePoint, bulletInfos);
        }

        /// <summary>
        /// Layout is [count, bullet id, start angle, angle step]. Example: [3, id, -30, 30] spawns
        /// at -30, 0 and 30 degrees from the fire point's up. Only the first spawned bullet
        /// inherits the flags, because ExtendFlag empties this bullet's flags after copying.
        /// Explode-trigger children apply magic crystal upgrades at once.
        /// </summary>
        protected void AddExternBulletImp(Transform firePoint, int[] bulletInfos)
        {
            int externBulletCount = bulletInfos[0];
            int nextBulletId = bulletInfos[1];
            float startAngle = bulletInfos[2];
            float dtAngle = bulletInfos[3];
            for (int i = 0; i < externBulletCount; i++)
            {
                var trackBullet = AddBulletImp(firePoint, nextBulletId, startAngle);
                if (trackBullet != null)
                {
                    AtkData.ExtendFlag(trackBullet.AtkData);
                    if (trackBullet.m_TriggerType == DYTriggerType.Explode)
                    {
                        trackBullet.HandleBulletModifyByFlag();
                    }
                }
                startAngle += dtAngle;
            }
        }

        /// <summary>
        /// The emitter is picked by owner in order hero, AI, pet, scene. It returns null when
        /// AtkData names none of them.
        /// </summary>
        protected DYTrackBullet AddBulletImp(Transform firePoint, int bulletID, float startAngle)
        {
            DYTrackBullet trackBullet = null;
            if (AtkData.HeroPlayer != null)
            {
                trackBullet =
                    AtkData.HeroPlayer.BulletEmitter.SummonBullet(bulletID, AtkData.BulletAtk);
                trackBullet.Init(firePoint, startAngle, 0);
            }
            else if (AtkData.AIPlayer != null)
            {
                trackBullet = AtkData.AIPlayer.BulletEmitter.GetBullet(bulletID, AtkData.BulletAtk);
                trackBullet.Init(firePoint, startAngle, 0);
            }
            else if (AtkData.Pet != null)
            {
                trackBullet =
                    AtkData.Pet.BulletEmitter.SummonBullet(bulletID, AtkData.BulletAtk);
                trackBullet.Init(firePoint, startAngle, 0);
            }
            else if (AtkData.IsSceneBullet)
            {
                trackBullet =
                    Global.gApp.CurBattleScene.SceneBulletEmitter.GetBullet(bulletID, AtkData.BulletAtk);
                trackBullet.Init(firePoint, startAngle, 0);
            }

            return trackBullet;
        }

        public void CacheNode()
        {
        }
    }
}
