/*
 * Runs the fire and reload cycle of a hero weapon. Init reads the weapon and bullet configs and
 * the player's attack, fire speed and reload attributes, finds the fire point, attaches the muzzle
 * effect, fills the clip, registers buff listeners and records the curve count. DUpdate is a
 * three-state machine: Firing shoots once per fire interval while AreFire is set, WaitReload
 * (entered through EndFire) starts a reload after waitReloadTime, and Reload refills the clip once
 * the reload time has passed. Clip UI and fire messages are broadcast only when the hero is not a
 * shadow player. Destroy unregisters the listeners, returns the effect to its cache, stops firing
 * and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// ClipSize counts rounds used, not rounds left. 0 means a full clip, and the clip is empty
    /// when it reaches GetMaxClipCount.
    /// </summary>
    public class DYFireData
    {
        public int ClipSize;
    }

    public abstract class DYHeroWeapon : DYBaseWeapon, IDYUpdate
    {
        public DYWeaponCfgItem WeaponItem { get; private set; }

        protected Transform FirePoint;
        public DYBulletCfgItem BulletCfgItem { get; private set; }
        protected DYEffectNode m_FireEffect;
        public int WeaponLv { get; private set; }


        protected HeroPlayer m_HeroPlayer;
        /// <summary>
        /// Buff values are always read from the battle scene's HeroPlayer, which can be a different
        /// player from m_HeroPlayer.
        /// </summary>
        protected HeroPlayer m_BuffPlayer;
        /// <summary>
        /// Time gathered in the current fire state. It is reset or reseeded whenever the state
        /// changes.
        /// </summary>
        private float m_CurTime;
        /// <summary>
        /// Shots since the last reload, sent with each HeroFire message.
        /// </summary>
        private int m_FireTimes;
        private DYFireStep m_FireStep = DYFireStep.Firing;
        private DYFireData m_FireData = new DYFireData();
        private double m_BaseAtk = 1f;
        public double AtkVal { get; protected set; }

        /// <summary>
        /// Extra fire and reload speed from player attributes, added to the matching buff rates in
        /// GetFireDt and GetReoladDt.
        /// </summary>
        private float m_FireExternDt;
        private float m_ReloadExternDt;
        protected int mLastBulletCurveCount;
        /// <summary>
        /// FirePoint must be found before AddFireEffect, because the effect is parented to it.
        /// ReloadGun fills the clip and broadcasts it. GetBulletCurves runs last, so the subclass
        /// can see the stored state.
        /// </summary>
        public virtual void Init(DYWeaponCfgItem weaponCfgItem, int lv, HeroPlayer heroPlayer)
        {
            WeaponItem = weaponCfgItem;
            BulletCfgItem = Global.gApp.gGameData.BulletDataN.Get(WeaponItem.bulletID);
            WeaponLv = lv;
            m_HeroPlayer = heroPlayer;
            m_BuffPlayer = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
            m_BaseAtk = Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(DataMgr.AttrType.Attack);
            m_FireExternDt = (float)Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(DataMgr.AttrType.FireSpeed);
            m_ReloadExternDt = (float)Global.gApp.gSystemMgr.gPlayerAttrMgr.GetAttrValue(DataMgr.AttrType.Reload);

            FirePoint = transform.Find("firePoint");

            AddFireEffect();
            ReloadGun();
            AddMsgListener();
            mLastBulletCurveCount = GetBulletCurves();
        }
        /// <summary>
        /// fireSpeed 射速 越大越快
        /// </summary>
        /// <returns></returns>
        private float GetFireDt()
        {
            // A positive rate divides the interval and a negative one multiplies it, so the two
            // branches meet at rate 0 and the interval never goes below zero. Example: fireDT 0.5
            // gives 0.25 at rate 1 and 1.0 at rate -1.
            float rate = m_BuffPlayer.BuffMgr.GetBuffVal(DYBuffType.FireSpeed) + m_FireExternDt;
            if (rate >= 0)
            {
                return WeaponItem.fireDT / (1 + rate);
            }
            else
            {
                return WeaponItem.fireDT * (1 - rate);
            }
        }
        private float GetReoladDt()
        {
            // Same rule as GetFireDt. Example: reloadTime 2 gives 1 at rate 1 and 4 at rate -1.
            float rate = m_BuffPlayer.BuffMgr.GetBuffVal(DYBuffType.ReloadSpeed) + m_ReloadExternDt;
            if (rate >= 0)
            {
                return WeaponItem.reloadTime / (1 + rate);
            }
            else
            {
                return WeaponItem.reloadTime * (1 - rate);
            }
        }

        public int GetMaxClipCount()
        {
            // Example: clipSize 10, GunMaxClipTimes 1 and GunMaxClip 5 give 10*2+5 = 25. The
            // result is never below 1, so a clip always holds at least one shot.
            return Mathf.Max(WeaponItem.clipSize * (1 + m_BuffPlayer.BuffMgr.GetBuffValInt(DYBuffType.GunMaxClipTimes))
                + m_BuffPlayer.BuffMgr.GetBuffValInt(DYBuffType.GunMaxClip), 1);
        }

        public virtual void DUpdate(float dt)
        {
            if (m_FireStep == DYFireStep.Firing)
            {
                //当前武器是否正在开火
                if (!AreFire)
                {
                    return;
                }
                // At most one shot is fired per update, and the time left over is carried into the
                // next interval.
                m_CurTime += dt;
                float fireDT = GetFireDt();
                if (m_CurTime >= fireDT)
                {
                    m_CurTime -= fireDT;
                    ConsumeClip();
                    Fire();
                    // ConsumeClip has already run, so a used count at the maximum means the last
                    // round just left the gun, and a reload starts at once.
                    if (m_FireData.ClipSize >= GetMaxClipCount())
                    {
                        //剩最后一发要有子弹出射声音提示
                        if (!m_HeroPlayer.ShadowPlayer)
                        {
                            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.LastBulletClip, this);
                        }
                        ChangeToReload();
                        return;
                    }
                }
            }
            else if (m_FireStep == DYFireStep.WaitReload)
            {
                // Reached through EndFire. If StartFire is not called again within waitReloadTime,
                // the weapon reloads on its own.
                m_CurTime += dt;
                if (m_CurTime >= WeaponItem.waitReloadTime)
                {
                    ChangeToReload();
                    return;
                }
            }
            else if (m_FireStep == DYFireStep.Reload)
            {
                m_CurTime += dt;
                var reloadDt = GetReoladDt();
                if (m_CurTime >= reloadDt)
                {
                    ReloadGun();
                    // Seeding the timer with a full fire interval lets the first shot after a
                    // reload go out on the next update that has AreFire set.
                    m_CurTime = GetFireDt();
                    m_FireStep = DYFireStep.Firing;
                    if (!m_HeroPlayer.ShadowPlayer)
                    {
                        Global.gApp.gMsgDispatcher.Broadcast<DYHeroWeapon>(MsgIds.HeroReloadGun, this);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ReloadGunClipRatio, 1f);
                    }
                }
                else
                {
                    if (!m_HeroPlayer.ShadowPlayer)
                    {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ReloadGunClipRatio, m_CurTime / reloadDt);
                    }
                }
            }
        }
        void ChangeToReload()
        {
            m_CurTime = 0;
            m_FireStep = DYFireStep.Reload;
            Global.gApp.gAudioSource.PlayReolad();
        }

        /// <summary>
        /// Lowers the used count and clamps it at 0, so the clip can never overfill. Example: 7
        /// used plus 5 added leaves 2, while 10 added leaves 0.
        /// </summary>
        public void AddBulletClip(int clipCount)
        {
            SetConsumeClip(m_FireData.ClipSize - clipCount);
            if (!m_HeroPlayer.ShadowPlayer)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.AddBulletClip, clipCount);
            }
        }
        private void SetConsumeClip(int consumeClip)
        {
            m_FireData.ClipSize = Mathf.Max(0, consumeClip);
            BroadClipChanges();
        }

        protected void BroadClipChanges()
        {
            // Clamps the used count to the current maximum, so a buff that shrinks the clip cannot
            // leave more rounds used than the clip holds. The broadcast carries the used count and
            // the maximum.
            int maxClip = GetMaxClipCount();
            m_FireData.ClipSize = Mathf.Min(m_FireData.ClipSize, maxClip);
            if (!m_HeroPlayer.ShadowPlayer)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponClipChanged, m_FireData.ClipSize, maxClip);
            }
        }

        
        /// <summary>
        /// Only has an effect when the scene has a dark mode controller and the pass info is a
        /// DYPassInfoChallenge.
        /// </summary>
        private void UpdateViewRange()
        {
            var darkModeController = Global.gApp.CurBattleScene.PlayerMgr.DarkModeController;
            if (darkModeController != null)
            {
                var info = Global.gApp.CurBattleScene.PassInfo as DYPassInfoChallenge;
                if (info != null)
                    darkModeController.SetViewRange(info.GetViewRange());
            }
        }

        private void ConsumeClip()
        {
            float unConsumeRate = m_BuffPlayer.BuffMgr.GetBuffVal(DYBuffType.UnConsumeClip);
            // Example: a rate of 0.3 becomes 30, and Random.Range(0,100) returns an int from 0 to
            // 99. The shot is free for 31 of the 100 possible values.
            if (unConsumeRate > 0 && Mathf.CeilToInt(unConsumeRate*100) >= Random.Range(0,100))
            {// <=0 为 全消耗  >= 1 为全吸收
                return;
            }
            SetConsumeClip(m_FireData.ClipSize + 1);
        }

        protected virtual void FireCall()
        {
            ++m_FireTimes;
            if (!m_HeroPlayer.ShadowPlayer)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroFire, WeaponItem.bulletID, m_FireTimes);
            }
        }
        /// <summary>
        /// Runs in this order: sound, muzzle effect, aim, shoot animation, FireCall, bullets. The
        /// aim points FirePoint at the team's locked enemy with z zeroed, so the rotation stays in
        /// the XY plane. With no locked enemy, the previous direction is kept.
        /// </summary>
        protected virtual void Fire()
        {
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(WeaponItem.fireSound, DYAudioType.DYGunAudio);
            if (m_FireEffect != null)
            {
                m_FireEffect.ZMWave_Play();
            }
            // 调整枪口朝向
            var lockEnermy = Global.gApp.CurBattleScene.PlayerMgr.TeamLockEnermy;
            if (lockEnermy != null)
            {
                var dir = lockEnermy.GetPos() - FirePoint.position;
                dir.z = 0;
                FirePoint.up = dir;
            }

            m_HeroPlayer.AnimCtrol.PlayUAnim(DYAnimName.Shoot);

            FireCall();
            // 实例子弹
            InstanceNormalBullet();
        }

        protected void InstanceNormalBullet()
        {
            // 强制先计算一次
            CalcAtk();
            int bulletId = WeaponItem.bulletID;
            // DUpdate consumes the round before calling Fire, so this check is true exactly for
            // the last round of the clip. A ChangeLastBullet id is used only if it exists in the
            // bullet data.
            if (m_FireData.ClipSize >= GetMaxClipCount())
            {
                int lastBulletId = m_BuffPlayer.BuffMgr.GetBuffValInt(DYBuffType.ChangeLastBullet);
                if (lastBulletId > 0)
                {
                    if (Global.gApp.gGameData.BulletDataN.Get(lastBulletId) != null)
                    {
                        bulletId = lastBulletId;
                    }
                    else
                    {
                        Debug.LogError($"ChangeLastBullet id is Wrong {lastBulletId}");
                    }
                }
            }
            var bulletCount = GetBulletCount();
            var bulletCruve = GetBulletCurves();
            var angleOffset = GetAngleOffset();
            var posOffset = GetPosOffset();
            // Fans the curves around 0 and spreads the bullets in each curve around x 0. Example:
            // 3 curves with angleOffset 10 give angles -10, 0 and 10, and 3 bullets with posOffset
            // 0.2 give x -0.2, 0 and 0.2, for 9 bullets in all.
            float bulletAngle = -angleOffset * (bulletCruve - 1) / 2;
            int bulletIndex = 0;
            for (int curveIdx = 0; curveIdx < bulletCruve; ++curveIdx)
            {
                float posX = -posOffset * (bulletCount - 1) / 2f;
                for (int countIdx = 0; countIdx < bulletCount; ++countIdx)
                {
                    var bullet = m_HeroPlayer.BulletEmitter.GetBullet(bulletId, this);
                    InitNormalBullet(bullet, bulletAngle, posX);
                    posX += posOffset;
                    ++bulletIndex;
                }
                bulletAngle += angleOffset;
            }
        }

        /// <summary>
        /// AtkVal is just the player's attack attribute read in Init. No buffs are applied here.
        /// </summary>
        protected void CalcAtk()
        {
            AtkVal = m_BaseAtk;
        }

        public double GetReCalcAtkVal()
        {
            CalcAtk();
            return AtkVal;
        }

        protected virtual void InitNormalBullet(DYTrackBullet bullet, float dtAngleZ, float OffsetX)
        {
            bullet.Init(FirePoint, dtAngleZ, OffsetX);
        }

        protected virtual float GetPosOffset()
        {
            return WeaponItem.posOffset;
        }
        protected virtual float GetAngleOffset()
        {
            // The angle between curves is never below 3, whatever the buffs are.
            return Mathf.Max(WeaponItem.angleOffset + m_BuffPlayer.BuffMgr.GetBuffVal(DYBuffType.BulletCurveAngle), 3f);
        }
        protected virtual int GetBulletCount()
        {
            return WeaponItem.bulletNum;
        }

        /// <summary>
        /// 返回的子弹的声道数量
        /// </summary>
        /// <returns></returns>
        public virtual int GetBulletCurves()
        {
            return WeaponItem.bulletCurve;
        }

        public virtual DYBulletCfgItem GetMainBulletItem()
        {
            return BulletCfgItem;
        }
        public HashSet<int> GetCoreCiTiaoGroupHashSet()
        {
            // Returns a new set on each call, so the caller may change it freely.
            return new HashSet<int>(WeaponItem.coreCiTiaoGroup);
        }

        #region 枪械的射击状态
        private void ReloadGun()
        {
            // Sets the used count to 0, which means a full clip, and restarts the shot counter.
            SetConsumeClip(0);
            m_FireTimes = 0;
        }

        /// <summary>
        /// From WaitReload, firing resumes with the timer at 0, so the first shot waits a full
        /// interval. A reload in progress is cancelled only if rounds are left, and the timer is
        /// capped at one fire interval so a shot can follow at once. With an empty clip, the reload
        /// carries on.
        /// </summary>
        public override void StartFire()
        {
            base.StartFire();
            if (m_FireStep == DYFireStep.WaitReload)
            {
                m_CurTime = 0;
                m_FireStep = DYFireStep.Firing;
                if (!m_HeroPlayer.ShadowPlayer)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ReloadGunClipRatio, 1f);
                }
            }
            else if (m_FireStep == DYFireStep.Reload && m_FireData.ClipSize < GetMaxClipCount())
            {
                m_CurTime = Mathf.Min(GetFireDt(), m_CurTime);
                m_FireStep = DYFireStep.Firing;
                if (!m_HeroPlayer.ShadowPlayer)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ReloadGunClipRatio, 1f);
                }
            }
        }

        /// <summary>
        /// Only the Firing state moves to WaitReload. A reload already in progress keeps running
        /// after fire stops.
        /// </summary>
        public override void EndFire()
        {
            base.EndFire();
            if (m_FireStep == DYFireStep.Firing)
            {
                m_CurTime = 0;
                m_FireStep = DYFireStep.WaitReload;
            }
            m_HeroPlayer.AnimCtrol.PlayUAnim(DYAnimName.Idle, false);
        }
        #endregion
        public void SetTimeScale(float timeScale)
        {

        }
        protected virtual void AddMsgListener()
        {
            // Listeners are removed before they are added, so calling this again never registers
            // them twice.
            RemoveMsgListener();
            Global.gApp.gMsgDispatcher.AddListener<DYBaseBuff>(MsgIds.AddHeroBuff, AddHeroBuff);
            Global.gApp.gMsgDispatcher.AddListener<DYBaseBuff>(MsgIds.RemoveHeroBuff, RemoveHeroBuff);
        }

        protected virtual void RemoveMsgListener()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBuff>(MsgIds.AddHeroBuff, AddHeroBuff);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBuff>(MsgIds.RemoveHeroBuff, RemoveHeroBuff);
        }

        /// <summary>
        /// A GunMaxClip buff changes the clip size, so the used count is clamped again and
        /// rebroadcast. A DarkModeViewRangeInc buff refreshes the view range.
        /// </summary>
        protected virtual void AddHeroBuff(DYBaseBuff dYBaseBuff)
        {
            if (dYBaseBuff.BuffItem.type == DYBuffType.GunMaxClip)
            {
                BroadClipChanges();
            }
            else if (dYBaseBuff.BuffItem.type == DYBuffType.DarkModeViewRangeInc)
            {
                UpdateViewRange();
            }
        }

        protected virtual void RemoveHeroBuff(DYBaseBuff dYBaseBuff)
        {
            if (dYBaseBuff.BuffItem.type == DYBuffType.GunMaxClip)
            {
                BroadClipChanges();
            }
            else if (dYBaseBuff.BuffItem.type == DYBuffType.DarkModeViewRangeInc)
            {
                UpdateViewRange();
            }
        }
        private void AddFireEffect()
        {
            // A fireEffect of 0 or less means no muzzle effect. Otherwise an effect node is taken
            // from the scene cache and placed at the fire point's origin.
            if (WeaponItem.fireEffect > 0)
            {
                m_FireEffect = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(WeaponItem.fireEffect);
                m_FireEffect.transform.SetParent(FirePoint.transform, false);
                m_FireEffect.transform.localPosition = Vector3.zero;
            }
        }

        public virtual void Destroy()
        {
            // The effect is returned to the scene cache instead of being destroyed. EndFire still
            // runs, so the fire state and the idle animation are reset before the object is
            // destroyed.
            RemoveMsgListener();
            if (m_FireEffect != null)
            {
                Global.gApp.CurBattleScene.EffectCacheMgr.RecycleEffectNode(m_FireEffect);
                m_FireEffect = null;
            }
            EndFire();
            Global.gApp.gResMgr.DestroyObj(gameObject);
        }
    }
}
