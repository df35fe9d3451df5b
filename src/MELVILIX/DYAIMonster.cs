/*
 * Runs an enemy unit in battle from spawn to recycle. Init prepares a possibly reused object:
 * InitInfo resets per-spawn state every time, while InitOnce builds the emitter, data and AI
 * manager only on the first call. DUpdate then ticks animation, buffs and AI each frame, and the
 * hit and buff entry points route damage through AIData until HP reaches zero and OnDeath tears
 * down physics, AI and buffs and hands the object to the player manager. Dead, AIState and the
 * pause counter gate most entry points: bullet hits need a live monster in the Normal state, buff
 * and direct damage only need it alive, and AI stops ticking while any pause is held. A boss with
 * a warning plays a camera show that pauses the battle scene and resumes it at the end of a
 * callback chain.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYAIMonster : DYBaseAI, IDYDestroy, IDYUpdate
    {
        /// <summary>
        /// Last HUD visibility broadcast for an elite; only a change from this value triggers a new
        /// broadcast. DestroyMonster resets it to true.
        /// </summary>
        private bool m_IsHudVisible = true;
        private DYAIMgr m_AIMgr;
        private bool m_InShadowView;
        public DYWave Wave { get; private set; }
        public DYMonsterItem MonsterItem { get; private set; }
        public DYAIBuffMgr BuffMgr { get; private set; }
        public DYEnemyBulletEmitter BulletEmitter { get; private set; }
        public DYAIAnim AIAnim { get; private set; }
        public DYAIData AIData { get; private set; }
        public Collider2D Collider2D { get; private set; }
        public Rigidbody2D RigidBody2D { get; private set; }
        public bool Dead { get; private set; }
        public Transform RotateNode { get; private set; }
        public AIState AIState { get; private set; }
        public DYAIType AIType { get; private set; }
        public DYAutoPath AutoPath { get; private set; }

        public bool InShadowView
        {
            get
            {
                return m_InShadowView;
            }
            set
            {
                m_InShadowView = value;
                if (AIAnim != null)
                {
                    AIAnim.ShadowViewStateChanged(value);
                }
            }
        }

        /// <summary>
        /// Seconds left before a dead monster recycles itself; reloaded from MonsterItem.deathtime
        /// on every spawn.
        /// </summary>
        private float DeathTime = 0f;
        /// <summary>
        /// Makes InitOnce run only on the first Init of this object, even when the object is
        /// spawned again.
        /// </summary>
        private bool m_HasInit = false;
        /// <summary>
        /// Bullet parented to the monster; it is enabled on spawn and disabled on death.
        /// </summary>
        private DYAtkBullet m_BodyBullet;
        /// <summary>
        /// Nesting count of Pause calls; AI and HUD updates run only while it is exactly zero.
        /// </summary>
        private int m_PauseRef = 0;

        /// <summary>
        /// The order is required: InitOnce creates AIData and m_AIMgr on the first call, and both
        /// are used right after it at AIData.InitPlayerData and m_AIMgr.Init.
        /// </summary>
        public virtual void Init(DYWave wave, DYMonsterItem monsterItem)
        {
            LockObjLive();
            gameObject.SetActive(true);

            // A negative delay means the monster is active at once; SetDelayTime may later set a
            // positive countdown.
            m_DelayTime = -1;

            Wave = wave;
            this.MonsterItem = monsterItem;
            m_PauseRef = 0;

            // The animation wrapper is built once from the "ModelNode/hero" child and reused on
            // later spawns; AIAnim.Init resets it each time.
            if (AIAnim == null)
            {
                AIAnim = new DYAIAnim(transform.Find("ModelNode/hero"));
            }

            AIAnim.Init();

            InitInfo();

            if (!m_HasInit)
            {
                m_HasInit = true;
                InitOnce();
            }

            AIData.InitPlayerData(this);
            m_AIMgr.Init();

            SetBodyBulletEnable(true);

            AddHpUI();

            // A warning value above zero opens the elite warning UI or starts the boss show; for
            // normal monsters it has no effect here.
            if (monsterItem.warning > 0)
            {
                if (AIType == DYAIType.Elite)
                {
                    Global.gApp.gUiMgr.OpenUI(DYUICfg.EliteWarning);
                }
                else if (AIType == DYAIType.Boss)
                {
                    StartBossShow();
                }
            }

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterBorn, this);
        }

        /// <summary>
        /// AIType is read from the config here, so it is only set on the first Init of the object.
        /// </summary>
        protected virtual void InitOnce()
        {
            m_TimeScale = 1f;
            AIType = (DYAIType) MonsterItem.aiType;

            BulletEmitter = new DYEnemyBulletEmitter(this);
            AIData = new DYAIData();
            
            m_AIMgr = new DYAIMgr(this);

            // A body bullet id above zero creates a bullet at the monster's local origin, so it
            // follows the monster.
            if (MonsterItem.bodyBullet > 0)
            {
                m_BodyBullet = BulletEmitter.GetBullet(MonsterItem.bodyBullet, MonsterItem.baseAtk);
                m_BodyBullet.Init(transform, 0, 0);
                m_BodyBullet.transform.SetParent(transform);
                m_BodyBullet.transform.localPosition = Vector3.zero;
            }
            // An auto path is built in pass type 3 or for any non-normal monster, unless the
            // monster uses the flying layer. It is initialised and then exited at once, so it
            // exists but starts inactive.
            if (Global.gApp.CurBattleScene.PassInfo.GetPassType() == 3 || AIType != DYAIType.Normal)
            {
                if (MonsterItem.layerName != BattleConfig.FlyAILayerName)
                {
                    AutoPath = new DYAutoPath();
                    AutoPath.InitAutoPath(this);
                    AutoPath.ExitAutoPath();
                }
            }
        }

        /// <summary>
        /// Resets per-spawn state. A new buff manager is made each spawn, so no buffs carry over.
        /// Collision and physics are re-enabled to undo what OnDeath or Pause left behind.
        /// </summary>
        public void InitInfo()
        {
            SetAIState(AIState.Normal);
            gameObject.layer = LayerMask.NameToLayer(MonsterItem.layerName);
            BuffMgr = new DYAIBuffMgr(this, 1);

            DeathTime = MonsterItem.deathtime;
            // Setting this through the property also passes the shadow view state on to AIAnim.
            InShadowView = true;
            Dead = false;
            DYObject = DYObject.Enemy;

            SetMaxBlockVal(MonsterItem.blockVal);

            // The components are looked up only once and cached for later spawns.
            if (Collider2D == null)
            {
                Collider2D = GetComponent<Collider2D>();
                RigidBody2D = GetComponent<Rigidbody2D>();
            }

            RotateNode = transform.Find("ModelNode");

            SetEnable(true);

            SetRigidBodyType(RigidbodyType2D.Dynamic);
        }

        /// <summary>
        /// A boss broadcasts itself for the boss HP display. An elite requests a HUD anchored at
        /// the HpNode child, flagged as not normal in challenge passes. Normal monsters get no HP
        /// UI here.
        /// </summary>
        public void AddHpUI()
        {
            DYAIType aIType = (DYAIType)MonsterItem.aiType;
            if (aIType == DYAIType.Boss)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterBossAppear, this);
            }
            else if (aIType == DYAIType.Elite)
            {
                bool isNormal = Global.gApp.CurBattleScene.PassInfo is DYPassInfoChallenge ? false : true;
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.AddNormalHP, GetGuid(), isNormal, DYUICfg.MonsterHud, transform.Find(BattleConfig.HpNode));
            }
        }

        /// <summary>
        /// Only elites track HUD visibility, and a message is sent only when the value flips.
        /// </summary>
        void UpdateHudVisible()
        {

            if(MonsterItem.aiType == (int)DYAIType.Elite)
            {
                bool ishiden = IsHudVisible();
                if(ishiden != m_IsHudVisible)
                {
                    m_IsHudVisible = ishiden;
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterHpVisible, this, m_IsHudVisible);
                }
            }
        }

        /// <summary>
        /// Only challenge passes limit visibility: the squared distance to the lock target is
        /// compared with the squared view range. With a range of 5, a hero 6 units away gives 36
        /// &gt; 25, so the HUD is hidden.
        /// </summary>
        bool IsHudVisible()
        {
            DYPassInfoChallenge passInfo = Global.gApp.CurBattleScene.PassInfo as DYPassInfoChallenge;
            if (passInfo != null)
            {
                Vector3 heroPos = m_AIMgr.GetLockObj().transform.position;
                if ((heroPos - transform.position).sqrMagnitude > (Vector3.right * passInfo.GetViewRange()).sqrMagnitude)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Multiplier applied to movement speed; SetTimeScale also passes it to the animation.
        /// </summary>
        float m_TimeScale = 1.0f;
        /// <summary>
        /// Seconds left before a delayed spawn appears; a negative value means no delay is pending.
        /// </summary>
        float m_DelayTime = -1;
        /// <summary>
        /// While a delay is pending, the frame only counts it down. When it reaches zero or below,
        /// the object is reactivated, the state machine goes back to its default state and the
        /// monster becomes Normal again.
        /// </summary>
        public virtual void DUpdate(float dt)
        {
            if (m_DelayTime < 0)
            {
                // Animation ticks both alive and dead, so death animations keep playing.
                AIAnim.DUpdate(dt);
                if (!Dead)
                {
                    BuffMgr.DUpdate(dt);

                    // A paused monster still ticks its buffs but skips the AI and HUD updates.
                    if (m_PauseRef == 0)
                        RUpdate(dt);
                }
                else
                {
                    DeathUpdate(dt);
                }
            }
            else
            {
                m_DelayTime -= dt;
                if (m_DelayTime <= 0)
                {
                    gameObject.SetActive(true);
                    m_AIMgr.AIStateMachine.ChangeToDefaultState();
                    SetAIState(AIState.Normal);
                }
            }
        }

        /// <summary>
        /// Counts down after death and recycles the monster once DeathTime reaches zero; the timer
        /// is then set to 10.
        /// </summary>
        protected virtual void DeathUpdate(float dt)
        {
            DeathTime -= dt;
            if(DeathTime <= 0f)
            {
                DeathTime = 10f;
                RecycleSelf();
            }
        }

        protected virtual void RUpdate(float dt)
        {
            m_AIMgr.DUpdate(dt);
            UpdateHudVisible();
        }

        /// <summary>
        /// Uses the given speed instead of the computed one, scales it by the time scale and leaves
        /// facing unchanged.
        /// </summary>
        public void MoveByVal(Vector3 moveVec, float speedVal)
        {
            SetMoveSpeed(moveVec.normalized, speedVal * GetSpeedScale());
        }

        /// <summary>
        /// A positive scale turns the monster and sets its velocity from GetMoveSpeedVal. Zero or a
        /// negative scale stops it.
        /// </summary>
        public void Move(Vector3 moveVec, float speedScale = 1f)
        {
            if (speedScale > 0f)
            {
                SetForward(moveVec);
                SetMoveSpeed(moveVec.normalized, GetMoveSpeedVal() * speedScale);
            }
            else
            {
                SetMoveSpeed(Vector3.zero, 0f);
            }
        }

        /// <summary>
        /// minDis is compared against the squared distance, so the default 0.25 stops the monster
        /// within 0.5 units of its target.
        /// </summary>
        public void MoveToLockObj(float minDis = 0.25f)
        {
            var lockObj = m_AIMgr.GetLockObj();
            if(lockObj && lockObj.Live)
            {
                var dir = lockObj.transform.position - transform.position;
                if (dir.sqrMagnitude > minDis)
                {
                    Move(dir);
                }
                else
                {
                    MoveStop();
                }
                
            }
            else
            {
                MoveStop();
            }
        }

        public void MoveStop()
        {
            Move(Vector3.zero, 0f);
        }

        /// <summary>
        /// In Spine2D mode the model is mirrored by yaw: 0 for leftward, 180 for rightward, and
        /// unchanged when x is zero. Otherwise the z rotation is turned toward the direction
        /// through DYMath.CalcAngle.
        /// </summary>
        public void SetForward(Vector3 forward)
        {
            if (Global.UseSpine2D)
            {
                if(forward.x < 0f)
                {
                    RotateNode.localEulerAngles = Vector3.zero;
                }
                else if (forward.x > 0f)
                {
                    RotateNode.localEulerAngles = new Vector3(0f, 180f, 0f);
                }
            }
            else
            {
                Vector3 eularAngleV = RotateNode.localEulerAngles;
                float angle = DYMath.CalcAngle(forward, eularAngleV.z, 10f, 0.03f, true);
                RotateNode.localEulerAngles = new Vector3(0f, 0f, angle);
            }
        }
        /// <summary>
        /// Returns the node's up axis, which matches the z-rotation facing set by SetForward.
        /// </summary>
        public Vector3 GetForward()
        {
            return RotateNode.up;
        }

        /// <summary>
        /// Velocity is only written to Dynamic bodies, so calls while paused, when the body is
        /// Static, do nothing.
        /// </summary>
        private void SetMoveSpeed(Vector3 speecV, float val)
        {
            if (RigidBody2D.bodyType == RigidbodyType2D.Dynamic)
            {
                RigidBody2D.velocity = speecV * val;
            }
        }

        /// <summary>
        /// Returns zero while any pause is held, so an auto path does not advance a paused monster.
        /// </summary>
        public float GetAutoMoveSpeedVal()
        {
             if (m_PauseRef == 0)
             {
                 return GetMoveSpeedVal();
             }
             return 0;
        }

        /// <summary>
        /// The wave speed parameter and the move-speed buff add together before scaling. For
        /// example, base 2, wave 1, buff 0.2 and time scale 1 give 2 × 1.2 × 1 = 2.4.
        /// </summary>
        public float GetMoveSpeedVal()
        {
            float scaleVal = 1f * Wave.GetSpeedParam() + BuffMgr.GetBuffVal(DYBuffType.AIMoveSpeed);
            return MonsterItem.baseSpeed * scaleVal * GetSpeedScale();
        }

        protected float GetSpeedScale()
        {
            return m_TimeScale;
        }

        protected virtual void RecycleSelf()
        {
            Global.gApp.CurBattleScene.PlayerMgr.Recycle(MonsterItem, this);
        }

        public void SetTimeScale(float timeScale)
        {
            m_TimeScale = timeScale;
            SetRenderTimeScale(timeScale);
        }

        public void SetRenderTimeScale(float timeScale)
        {
            AIAnim.SetRenderTimeScale(timeScale);
        }

        /// <summary>
        /// Returns false with no damage when the monster is dead or not Normal, such as during a
        /// delayed spawn. If it survives the hit, the state machine enters its beat-back state. It
        /// returns true even when the hit kills it.
        /// </summary>
        public override bool OnHitted(DYAtkBullet bullet)
        {
            if (Dead || AIState != AIState.Normal)
            {
                return false;
            }

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnPreHit, this, bullet);

            var damageData = DamageData.GetDamageData();
            damageData.AtkBullet = bullet;
            // The -1 buff id is not used by CalcDamage.
            CalcDamage(-1, damageData);
            if (!Dead)
            {
                m_AIMgr.AIStateMachine.BeatBackState(bullet);
            }

            return true;
        }

        /// <summary>
        /// Applies a given damage value through the final-damage step. The pass records the damage
        /// type only when this damage kills the monster.
        /// </summary>
        public bool OnHittedTriggerCiTiaoDamage(int damageType, int citiaoId, double damage)
        {
            if (Dead)
            {
                return false;
            }

            var damageData = DamageData.GetDamageData();
            damageData.CiTiaoId = citiaoId;

            CalcDamageByVal(damage, damageData);

            if (Dead)
                Global.gApp.CurBattleScene.PassInfo.UpdateDeathAIByDamageType(damageType);
            return true;
        }

        //计算真实伤害不需要调用buff的监听接口
        public double CalcRealDamageByBuffVal(DYDamageBuffBase aiBaseBuff)
        {
            // Takes the buff's raw damage and passes it through the final-damage step without a
            // sender.
            double damage = aiBaseBuff.GetDamage();
            damage = AIData.CalcFinalDamage(damage, null);
            return damage;
        }

        //根据传入的伤害值计算当前怪物所受伤害
        public bool CalcDamageByBuffVal(DYDamageBuffBase aiBaseBuff)
        {
            if (Dead)
            {
                return false;
            }
            // Listeners get the pre-hit message before any HP is removed.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHitByBuffBefor, this, aiBaseBuff);

            var damage = CalcRealDamageByBuffVal(aiBaseBuff);
            DamageData damageData = DamageData.GetDamageData();
            damageData.BuffId = aiBaseBuff.BuffItem.id;
            // CalcDamageByRealVal skips the final-damage step because CalcRealDamageByBuffVal
            // already applied it.
            CalcDamageByRealVal(damage, damageData);

            if (Dead)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHitDeathByBuff, this, aiBaseBuff);
                Global.gApp.CurBattleScene.PassInfo.UpdateDeathAIByDamageType(aiBaseBuff.BuffItem.damageType);
            }
                

            return true;
        }

        //计算百分比伤害不需要调用buff的监听接口
        public double CalcRealDamageByBuffPercent(DYDamageBuffBase aiBaseBuf)
        {
            // Normal monsters lose the buff value as a fraction of max HP; elites and bosses
            // always lose 0.1%. With 10000 max HP and a value of 0.05, a normal monster takes 500
            // before the final step, and a boss takes 10.
            if(AIType == DYAIType.Normal)  
            {
                var percent = aiBaseBuf.GetDamage();
                var damage = AIData.GetMaxCurHp() * percent;
                damage = AIData.CalcFinalDamage(damage, null);
                return damage;
            }
            else
            {
                var damage = AIData.GetMaxCurHp() * 0.001f;
                damage = AIData.CalcFinalDamage(damage, null);
                return damage;
            }
        }

        //因为百分比伤害只用来掉血，不可以计算扣除护盾减少的伤害
        public bool CalcDamageByBuffPercent(DYDamageBuffBase aiBaseBuf)
        {
            if (Dead)
            {
                return false;
            }
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHitByBuffBefor, this, aiBaseBuf);
            double damage = CalcRealDamageByBuffPercent(aiBaseBuf);
            DamageData damageData = DamageData.GetDamageData();
            damageData.BuffId = aiBaseBuf.BuffItem.id;
            CalcDamageByRealVal(damage, damageData);
            
            if (Dead)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterOnHitDeathByBuff, this, aiBaseBuf);
                Global.gApp.CurBattleScene.PassInfo.UpdateDeathAIByDamageType(aiBaseBuf.BuffItem.damageType);
            }
            return true;
        }

        /// <summary>
        /// Works out the bullet's damage from AIData, then sends it through the shared final-damage
        /// path.
        /// </summary>
        private void CalcDamage(int buffId, DamageData damageData)
        {
            double damage = AIData.CalcDamage(damageData.AtkBullet);
            CalcDamageByVal(damage, damageData);
        }

        /// <summary>
        /// The bullet's sender, if there is a bullet, is passed to the final-damage step. Death
        /// starts once HP is at or below zero.
        /// </summary>
        private void CalcDamageByVal(double damage, DamageData damageData)
        {
            var sender = damageData.AtkBullet != null ? damageData.AtkBullet.AtkData.Sender : null;
            damage = AIData.CalcFinalDamage(damage, sender);
            AIData.OnDamageByVal(damage, damageData);
            if (AIData.GetCurHp() <= 0)
            {
                OnDeath();
            }
        }

        /// <summary>
        /// Applies damage that is already final, without the final-damage step.
        /// </summary>
        private void CalcDamageByRealVal(double damage, DamageData damageData)
        {
            AIData.OnDamageByVal(damage, damageData);
            if (AIData.GetCurHp() <= 0)
            {
                OnDeath();
            }
        }

        /// <summary>
        /// The beheaded-kill message is broadcast even when OnHittedDeath returns false because the
        /// monster was already dead.
        /// </summary>
        public void MonsterBeheadedKill()
        {
            OnHittedDeath();

            //通知
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterBeheadedKill, this);

        }

        /// <summary>
        /// Sets HP to the death value and dies with normal drops. OnDeathEnd does the same with
        /// byEndKill set, which skips experience and pass-item drops.
        /// </summary>
        public bool OnHittedDeath()
        {
            if (Dead)
            {
                return false;
            }

            AIData.SetDeadthHp();
            OnDeath(false);
            return true;
        }

        public bool OnDeathEnd()
        {
            if (Dead)
            {
                return false;
            }

            AIData.SetDeadthHp();
            OnDeath(true);
            return true;
        }

        public float GetHpPercent()
        {
            return (float)AIData.GetHpParam();
        }

        public double GetMaxHp()
        {
            return AIData.GetMaxCurHp();
        }

        public double GetHp()
        {
            return AIData.GetCurHp();
        }

        public void SetAIState(AIState aIState)
        {
            AIState = aIState;
        }

        /// <summary>
        /// Both values must be positive. The monster spawns the effect, hides itself and becomes
        /// UnSelect, so it can be neither selected nor hit until DUpdate's countdown brings it
        /// back.
        /// </summary>
        public void SetDelayTime(int effectId, float delayTime)
        {
            if (delayTime > 0 && effectId > 0)
            {
                m_DelayTime = delayTime;
                Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(effectId, transform.position);
                gameObject.SetActive(false);
                SetAIState(AIState.UnSelect);
            }
        }

        /// <summary>
        /// A monster in a delayed spawn or dead is never selectable, whatever the base class
        /// allows.
        /// </summary>
        public override bool CanBeSelected()
        {
            return base.CanBeSelected() && AIState == AIState.Normal;
        }

        //怪物死亡
        void OnDeath(bool byEndKill = false)
        {
            // The Dead check makes repeated death calls do nothing after the first.
            if (Dead)
            {
                return;
            }

            Dead = true;
            SetAIState(AIState.Death);

            // The default layer takes the corpse out of the monster's own layer.
            gameObject.layer = BattleConfig.DefaultLayer;

            LockObjDeadth();

            m_AIMgr.AIDeadth();

            SetEnable(false);

            TryAddDeathEffect();
            TryAddDeadthBullet();
            TryAddDeadProp();

            SetBodyBulletEnable(false);

            Wave.RemoveMonster(this, byEndKill);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterDead, this);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterRemoveHp, GetGuid());

            // An end kill drops no experience or pass items.
            if (!byEndKill)
            {
                Global.gApp.CurBattleScene.BattlePropMgr.AddExpProp(transform.position, MonsterItem.expId);
                Global.gApp.CurBattleScene.BattlePropMgr.AddPassItemProp(transform.position, MonsterItem);
            }

            BuffMgr.BuffMgrDestroy();
            Global.gApp.CurBattleScene.PlayerMgr.WaitRecycle(this);
            Global.gApp.CurBattleScene.PassInfo.MonsterDeadth(this, byEndKill);

            SetBodyBulletEnable(false);
            SetAIState(AIState.Death);
            SetEnable(false);
        }

        /// <summary>
        /// Does the same teardown as OnDeath but skips wave removal, death bullets and props,
        /// drops, the MonsterDead message and the pass death notice.
        /// </summary>
        public void ForceDeath()
        {
            if (Dead)
            {
                return;
            }

            Dead = true;
            SetAIState(AIState.Death);

            gameObject.layer = BattleConfig.DefaultLayer;

            LockObjDeadth();

            m_AIMgr.AIDeadth();

            SetEnable(false);

            TryAddDeathEffect();

            SetBodyBulletEnable(false);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.MonsterRemoveHp, GetGuid());

            BuffMgr.BuffMgrDestroy();
            Global.gApp.CurBattleScene.PlayerMgr.WaitRecycle(this);

            SetBodyBulletEnable(false);
            SetAIState(AIState.Death);
            SetEnable(false);
        }

        void TryAddDeathEffect()
        {
            if (MonsterItem.deathEffect > 0)
            {
                Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(MonsterItem.deathEffect, transform.position);
            }
        }

        /// <summary>
        /// The hero death bullet is given half the monster's max HP as its value; the monster death
        /// bullet uses the monster's attack.
        /// </summary>
        void TryAddDeadthBullet()
        {
            if (MonsterItem.deadtHeroBullet > 0)
            {
                Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.BulletEmitter.SummonDelayBullet(MonsterItem.deadtHeroBullet, AIData.GetMaxCurHp() / 2, SummType.Normal, transform.position, 0, 0);
            }

            if (MonsterItem.deadthMonsterBullet > 0)
            {
                BulletEmitter.GetBullet(MonsterItem.deadthMonsterBullet, AIData.GetAtk()).Init(transform, 0, 0);
            }
        }

        /// <summary>
        /// The battle prop id is spawned through the experience prop call.
        /// </summary>
        void TryAddDeadProp()
        {
            if (MonsterItem.battleProp > 0)
            {
                Global.gApp.CurBattleScene.BattlePropMgr.AddExpProp(transform.position, MonsterItem.battleProp);
            }
        }

        /// <summary>
        /// Only the first pause stops motion, makes the body Static and pauses animation and auto
        /// path speed; nested pauses only count. Every Pause needs a matching Resume, or the
        /// counter never returns to zero.
        /// </summary>
        public void Pause()
        {
            m_PauseRef++;
            if(m_PauseRef == 1)
            {
                SetMoveSpeed(Vector3.zero, 0f);
                SetRigidBodyType(RigidbodyType2D.Static);
                AIAnim.Pause();
                AutoPath?.PauseSpeed();
            }
        }

        /// <summary>
        /// Restores the Dynamic body and animation when the count returns to zero.
        /// </summary>
        public void Resume()
        {
            m_PauseRef--;
            if (m_PauseRef == 0)
            {
                SetRigidBodyType(RigidbodyType2D.Dynamic);
                AIAnim.Resume();
            }
        }

        public void SetRigidBodyType(RigidbodyType2D rigidbodyType2D)
        {
            RigidBody2D.bodyType = rigidbodyType2D;
        }

        /// <summary>
        /// Turns collision and physics simulation on or off together.
        /// </summary>
        public void SetEnable(bool enable)
        {
            Collider2D.enabled = enable;
            RigidBody2D.simulated = enable;
        }

        public override float GetScale()
        {
            return MonsterItem.selectscale;
        }

        /// <summary>
        /// Tears down the base object, AI manager and buffs, then hides the game object and hands
        /// it to the resource manager.
        /// </summary>
        public void DestroyMonster()
        {
            m_IsHudVisible = true;
            Destroy();
            m_AIMgr.DDestroy();
            BuffMgr.BuffMgrDestroy();
            gameObject.SetActive(false);
            Global.gApp.gResMgr.DestroyObj(gameObject);
            
        }

        public void SetBodyBulletEnable(bool enable)
        {
            m_BodyBullet?.SetEnable(enable);
        }

        public void DDestroy()
        {
            DestroyMonster();
        }
        #region bossshow

        /// <summary>
        /// Skipped if the scene is already paused. Otherwise it blocks touches, pauses the scene
        /// and moves the camera to the boss over 1 second. The chain then runs ActStartCallBack,
        /// ShowBossCallBack after a 1-second delay, MonsterShowAnimEnd, ShowBossEndCallBack and
        /// finally ActEndedllBack, which undoes each step.
        /// </summary>
        private void StartBossShow()
        {
            if (Global.gApp.CurBattleScene.IsPausing())
                return;

            Global.gApp.gGameCtrl.AddGlobalTouchMask();

            Global.gApp.CurBattleScene.Pause();

            Global.gApp.gKeepNode.GetComponentInChildren<MoveToBoss>().StartAct(transform, ActStartCallBack, 1f);

            AIAnim.SetBossShowAnimSpeed();
            AIAnim.PlayAnim(GameConstVal.Show);

            ShowBossInfo();
            FaceToCamera();
            // The prop layer is hidden from the main camera during the show; ActEndedllBack shows
            // it again.
            ViewHelper.CallingMaskDisable(Camera.main, new[] { BattleConfig.PropLayer });
        }

        void FaceToCamera()
        {
            // Rotates the model to 180 degrees plus the camera's z rotation.
            RotateNode.localEulerAngles = new Vector3(0, 0, 180f + Camera.main.transform.localEulerAngles.z);
        }

        private void ShowBossInfo()
        {
            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.BossWarning) as BossWarning;
            if (ui != null)
            {
                ui.ShowMonsterInfo(this);
            }
        }

        private void ActStartCallBack()
        {
            // Restores normal speed for the monster's movement and animation.
            SetTimeScale(1f);
            Global.gApp.gCamCompt.GetComponentInChildren<MoveToBoss>().StartShowBossAnim(ShowBossCallBack);

            var battleUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
            if (battleUI != null)
            {
                battleUI.SetVisible(false);
            }
        }

        private void ShowBossCallBack()
        {
            gameObject.AddComponent<DelayCallBack>().SetAction(MonsterShowAnimEnd, 1f, true);
        }

        private void MonsterShowAnimEnd()
        {
            Global.gApp.gCamCompt.GetComponentInChildren<MoveToBoss>().StartShowBossEndAnim(ShowBossEndCallBack);

            var battleUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.BattleUI) as BattleUI;
            if (battleUI != null)
            {
                battleUI.SetVisible(true);
            }
        }

        private void ShowBossEndCallBack()
        {
            // Moves the camera back to the hero over 0.67 seconds.
            Global.gApp.gCamCompt.GetComponentInChildren<MoveToBoss>().StartAct(Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.transform, ActEndedllBack, 0.67f);
        }

        /// <summary>
        /// Restores the prop layer, touch input, animation speed and the run animation, then
        /// resumes the battle scene.
        /// </summary>
        private void ActEndedllBack()
        {
            ViewHelper.CallingMaskEnable(Camera.main, new[] { BattleConfig.PropLayer });
            Global.gApp.gGameCtrl.RemoveGlobalTouchMask();
            AIAnim.ResetBossShowSpeed();

            AIAnim.PlayAnim(GameConstVal.Run);

            Global.gApp.CurBattleScene.Resume();
            Global.gApp.gCamCompt.GetComponentInChildren<MoveToBoss>().Ended(); 
        }

        #endregion
    }
}
