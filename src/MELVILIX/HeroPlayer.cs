/*
 * Main player character. Init builds its animation, move controller, buffs, weapon manager, fight
 * module and state machine, then enters the normal fire and move states. Each frame DUpdate ticks
 * buffs, then the state machine unless paused, then the car if one is set; while a car is set,
 * Move input goes to the car instead of the fight module. OnHitted lets invincibility, shields and
 * avoid-injury buffs absorb a hit before CalcDamage lowers HP, which may lead to knockback or
 * death. Death either waits for a revive or ends the battle.
 */
using System;
using MELVILIX;
using MELVILIX.ShockPlay;
using Shining.VibrationSystem;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 英雄的Player类型
    /// </summary>
    public class HeroPlayer : BasePlayer
    {
        public Transform WeaponNode;

        /// <summary>
        /// Pause counter. Pause and Resume nest, and the state machine ticks only while the counter
        /// is zero.
        /// </summary>
        private float m_PauseRef;

        public Transform RotateNode { get; private set; }

        public DYAnimCtrol AnimCtrol { get; private set; }

        // 操控模块——移动
        public DYBaseMoveCtroller MoveCtrol { get; private set; }
        // 操控模块——输入操控
        public DYInputHandler HeroControl { get; set; }

        public DYHeroBuffMgr BuffMgr { get; private set; }
        public DYHeroBulletEmitter BulletEmitter { get; private set; }
        public DYHeroData HeroData { get; private set; }

        public DYHeroItem HeroItem { get; private set; }

        public DYAtkFight AtkFight { get; private set; }

        public DYHeroStateMachine HeroStateMachine { get; private set; }

        public DYBattleWpnMgr BattleWpnMgr { get; private set; }

        public Transform UnScaleNode { get; private set; }

        // 猫和老鼠模式的操控器
        public DYShockRoleCar ShockRoleCar { get; set; } = null;

        // 是否死了
        public bool Deadth { get; set; }

        /// <summary>
        /// 是否为影子player，影子用于显示主角加成
        /// </summary>
        public bool ShadowPlayer { get; set; } = false;

        /// <summary>
        /// The state machine is initialised and reset only after the weapon manager and fight
        /// module exist, because entering the fire state reads both.
        /// </summary>
        public void Init(DYHeroItem heroItem)
        {
            base.LockObjLive();
            Global.gApp.gSystemMgr.gPlayerAttrMgr.UpdateAttachment();

            RotateNode = transform.Find("ModelNode");

            UnScaleNode = transform.Find("UnScaleNode");

            HeroItem = heroItem;
            ShadowPlayer = false;
            AnimCtrol = new DYAnimCtrol();

            AnimCtrol.Init(this);

            SetMoveCtroller(MoveCtroller.AtkSoldier);

            BuffMgr = new DYHeroBuffMgr(this,1);

            // 创建角色的武器管理
            BattleWpnMgr = new DYBattleWpnMgr(this);
            // 角色怪物间的碰撞逻辑
            AtkFight = new DYAtkFight();

            BulletEmitter = Global.gApp.CurBattleScene.PlayerMgr.BulletEmitter;

            HeroData = Global.gApp.CurBattleScene.PlayerMgr.HeroData;

            HeroStateMachine = new DYHeroStateMachine();

            DYWeaponItemDTO wpn = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();

            BattleWpnMgr.InitWeapon(wpn.Id, wpn.Lv);
            AtkFight.Init(this);

            UpdateEquipShowModel();

            HeroStateMachine.Init(this);
            HeroStateMachine.ResetNormalSate();
            // Finishes by clearing the death and pause flags, marking the object as the hero and
            // making the body dynamic.
            InitObjInfo();
        }

        private void InitObjInfo()
        {
            Deadth = false;
            m_PauseRef = 0f;
            DYObject = DYObject.Hero;
            SetMaxBlockVal(1);
            SetRigidBodyType(RigidbodyType2D.Dynamic);
        }

        private void UpdateEquipShowModel()
        {
            UpdateArmbandShow(this.gameObject);
        }

        private GameObject m_ArmbandObj;

        /// <summary>
        /// Replaces any armband shown before: the old object is destroyed first. Nothing new is
        /// created when position 5 holds no equipment or its model name is empty.
        /// </summary>
        private void UpdateArmbandShow(GameObject heroModel)
        {
            if (heroModel == null)
            {
                return;
            }
            // 把以前显示的装备销毁
            if (m_ArmbandObj != null)
            {
                GameObject.Destroy(m_ArmbandObj);
                m_ArmbandObj = null;
            }
            // 装备模型显示
            EquipInfo equip = Global.gApp.gSystemMgr.gEquipMgr.GetEquipByPos(5);
            if (equip == null) { return; }
            if (equip.GetEquipItem().ShowModel.Equals(string.Empty)) { return; }

            Transform parent = heroModel.transform.Find("ModelNode/HeroNode/hero/Bip001 L UpperArm/armband_bip");
            m_ArmbandObj = UiTools.GetArmband(equip.GetEquipItem().ShowModel, 10, parent);
        }


        /// <summary>
        /// 主角特有时间缩放
        /// </summary>
        /// <param name="timeScale"></param>
        public void ZMWave_SetTimeScale(float timeScale)
        {
            // This time scale is multiplied into GetMoveSpeed and is also pushed to the weapons
            // and animation.
            m_TimeScale = timeScale;
            BattleWpnMgr.SetTimeScale(timeScale);
            SetRenderTimeScale(timeScale);
        }

        public void SetRenderTimeScale(float timeScale)
        {
            AnimCtrol.SetRenderTimeScale(timeScale);
        }

        protected void SetMoveCtroller(MoveCtroller moveCtroller)
        {
            // The controller is created only once. Later calls re-run Init, which resets
            // BaseSpeed, and re-enable the collider.
            if (MoveCtrol == null)
            {
                MoveCtrol = DYBaseMoveCtroller.GetMoveCtroller(moveCtroller);
            }
            MoveCtrol.Init(this);
            MoveCtrol.SetCollider2DEnable(true);
        }

        private float m_TimeScale = 1f;
        private float m_BodyScale = 1f;

        #region 控制函数集合
        public override void DUpdate(float dt)
        {
            // Counter-scales UnScaleNode so it keeps its own scale whatever uniform scale the body
            // has; body scale 2 gives 0.5.
            UnScaleNode.transform.localScale = Vector3.one * (1.0f / transform.localScale.x);
            BuffMgr.DUpdate(dt);
            // Buffs keep ticking during a pause; only the state machine is skipped.
            if (m_PauseRef == 0) { HeroStateMachine.DUpdate(dt); }
            // 猫和老鼠模式操控
            if (ShockRoleCar != null)
            {
                ShockRoleCar.DUpdate(dt);
            }
        }

        public bool IsActive()
        {
            return m_PauseRef <= 0;
        }

        public void Pause()
        {
            m_PauseRef += 1;
            // Only the first Pause freezes the body, animation and movement; nested calls just
            // count.
            if (m_PauseRef == 1)
            {
                SetRigidBodyType(RigidbodyType2D.Static);
                AnimCtrol.Pause();
                SetSpeed(Vector3.zero, 0);
            }
        }

        public void Resume()
        {
            m_PauseRef -= 1;
            // Only the Resume that brings the count back to zero unfreezes the body. Velocity is
            // not restored here.
            if (m_PauseRef == 0)
            {
                SetRigidBodyType(RigidbodyType2D.Dynamic);
                AnimCtrol.Resume();
            }
        }

        public void SetRigidBodyType(RigidbodyType2D rigidbodyType2D)
        {
            MoveCtrol.MRigidbody2D.bodyType = rigidbodyType2D;
        }


        public void Move(float sx, float sy, float dt)
        {
            if (ShockRoleCar != null)
            {
                ShockRoleCar.Move(sx, sy, dt);
                return;
            }

            // Normalised so diagonal input is no faster than straight input; zero input stays
            // zero.
            Vector3 moveVec = new Vector3(sx, sy, 0).normalized;
            AtkFight.Move(moveVec, GetMoveSpeed(), dt);
        }

        public void SetSpeed(Vector3 move, float speed)
        {
            MoveCtrol.SetSpeed(move, speed);
        }

        public bool OnPreHit(DYAtkBullet bullet, DYAIMonster monsterObj)
        {
            // Buff triggers need a monster. Both hit hooks always return false.
            if (monsterObj == null) { return false; }
            BuffMgr.TriggerBuffByPreAIHitted(bullet, monsterObj);
            return false;
        }

        public bool OnAfterHit(DYAtkBullet bullet, DYAIMonster lockObj)
        {
            if (lockObj == null) { return false; }
            BuffMgr.TriggerBuffByAfterAIHitted(bullet, lockObj);
            return false;
        }

        public void AddHp(double hp)
        {
            HeroData.AddHp(hp);
        }

        public void SyncHp(double hp)
        {
            HeroData.SyncHp(hp);
        }

        public bool IsFullHp()
        {
            // Uses a 0.1 tolerance, so HP within 0.1 of the max counts as full.
            return HeroData.GetCurHp() + 0.1 >= HeroData.GetMaxCurHp();
        }

        public double GetHp()
        {
            return HeroData.GetCurHp();
        }

        public void AddMaxHp(double hp)
        {
            HeroData.AddMaxHp(hp);
        }

        public void AddBodyScale(float scale)
        {
            // Body scale accumulates additively and is applied uniformly: from 1, adding 0.2 twice
            // gives 1.4.
            m_BodyScale = m_BodyScale + scale;
            transform.localScale = Vector3.one * m_BodyScale;

            // 宠物跟随主角
            Global.gApp.CurBattleScene.PlayerMgr.PetMgr.UpdatePetScale();
        }

        public void ForceUpdateBodyScale(float ratio)
        {
            // Applies a scale between 1 and the accumulated body scale without changing it; ratio
            // 0.5 with body scale 1.4 gives 1.2.
            transform.localScale = Vector3.one * Mathf.Lerp(1f, m_BodyScale, ratio);

            // 宠物跟随主角
            Global.gApp.CurBattleScene.PlayerMgr.PetMgr.UpdatePetScale();
        }

        public float GetBodyScale()
        {
            return m_BodyScale;
        }

        public float GetMoveSpeed()
        {
            // Example: item speed 5, time scale 1 and a MoveSpeed buff value of 0.2 give 6.
            return HeroItem.speed * m_TimeScale * (1.0f + BuffMgr.GetBuffVal(DYBuffType.MoveSpeed));
        }

        public float GetTimeScale()
        {
            return m_TimeScale;
        }



        public override bool OnHitted(DYAtkBullet bullet)
        {
            // Dead and shadow players ignore hits. This is the method's only false return; every
            // other path returns true.
            if (Deadth || ShadowPlayer) { return false; }
            // 普通的被攻击爆炸动画也是经过这个接口
            if (bullet.AtkData.BulletAtk < 0.01)
            {
                return true;
            }

            // Broadcast before the protection checks, so it fires even when the hit is then
            // absorbed.
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroHittedByBullet, this, bullet);

            // 不受伤害
            if (BuffMgr.GetInvincible() > 0)
            {
                return true;
            }

            //护盾抵掉伤害
            if (BuffMgr.ConsumeShieldBuff())
            {
                return true;
            }

            // 免伤处理
            if (BuffMgr.CheckAvoidInjuryForBuff(bullet.AtkData.AIPlayer))
            {
                return true;
            }

            // 伤害计算，条件受击
            CalcDamage(bullet.AtkData.BulletAtk);

            // CalcDamage may have killed the hero. Only a survivor gains avoid-injury, may be
            // knocked back and gets the hit UI.
            if (!Deadth)
            {
                BuffMgr.AddAvoidInjury();
                // 主角击退会让角色产生移动
                HeroStateMachine.TryChangeToBeatBackState(bullet);

                Global.gApp.gUiMgr.OpenUI(DYUICfg.BeHitted, null);
            }

            return true;
        }


        /// <summary>
        /// 添加被击反弹子弹
        /// </summary>
        public void AddBeatBackBullet()
        {
            // This bullet carries zero attack, unlike the revive bullet, which takes the weapon
            // attack.
            var bullet = BulletEmitter.SummonBullet(1001, 0, SummType.Normal);
            bullet.Init(this.transform, 0, 0);
        }

        /// <summary>
        /// 添加复活子弹
        /// </summary>
        public void AddResurrectionBullet()
        {
            DYAtkBullet bullet = BulletEmitter.SummonBullet(1002, BattleWpnMgr.GetWpnAtk(), SummType.Normal);
            bullet.Init(this.transform, 0, 0);
        }

        /// <summary>
        /// 设置吸引状态
        /// </summary>
        public void SetInAttract(Vector3 targetPos, float time)
        {
            // Clamps the time to at least 0.01, so the attraction interpolation never divides by
            // zero.
            HeroStateMachine.TryChangeToAttractState(targetPos, Mathf.Max(time, 0.01f));
        }

        /// <summary>
        /// 计算伤害
        /// </summary>
        private void CalcDamage(double damage)
        {
            // 添加震动逻辑
            if (Global.gApp.gAudioSource.Vibe > 0)
            {
                // Vibrates only when the audio source's Vibe setting is positive.
                Vibrations.instance.Vibrate30ms();
            }

            var damageData = DamageData.GetDamageData();

            HeroData.OnDamageByVal(damage, damageData);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDamageInjured, this);

            // HP at or below zero triggers death.
            if (HeroData.GetCurHp() <= 0)
            {
                OnDeath();
            }
        }

        /// <summary>
        /// 角色死亡，观看广告复活
        /// </summary>
        private void OnDeath()
        {
            // 检测观看广告复活
            if (Global.gApp.CurBattleScene.PassInfo.TryResurrection())
            {
                // A successful TryResurrection leaves the hero dead in the waiting state with the
                // revive countdown UI open. Otherwise the death is final and the battle is lost.
                // Either way the render time scale is then reset to 1.
                Deadth = true;
                // 打开复活倒计时UI
                Global.gApp.gUiMgr.OpenUI(DYUICfg.FightRespawn, null);
                HeroStateMachine.ChangeWaitDeadthState();
            }
            else
            {
                RealDeadth();
            }

            // 一旦结算死亡，确保动画播放正常进行
            SetRenderTimeScale(1f);
        }

        /// <summary>
        /// 复活
        /// </summary>
        public void Resurrection()
        {
            // Clears death, adds the max HP value and returns to normal states. It then spawns the
            // revive bullet and grants avoid-injury.
            Deadth = false;
            // 复活动画
            AnimCtrol.PlayIdleAnim();

            AddHp(HeroData.GetMaxCurHp());
            HeroStateMachine.ResetNormalSate();

            // 添加复活泡泡
            AddResurrectionBullet();
            BuffMgr.AddAvoidInjury();
        }

        /// <summary>
        /// 真实死亡处理
        /// </summary>
        public void RealDeadth()
        {
            // Marks death before switching to the death state and ending the battle.
            Deadth = true;
            HeroStateMachine.ChangeDeadthState();
            Global.gApp.CurBattleScene.GameLose();
        }

        private void DestroyPlayer()
        {
            // Teardown runs only while Live and destroys the weapons, buffs, armband and game
            // object.
            if (Live)
            {
                Destroy();
                BattleWpnMgr.WpnMgrDestroy();
                BuffMgr.BuffMgrDestroy();
                if (m_ArmbandObj != null)
                {
                    GameObject.Destroy(m_ArmbandObj);
                    m_ArmbandObj = null;
                }
                GameObject.Destroy(gameObject);
            }
        }


        /// <summary>
        /// 区间追击模式
        /// 修改角色为猫和老鼠模式用车的操作
        /// </summary>
        /// <param name="car"></param>
        public void ChangeRoleToCarState(DYShockRoleCar car)
        {
            // The car must be set before the state change, because the car state's OnEnter
            // activates ShockRoleCar.
            ShockRoleCar = car;
            HeroStateMachine.ChangeToCarState();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShockEnterCarState);

            Global.Log("change role to car");
        }

        // 猫和老鼠模式角色车状态退出
        public void ChangeCarToRoleState()
        {
            // Restores normal states and pet following before clearing the car. After that, Move
            // goes back to the fight module.
            HeroStateMachine.ResetNormalSate();
            Global.gApp.CurBattleScene.PlayerMgr.PetMgr.SetPetMgrEnable(true);

            ShockRoleCar = null;
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShockExitCarState);

            // 角色驱车状态退出后检测一些BUFF UI打开
            Global.gApp.CurBattleScene.PassInfo.TryOpenBuffUI();

            Global.Log("change car to role");
        }

        public bool IsInCarState()
        {
            return ShockRoleCar != null;
        }


        public override void DDestroy()
        {
            DestroyPlayer();
        }
        #endregion
    }
}
