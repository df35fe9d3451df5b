/*
 * Base for pet skills driven by a PetSkillData table row. Init loads the row and its parameters,
 * DUpdate advances one timer every frame, and TryEnterSkill, IsSkillEnd and ExitSkill are called
 * from outside to move the skill between active and idle. That one timer is reset on entry and
 * measures both the active duration and the cooldown window that follows it. Rows with no cooldown
 * and no duration are fire skills, which shoot through FireSkillTarget at the pet's fire rate
 * while active. Subclasses hook in through the virtual On* methods and reuse the helpers for
 * targeting, turning, fire points, effects and bullets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYPetSkillBase
    {
        /// <summary>
        /// Table row loaded in Init; it must be set before any other member reads it.
        /// </summary>
        protected DYPetSkillItem mTab;
        /// <summary>
        /// Starts as the row's param array; ModifySkillParam can swap in a longer one.
        /// </summary>
        protected float[] mSkillParam;
        protected DYBasePet mPetBase;

        /// <summary>
        /// Cooldown override. -1 means none, and any value above -1 replaces the buffed table
        /// cooldown in GetSkillCD.
        /// </summary>
        private float mSkillCDLimit = -1f;
        /// <summary>
        /// Grows on every DUpdate, active or not. It is set to zero on entry, on a failed entry
        /// check and by ResetTimer.
        /// </summary>
        private float mTimer;
        /// <summary>
        /// Fire-rate accumulator, advanced only while an active fire skill updates.
        /// </summary>
        private float mTimerFire;
        private readonly List<Transform> m_FirePoints = new List<Transform>();
        private readonly Dictionary<Transform, DYEffectNode>
            mFireEffectDic = new Dictionary<Transform, DYEffectNode>();
        /// <summary>
        /// Last target chosen by GetFireTarget, remembered so the hero-range modes can keep it.
        /// </summary>
        private DYLockObj mFireLockTarget;

        /// <summary>
        /// 子类初始化
        /// </summary>
        protected virtual void OnInit()
        {
        }
        
        public bool IsActive { get; private set; }

        protected virtual void OnEnterSkill(float dt)
        {
        }

        protected virtual void OnExitSkill(float dt)
        {
        }

        protected virtual void OnFire(float dt)
        {
        }

        protected virtual void OnUpdate(float dt)
        {
        }

        protected virtual void OnRelease()
        {
        }

        public virtual void ModifyBullet(DYAtkBullet bullet)
        {
        }

        /// <summary>
        /// 修改技能参数
        /// </summary>
        /// <param name="param"></param>
        public void ModifySkillParam(float[] param)
        {
            // A shorter array is rejected so that indexes the skill already reads stay valid; the
            // array is stored by reference, not copied.
            if (param.Length < mSkillParam.Length)
            {
                Debug.LogError("modified param length must greater than original length");
                return;
            }

            mSkillParam = param;
        }

        protected void ResetTimer()
        {
            mTimer = 0f;
        }

        /// <summary>
        /// 子类技能进入条件是否符合
        /// </summary>
        /// <returns>返回true表示条件匹配成功</returns>
        protected virtual bool TryEnterCondition()
        {
            // Rows with neither cooldown nor duration enter unconditionally, as do rows whose
            // condition holds fewer than a key and a value.
            if (mTab.skillCD <= 0 && mTab.duration <= 0)
            {
                return true;
            }

            if (mTab.condition.Length < 2)
            {
                return true;
            }

            // condition[0] is the condition key and condition[1] its threshold.
            return ConditionMatch(EZMath.IDDoubleToInt(mTab.condition[0]), mTab.condition[1]);
        }

        /// <summary>
        /// 子类技能开火, 需要根据实际需求定制
        /// 该方法模版提供默认实现
        /// </summary>
        protected virtual void FireSkillTarget(float dt)
        {
            // With no live target nothing turns or fires, but mTimerFire keeps growing in
            // UpdateFireSkill. After a long gap, one shot goes out per frame until the backlog
            // drops below the fire interval.
            DYLockObj fireTarget = GetFireTarget();
            if (!fireTarget)
            {
                return;
            }

            FaceToTarget(fireTarget, dt);
            FirePointFaceToTarget(fireTarget, dt);
            float fireCd = GetFireDt();
            // Subtracting rather than zeroing keeps the remainder: a fire interval of 0.5 with dt
            // 0.2 fires at 0.6 and carries 0.1.
            if (mTimerFire >= fireCd)
            {
                mTimerFire -= fireCd;
                OnFire(dt);
            }
        }

        /// <summary>
        /// 条件判断
        /// key = 1 英雄视椎内最小敌人数量条件
        /// </summary>
        private bool ConditionMatch(int key, float conditionVal)
        {
            // Key 1 passes when the enemies in the hero's search range number at least the value;
            // any other key passes.
            if (key == 1)
            {
                int enemyCount = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.GetRangeAI().Count;
                return enemyCount >= conditionVal;
            }

            return true;
        }

        /// <summary>
        /// Must run before TryEnterSkill or anything else that reads the row or the pet. The
        /// subclass OnInit runs last, after mTab, mSkillParam and mPetBase are set.
        /// </summary>
        public void Init(RobotSkillInfo skillInfo, DYBasePet petBase)
        {
            mTimer = 0;
            mTimerFire = 0;
            mTab = Global.gApp.gGameData.PetSkillData.Get(skillInfo.GetSkillId());
            mSkillParam = mTab.param;
            mPetBase = petBase;
            OnInit();
        }

        public void DUpdate(float dt)
        {
            // Counted even while idle, because ExistCD measures the cooldown from this same timer.
            mTimer += dt;
            if (!IsActive)
            {
                return;
            }

            OnUpdate(dt);

            // Only fire skills shoot from here; other skills act in their OnUpdate.
            if (IsFireSkill())
            {
                UpdateFireSkill(dt);
            }
        }

        private void UpdateFireSkill(float dt)
        {
            mTimerFire += dt;
            FireSkillTarget(dt);
        }

        public void Release()
        {
            OnRelease();
            // Clears the fire points and cached effect nodes after the subclass has released its
            // own objects.
            m_FirePoints.Clear();
            mFireEffectDic.Clear();
        }

        public bool TryEnterSkill(float dt)
        {
            // An attempt during cooldown or while active does nothing and leaves the timer alone.
            if (ExistCD() || IsActive)
            {
                return false;
            }

            bool result = TryEnterCondition();
            if (result)
            {
                // A successful entry drops any cooldown override that SetCDLimit set during the
                // previous run.
                mSkillCDLimit = -1;
                EnterSkill(dt);
            }
            else
            {
                // After a failed check the timer restarts at 0, so ExistCD stays false until the
                // timer passes the duration again. With duration 0 and a positive cooldown, the
                // failure itself opens a cooldown window.
                mTimer = 0f;
            }

            return result;
        }

        private void EnterSkill(float dt)
        {
            Debug.LogWarning("Start Skill " + mTab.id);
            IsActive = true;
            // Entry restarts the shared timer, so the duration and the cooldown after it are
            // measured from this moment.
            mTimer = 0f;
            mTimerFire = 0;
            OnEnterSkill(dt);
        }

        public void ExitSkill(float dt)
        {
            Debug.LogWarning("End Skill " + mTab.id);
            // Exit does not touch mTimer; the cooldown window still starts when mTimer passes the
            // duration.
            IsActive = false;
            OnExitSkill(dt);
        }

        /// <summary>
        /// 技能是否是开火技能
        /// </summary>
        public bool IsFireSkill()
        {
            return EZMath.IDDoubleToInt(mTab.skillCD) <= 0 &&
                   !(EZMath.IDDoubleToInt(mTab.duration) > 0);
        }

        /// <summary>
        /// 设置技能CD技能
        /// 注意: 该函数只会影响接下来的技能
        /// </summary>
        public void SetCDLimit(float val)
        {
            // While active, the value becomes the cooldown after this run; while idle, it sets 0.
            // Because entry resets the override to -1, it lasts only until the next successful
            // entry.
            if (IsActive)
            {
                mSkillCDLimit = val;
            }
            else
            {
                mSkillCDLimit = 0;
            }
        }

        /// <summary>
        /// 是否存在宠物技能CD
        /// </summary>
        private bool ExistCD()
        {
            // Cooldown is the window just after the duration. With duration 5 and cooldown 10,
            // mTimer 3 is not cooldown, 7 is, and re-entry opens once mTimer passes 15.
            var duration = GetSkillDuration();
            return mTimer > duration && mTimer <= duration + GetSkillCD();
        }

        protected float GetSkillDuration()
        {
            // Buffed duration: 5 seconds with a buff value of 0.2 gives 6.
            if (mPetBase.BuffMgr.HasBuffByType(DYBuffType.PetSkillDurationInc))
            {
                var buffVal = mPetBase.BuffMgr.GetBuffVal(DYBuffType.PetSkillDurationInc);
                return mTab.duration * (1 + buffVal);
            }

            return mTab.duration;
        }

        private float GetSkillCD()
        {
            if (mSkillCDLimit > -1)
            {
                return mSkillCDLimit;
            }

            // Positive values shorten the cooldown by division and negative ones lengthen it. A
            // cooldown of 10 becomes 8 with 0.25 and 12.5 with -0.25; 0 leaves it unchanged.
            var buffVal = mPetBase.BuffMgr.GetBuffVal(DYBuffType.PetSkillCooldownAcceleration);
            if (buffVal >= 0)
            {
                return mTab.skillCD / (1 + buffVal);
            }

            return mTab.skillCD * (1 - buffVal);
        }

        /// <summary>
        /// 技能是否已经结束
        /// </summary>
        public virtual bool IsSkillEnd()
        {
            // A row with no duration after EZMath.IDDoubleToInt counts as ended at once.
            if (EZMath.IDDoubleToInt(mTab.duration) <= 0)
            {
                return true;
            }

            return IsActive &&
                   mTimer >= GetSkillDuration();
        }

        /// <summary>
        /// 技能攻速父类默认实现
        /// </summary>
        protected virtual float GetFireDt()
        {
            return mPetBase.GetFireSpeed(mTab.fireDT);
        }

        private PetLockEnemyMode GetLockEnemyMode()
        {
            return (PetLockEnemyMode)mTab.target;
        }

        protected void AddFirePoint(Transform node)
        {
            m_FirePoints.Add(node);
        }

        /// <summary>
        /// Single-point shots and hold bullets use only the first registered fire point.
        /// </summary>
        private Transform GetFirePoint()
        {
            if (m_FirePoints.Count > 0)
            {
                return m_FirePoints[0];
            }
            Debug.LogWarning("GetFirePoint null");
            return null;
        }

        protected virtual int GetBulletCurve()
        {
            float val = 0;
            if (mPetBase.BuffMgr.HasBuffByType(DYBuffType.BulletCurve))
            {
                val += mPetBase.BuffMgr.GetBuffVal(DYBuffType.BulletCurve);
            }
            // The result is the number of angled rows that FireScattering fires.
            return mTab.bulletCurve + EZMath.IDFloatToInt(val);
        }

        /// <summary>
        /// 获取宠物锁定敌人范围, 比如炸弹
        /// </summary>
        protected virtual float GetLockEnemyRange()
        {
            // The default range is the hero weapon's attack range. GetLookRangeTarget uses it for
            // AroundSelf mode, and subclasses may override it.
            return Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer
                .BattleWpnMgr.GetAtkRange();
        }

        /// <summary>
        /// 获取宠物开火目标
        /// </summary>
        public DYLockObj GetFireTarget()
        {
            // Each mode overwrites the remembered target; a mode not listed here leaves the
            // previous one in place.
            PetLockEnemyMode lockMode = GetLockEnemyMode();
            if (lockMode == PetLockEnemyMode.HeroLookRange)
            {
                mFireLockTarget = GetHeroLookRangeTarget(mFireLockTarget);
            }
            else if (lockMode == PetLockEnemyMode.HeroTarget)
            {
                mFireLockTarget = Global.gApp.CurBattleScene.PlayerMgr.TeamLockEnermy;
            }
            else if (lockMode == PetLockEnemyMode.HeroLookRangePriority)
            {
                mFireLockTarget = GetHeroLookRangeTarget(mFireLockTarget, eliteOrBossFirst: true);
            }
            else if (lockMode == PetLockEnemyMode.AroundSelf)
            {
                mFireLockTarget = GetLookRangeTarget();
            }

            // Even a freshly chosen target is returned only while Live.
            if (mFireLockTarget != null && mFireLockTarget.Live)
            {
                return mFireLockTarget;
            }

            return null;
        }

        private DYLockObj GetLookRangeTarget()
        {
            float atkRange = GetLockEnemyRange();
            // Searches a circle of GetLockEnemyRange around the pet and passes the found set
            // through GetSerriedArea.
            return mPetBase.AiFinder.FindInCircle(atkRange)
                .GetSerriedArea();
        }

        private DYLockObj GetHeroLookRangeTarget(DYLockObj lockAi, bool eliteOrBossFirst = false)
        {
            var targetList = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.GetRangeAI();
            DYLockObj keptNormal = null;
            // A live previous lock that is still in range is kept. With elite priority, a previous
            // normal target is kept only when no elite or boss is in range.
            if (lockAi != null && lockAi.Live)
            {
                // Only entries that are DYAIMonster can be kept.
                foreach (DYLockObj item in targetList)
                {
                    DYAIMonster aiPlayer = item as DYAIMonster;
                    if (aiPlayer != null)
                    {
                        if (item.Live && item.GetGuid() == lockAi.GetGuid())
                        {
                            if (eliteOrBossFirst)
                            {
                                // 优先攻击精英和boss，原本锁定的就是精英或boss
                                if (aiPlayer.AIType != DYAIType.Normal)
                                {
                                    return lockAi;
                                }
                                keptNormal = lockAi;
                            }
                            else
                            {
                                // 原本锁定目标,但是不优先精英和boss
                                return lockAi;
                            }
                        }
                    }
                    
                }
            }

            if (eliteOrBossFirst)
            {
                // 筛选最近的精英怪和boss
                float minDistSq = float.MaxValue;
                // Nearest is measured by squared distance from the search's LockStartPos, which
                // keeps the same ordering without square roots.
                Vector3 heroPos = Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.LockStartPos;
                DYLockObj target = null;
                foreach (var item in targetList)
                {
                    if (item is DYAIMonster aiPlayer)
                    {
                        if (aiPlayer.AIType != DYAIType.Normal)
                        {
                            var distSq = (aiPlayer.GetPos() - heroPos).sqrMagnitude;
                            if (distSq < minDistSq)
                            {
                                target = aiPlayer;
                                minDistSq = distSq;
                            }
                        }
                    }
                }

                if (target != null)
                {
                    return target;
                }
            }

            // Without elite priority a kept target has already been returned, so keptNormal is set
            // only on the elite path.
            if (keptNormal != null)
            {
                return keptNormal;
            }

            if (targetList.Count <= 0)
            {
                return null;
            }

            // Random.Range with int bounds excludes the upper bound, so any index from 0 to
            // Count-1 can come up. This pick may be any list entry, not only a monster.
            return targetList[UnityEngine.Random.Range(0, targetList.Count)];
        }

        private void FaceToTarget(DYLockObj target, float dt)
        {
            FaceToTarget(target.GetPos(), dt);
        }

        protected void FaceToPlayer(float dt)
        {
            FaceToTarget(Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer, dt);
        }

        protected void FaceToTarget(Vector3 pos, float dt)
        {
            // The direction is flattened to the XY plane. Only the model node's z rotation
            // changes, by the step DYMath.CalcAngle returns for the turn speed and dt.
            var selfPos = pos;
            Vector3 targetDir = selfPos - mPetBase.GetPos();
            targetDir.z = 0;
            Vector3 rotateAngle = mPetBase.ModeNode.eulerAngles;
            float angle = DYMath.CalcAngle(targetDir, rotateAngle.z, mPetBase.GetFaceTurnSpeed(), dt, false);
            mPetBase.ModeNode.eulerAngles = Vector3.forward * angle;
        }

        protected float GetTargetAngle(DYLockObj target)
        {
            return GetTargetAngle(target.GetPos());
        }
        
        protected float GetTargetAngle(Vector3 pos)
        {
            // Absolute angular gap between where the model faces and the direction to pos;
            // DYPetSkillShoot waits until it is under 2.
            return Math.Abs(DYMath.GetDtAngle(DYMath.SignedAngleBetween(pos - mPetBase.GetPos(), Vector3.up),
                mPetBase.ModeNode.eulerAngles.z));
        }

        protected void FirePointFaceToTarget(DYLockObj target, float dt)
        {
            FirePointFaceToTarget(target.GetPos(), dt);
        }

        protected void FirePointFaceToTarget(Vector3 pos, float dt)
        {
            var selfPos = pos;
            Vector3 targetDir = selfPos - mPetBase.GetPos();
            targetDir.z = 0;
            Vector3 rotateAngle = mPetBase.ModeNode.eulerAngles;
            // Same step that FaceToTarget computes, but it is only read here; the pet itself is
            // not turned.
            float angle = DYMath.CalcAngle(targetDir, rotateAngle.z, mPetBase.GetFaceTurnSpeed(), dt, false);

            foreach (var fp in m_FirePoints)
            {
                // A fire point aims straight at the target only when the target lies within 15 of
                // that facing; otherwise it resets to the model's own orientation.
                if (Mathf.Abs(DYMath.GetDtAngle((DYMath.SignedAngleBetween(targetDir, Vector3.up)), angle)) < 15)
                {
                    fp.up = selfPos - fp.transform.position;
                }
                else
                {
                    fp.localEulerAngles = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// 散弹
        /// </summary>
        protected void FireScattering()
        {
            PlayFireEffect();
            Transform fp = GetFirePoint();
            if (fp)
            {
                int num = mTab.bulletNum;
                int bulletCurve = GetBulletCurve();
                float angleOffset = mTab.angleOffset;
                float posOffset = mTab.posOffset;
                // Rows are centred on the aim: 3 rows with angleOffset 15 start at -15 and use
                // -15, 0 and 15.
                float startAngle = -(angleOffset * (bulletCurve - 1)) / 2.0f;
                for (int i = 0; i < bulletCurve; i++)
                {
                    // Within each row the bullets spread sideways around the point. Three bullets
                    // with posOffset 0.5 sit at -0.5, 0 and 0.5, so the total is rows times
                    // bulletNum.
                    float startPos = -(posOffset * (num - 1)) / 2.0f;
                    for (int j = 0; j < num; j++)
                    {
                        DYTrackBullet bullet
                            = mPetBase.BulletEmitter.SummonBullet(mTab.bulletId, mPetBase.GetAtk());
                        bullet.Init(fp, startAngle, startPos);
                        startPos += posOffset;
                    }

                    startAngle += angleOffset;
                }
            }
        }

        /// <summary>
        /// 齐射
        /// </summary>
        protected void FireVolley()
        {
            PlayFireEffect();
            // Unlike FireScattering, every fire point fires its own row, all at angle 0.
            foreach (var fp in m_FirePoints)
            {
                int num = mTab.bulletNum;
                // A row with a bullet id always fires at least one bullet, even when bulletNum is
                // 0 or negative.
                if (mTab.bulletId > 0)
                {
                    num = Math.Max(mTab.bulletNum, 1);
                }

                float posOffset = mTab.posOffset;
                float startPos = -(posOffset * (num - 1)) / 2.0f;
                for (int j = 0; j < num; j++)
                {
                    DYTrackBullet bullet
                        = mPetBase.BulletEmitter.SummonBullet(mTab.bulletId, mPetBase.GetAtk());
                    bullet.Init(fp, 0, startPos);
                    startPos += posOffset;
                }
            }
        }

        protected void PlayFireEffect()
        {
            int effectId = mTab.fireEffect;
            if (effectId > 0)
            {
                foreach (var fp in m_FirePoints)
                {
                    DYEffectNode effectNode;
                    // One effect node per fire point is fetched on first use, parented at the
                    // point's origin and replayed afterwards; Release clears this cache.
                    if (!mFireEffectDic.TryGetValue(fp, out effectNode))
                    {
                        effectNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(effectId);
                        effectNode.Tsf.SetParent(fp);
                        effectNode.Tsf.localPosition = Vector3.zero;
                        mFireEffectDic.Add(fp, effectNode);
                    }

                    effectNode.ZMWave_Play();
                }
            }
        }

        /// <summary>
        /// 实例化持续子弹
        /// </summary>
        protected DYTrackBullet InstanceHoldBullet()
        {
            var fp = GetFirePoint();
            DYTrackBullet holdBullet 
                = mPetBase.BulletEmitter.SummonBullet(mTab.bulletId, mPetBase.GetAtk());
            // Parenting the bullet to the fire point at its origin makes it follow the pet until
            // it is recycled.
            holdBullet.Init(fp.transform, 0, 0);
            holdBullet.tsf.SetParent(fp.transform);
            holdBullet.tsf.localPosition = Vector3.zero;
            return holdBullet;
        }

        /// <summary>
        /// 重新计算宠物子弹攻击力
        /// </summary>
        protected void ReCalcBulletInfo(DYTrackBullet bullet)
        {
            if (bullet)
            {
                mPetBase.BulletEmitter.ReclcBulletInfo(bullet, mPetBase.GetAtk());
            }
        }

        /// <summary>
        /// 回收子弹
        /// </summary>
        protected DYTrackBullet RecycleBullet(DYTrackBullet bullet)
        {
            if (bullet)
            {
                bullet.RecycleBullet(RecycleReason.TimeOver);
            }

            // Always returns null, so callers clear their field in one step: _bullet =
            // RecycleBullet(_bullet).
            return null;
        }
    }
}
