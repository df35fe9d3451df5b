/*
 * Shared base for the hero's pets. InitPet ties a pet to its hero and RobotInfo, then builds its
 * buff manager, bullet emitter, skills and target finder; subclasses fill in the OnPet hooks. Each
 * frame OnPetDUpdate advances buffs and then calls OnPetUpdate, where subclasses drive UpdateSkill
 * and UpdateMove. Movement goes either to an installed DYPetBaseMove or to the built-in follow
 * logic, which steers a Rigidbody2D toward the lock transform set by InitFollowLock. Skills are
 * made from RobotInfo's main active skills by the pet skill config's skillBehavior string, and
 * they are released when the pet is destroyed.
 */
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYBasePet : DYPetObj
    {
        public AIFinder AiFinder;

        protected HeroPlayer m_HeroPlayer;


        public DYPetBuffMgr BuffMgr { get; private set; }

        public DYPetBulletEmitter BulletEmitter { get; private set; }

        public DYPetBaseMove m_PetMove;

        /// <summary>
        /// Skills built by InitSkills from the main active skills, in RobotInfo order. That order
        /// decides which skill UpdateSkill offers entry to first, and index 0 receives any
        /// parameter override.
        /// </summary>
        private readonly List<DYPetSkillBase> mSkills = new List<DYPetSkillBase>();

        public Transform ModeNode { get; private set; }

        /// <summary>
        /// Attack read once at init with GetAtkTotal(0); GetAtk scales it by the current stage
        /// level.
        /// </summary>
        private double m_BaseAtk;

        private DYEffectNode m_FireEffectNode;

        public Transform Tsf { get; private set; }
        public Transform LockTsf { get; private set; }


        private Animator mPetAnimator;


        private PetFollowState m_FollowState;

        private float mMoveSpeed;

        /// <summary>
        /// True while follow logic drives the pet toward its lock point. It is set when the pet is
        /// more than 4 units from the hero and cleared once the pet is within 0.1 of the lock
        /// point.
        /// </summary>
        [NonSerialized] public bool mFollowMoving;

        private Rigidbody2D _rigidbody2D;
        [NonSerialized] public RobotInfo RobotInfo;

        protected virtual void OnPetInit(HeroPlayer heroPlayer)
        {
        }

        public virtual void OnPetAddEnd()
        {
        }

        protected virtual void OnPetUpdate(float dt)
        {
        }

        /// <summary>
        /// Buffs tick before the subclass update, so buff values that skills and movement read this
        /// frame are already current.
        /// </summary>
        protected sealed override void OnPetDUpdate(float dt)
        {
            BuffMgr.DUpdate(dt);

            OnPetUpdate(dt);
        }

        protected virtual void OnPetMove(float dt)
        {
        }

        protected virtual void OnAnimMove()
        {
        }

        protected virtual void OnAnimIdle()
        {
        }

        public virtual void SetVisible(bool isVisible)
        {
        }

        public void PlayEffect(int effectId)
        {
            var effectNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(effectId);
            effectNode.Tsf.position = GetPos();
            effectNode.Tsf.localRotation = ModeNode.localRotation;
        }

        /// <summary>
        /// Passes a hit on a monster to the buff manager's pre-hit trigger. Returns false in every
        /// case, and skips the buffs when monsterObj is null.
        /// </summary>
        public bool OnPreHit(DYAtkBullet bullet, DYAIMonster monsterObj)
        {
            if (monsterObj == null)
            {
                return false;
            }

            BuffMgr.TriggerBuffByPreAIHitted(bullet, monsterObj);

            return false;
        }

        /// <summary>
        /// Same as OnPreHit, but routed to the after-hit trigger.
        /// </summary>
        public bool OnAfterHit(DYAtkBullet bullet, DYAIMonster lockObj)
        {
            if (lockObj == null)
            {
                return false;
            }

            BuffMgr.TriggerBuffByAfterAIHitted(bullet, lockObj);

            return false;
        }

        /// <summary>
        /// Tsf and RobotInfo are set first because later steps read them. BuffMgr and the skills
        /// exist before OnPetInit, so subclasses can use them. The pet is placed at local zero
        /// here; InitFollowLock later moves it onto its lock.
        /// </summary>
        public void InitPet(HeroPlayer heroPlayer, RobotInfo robotInfo)
        {
            Tsf = transform;
            RobotInfo = robotInfo;
            SetTopLayer();
            mMoveSpeed = RobotInfo.GetMoveSpeed();

            LockObjLive();

            // Follow movement writes this body's velocity, so the prefab needs a Rigidbody2D on
            // itself or a child.
            _rigidbody2D = transform.GetComponentInChildren<Rigidbody2D>();
            SetMaxBlockVal(0);


            m_BaseAtk = RobotInfo.GetAtkTotal(0);

            DYObject = DYObject.None;
            m_HeroPlayer = heroPlayer;

            BulletEmitter = new DYPetBulletEmitter(heroPlayer, this);

            ModeNode = transform.Find("ModelNode");

            BuffMgr = new DYPetBuffMgr(this, DYCamp2D.Friend_Camp);

            InitSkills();
            AiFinder = new AIFinder(this);
            transform.localPosition = Vector3.zero;
            OnPetInit(heroPlayer);
        }

        private void SetTopLayer()
        {
            gameObject.SetLayer(gameObject.layer);
        }

        /// <summary>
        /// Each skill is released before the GameObject is destroyed, and the list is cleared
        /// afterwards.
        /// </summary>
        protected sealed override void OnPetDDestroy()
        {
            LockObjDeadth();
            foreach (var skill in mSkills)
            {
                skill.Release();
            }

            mSkills.Clear();

            UnityEngine.Object.Destroy(gameObject);
        }

        public void SetMoveSpeed(float speed)
        {
            mMoveSpeed = speed;
        }

        public void ResetMoveSpeed()
        {
            mMoveSpeed = RobotInfo.GetMoveSpeed();
        }

        /// <summary>
        /// AroundHero and SyncHeroDirection pets become children of the lock with a reset local
        /// transform, so they ride it. FollowHeroOnly pets go under the global role node, keep
        /// their world position, and reach the lock only through follow movement. Any other mode
        /// leaves the parent unchanged. In every case the pet starts at the lock's position.
        /// </summary>
        public void InitFollowLock(Transform tsf)
        {
            LockTsf = tsf;

            switch (RobotInfo.GetFollowMode())
            {
                case PetFollowingMode.AroundHero:
                    Tsf.SetParent(LockTsf, false);
                    break;
                case PetFollowingMode.SyncHeroDirection:
                    Tsf.SetParent(LockTsf, false);
                    break;
                case PetFollowingMode.FollowHeroOnly:
                    Tsf.SetParent(Global.gApp.gRoleNode.transform);
                    break;
            }

            Tsf.position = LockTsf.position;
        }

        /// <summary>
        /// Cleared by SetMoveEnable(false), which freezes all of UpdateMove, including an installed
        /// move mode and OnPetMove.
        /// </summary>
        private bool m_AllowMove = true;

        public void SetTimeScale(float timeScale)
        {
            if (mPetAnimator)
            {
                mPetAnimator.speed = timeScale;
            }
        }

        public void SetMoveEnable(bool allowMove)
        {
            m_AllowMove = allowMove;
        }

        /// <summary>
        /// An installed mode makes UpdateMove hand control to it and skip follow logic; passing
        /// null returns the pet to follow.
        /// </summary>
        public void SetPetMoveMode(DYPetBaseMove petBaseMove, DYPetSkillBase skill)
        {
            m_PetMove = petBaseMove;
            m_PetMove?.InitMoveMode(m_HeroPlayer, this, skill);
        }

        [NonSerialized] public bool mAllowRotate = true;

        /// <summary>
        /// Follow works with two thresholds. Moving starts only when the pet is more than 4 units
        /// from the hero, and it stops once the pet is within 0.1 of its lock point.
        /// </summary>
        protected void UpdateMove(float dt)
        {
            if (!m_AllowMove)
            {
                return;
            }

            if (m_PetMove != null)
            {
                m_PetMove.DUpdate(dt);
                return;
            }


            if (m_FollowState == PetFollowState.Follow)
            {
                if (mAllowRotate)
                {
                    FaceOnFollowMode(dt);
                }

                if (IsAwayFromHero())
                {
                    // The move animation starts once per follow run, and not while a non-fire
                    // skill is active.
                    if (!mFollowMoving && !HasActiveSkill())
                    {
                        OnAnimMove();
                    }

                    mFollowMoving = true;
                }

                // This check runs after the away test, so a pet that is both away from the hero
                // and on its lock point ends the frame stopped.
                if (GetLockPointVec().magnitude < 0.1f)
                {
                    if (mFollowMoving)
                    {
                        MoveStop();
                        if (!HasActiveSkill())
                        {
                            OnAnimIdle();
                        }
                    }

                    mFollowMoving = false;
                }

                if (mFollowMoving)
                {
                    MoveToLockPoint(dt);
                }
            }


            // Runs after follow logic even in the GetAway state, but not when a move mode is
            // installed or movement is disabled.
            OnPetMove(dt);
        }

        /// <summary>
        /// Beyond this distance from the lock point, follow speed switches to 1.5 times the hero's
        /// speed.
        /// </summary>
        private float mQuickFollowRadius = 10f;

        public bool IsAwayFromHero()
        {
            return GetPlayerPointVec().magnitude > 4;
        }

        private float mTurnSpeed = 8f;

        public void SetModeFace(Vector3 face)
        {
            face.z = 0;
            ModeNode.up = face;
        }

        /// <summary>
        /// Leaving follow zeroes velocity at once. Entering follow resets mFollowMoving, so the
        /// next UpdateMove judges distance afresh.
        /// </summary>
        public void SetFollow(bool isFollow)
        {
            if (isFollow)
            {
                m_FollowState = PetFollowState.Follow;
                mFollowMoving = false;
            }
            else
            {
                MoveStop();
                m_FollowState = PetFollowState.GetAway;
            }
        }

        /// <summary>
        /// Steer mode 1 matches the hero's facing and mode 2 faces the lock point. Other values
        /// leave facing to MoveToLockPoint while moving.
        /// </summary>
        private void FaceOnFollowMode(float dt)
        {
            if (RobotInfo.GetSteerMode() == 1)
            {
                FaceSyncHero(dt);
            }
            else if (RobotInfo.GetSteerMode() == 2)
            {
                FaceSyncHeroMoveForward(dt);
            }
        }

        public void FaceSyncHero(float dt)
        {
            // The result replaces the whole rotation with a pure z rotation.
            var zAngle = DYMath.CalcAngle(m_HeroPlayer.RotateNode.eulerAngles.z, ModeNode.eulerAngles.z, GetFaceTurnSpeed(), dt);
            ModeNode.eulerAngles = new Vector3(0, 0, zAngle);
        }

        private void FaceSyncHeroMoveForward(float dt)
        {
            var vector3 = LockTsf.position - Tsf.position;
            vector3.z = 0;
            var zAngle = DYMath.CalcAngle(vector3, ModeNode.eulerAngles.z, GetFaceTurnSpeed(), dt);
            ModeNode.eulerAngles = new Vector3(0, 0, zAngle);
        }

        /// <summary>
        /// Example: with move speed 3, a lock point 12 units away (over the radius of 10) and a
        /// hero moving at 4, velocity becomes 6 toward the lock. Always returns true.
        /// </summary>
        private bool MoveToLockPoint(float dt)
        {
            var vec = GetLockPointVec();
            var zAngle = DYMath.CalcAngle(vec, ModeNode.eulerAngles.z, GetFaceTurnSpeed(), dt);
            ModeNode.eulerAngles = new Vector3(0, 0, zAngle);
            var pointVecLen = vec.magnitude;
            var speed = mMoveSpeed;
            if (pointVecLen > mQuickFollowRadius)
            {
                speed = m_HeroPlayer.GetMoveSpeed() * 1.5f;
            }

            _rigidbody2D.velocity = speed * vec.normalized;
            return true;
        }

        public void SetToLockPoint()
        {
            Tsf.position = LockTsf.position;
        }

        private void MoveStop()
        {
            _rigidbody2D.velocity = Vector2.zero;
        }

        private Vector3 GetLockPointVec()
        {
            var vector3 = LockTsf.position - Tsf.position;
            vector3.z = 0;
            return vector3;
        }

        private Vector3 GetPlayerPointVec()
        {
            var vector3 = m_HeroPlayer.transform.position - Tsf.position;
            vector3.z = 0;
            return vector3;
        }

        /// <summary>
        /// Only main skills become objects; a behaviour that CreateSkill does not know yields null
        /// and is skipped. Then the first active skill that modifies parameters applies its
        /// replacement to mSkills[0] and the scan stops, so later modifiers are ignored.
        /// </summary>
        private void InitSkills()
        {
            mSkills.Clear();
            var activeSkills = RobotInfo.GetActiveSkills();
            foreach (var skill in activeSkills)
            {
                if (skill.IsMainSkill())
                {
                    var newSkill = CreateSkill(skill.GetSkillId());
                    if (newSkill != null)
                    {
                        newSkill.Init(skill, this);
                        mSkills.Add(newSkill);
                    }
                }
            }


            foreach (var t in activeSkills)
            {
                if (t.IsModifySkillParam() && mSkills.Count > 0)
                {
                    mSkills[0].ModifySkillParam(t.GetReplacedSkillParam());
                    return;
                }
            }
        }

        /// <summary>
        /// Fire skills are excluded here, as they are in HasActiveSkill and UpdateSkill.
        /// </summary>
        public void SetCDLimit(float val)
        {
            foreach (var skill in mSkills)
            {
                if (!skill.IsFireSkill())
                {
                    skill.SetCDLimit(val);
                }
            }
        }

        protected bool HasActiveSkill()
        {
            foreach (var skill in mSkills)
            {
                if (!skill.IsFireSkill() && skill.IsActive)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every skill ticks each frame. Active non-fire skills that report their end are exited,
        /// and if any other stays active, no skill may start. Otherwise skills are offered entry in
        /// list order, and the first one that enters ends the pass, so at most one starts per
        /// frame.
        /// </summary>
        protected void UpdateSkill(float dt)
        {
            var hasActiveSkill = false;
            foreach (var skill in mSkills)
            {
                skill.DUpdate(dt);

                if (skill.IsFireSkill())
                {
                    continue;
                }

                if (skill.IsActive)
                {
                    if (skill.IsSkillEnd())
                    {
                        skill.ExitSkill(dt);
                    }
                    else
                    {
                        hasActiveSkill = true;
                    }
                }
            }

            if (hasActiveSkill)
            {
                return;
            }

            foreach (var skill in mSkills)
            {
                if (skill.TryEnterSkill(dt))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Maps the config's skillBehavior string to a class; "DYPetSkillDestroy" builds
        /// DYPetSkillDeathWalker. Unknown strings return null.
        /// </summary>
        private DYPetSkillBase CreateSkill(int skillId)
        {
            var petSkillCfgItem = Global.gApp.gGameData.PetSkillData.Get(skillId);
            switch (petSkillCfgItem.skillBehavior)
            {
                case "DYPetSkillShoot": return new DYPetSkillShoot();
                case "DYPetSkillHold": return new DYPetSkillHold();
                case "DYPetSkillShootGhost": return new DYPetSkillShootGhost();
                case "DYPetSkillMagicCrystal": return new DYPetSkillMagicCrystal();
                case "DYPetSkillCollectExp": return new DYPetSkillCollectExp();
                case "DYPetSkillSubShadow": return new DYPetSkillSubShadow();
                case "DYPetSkillShootN": return new DYPetSkillShootN();
                case "DYPetSkillDestroy": return new DYPetSkillDeathWalker();
                case "DYPetSkillBeHead": return new PetSkillBeHead();
                case "DYPetSkillBomber": return new PetSkillBomber();
            }

            return null;
        }

        /// <summary>
        /// An empty path uses this object's own Animator. A path that is not found leaves
        /// mPetAnimator unset, and the animation helpers then do nothing (PlayAnim logs a warning).
        /// </summary>
        protected void InitAnimator(string path = "")
        {
            var tsf = string.IsNullOrEmpty(path) ? transform : transform.Find(path);

            if (tsf != null)
            {
                mPetAnimator = tsf.GetComponent<Animator>();
            }
        }

        public void SetAnimSpeed(float speed = 1f)
        {
            if (mPetAnimator)
            {
                mPetAnimator.speed = speed;
            }
        }

        public void PlayAnim(string animStateName)
        {
            if (mPetAnimator)
            {
                mPetAnimator.Play(animStateName);
            }
            else
            {
                Debug.LogWarning($"mPetAnimator not found ");
            }
        }

        /// <summary>
        /// Skips the trigger while layer 0 is already in stateName or mid-transition, so repeated
        /// calls do not queue triggers.
        /// </summary>
        protected void TriggerAnim(string stateName, string triggerKey)
        {
            if (mPetAnimator)
            {
                if (mPetAnimator.GetCurrentAnimatorStateInfo(0).IsName(stateName) || mPetAnimator.IsInTransition(0))
                {
                    return;
                }

                mPetAnimator.SetTrigger(triggerKey);
            }
        }

        /// <summary>
        /// Example: base 100, level parameter 0.1 and current level 3 give 100 * (1 + 0.3) = 130.
        /// </summary>
        public virtual double GetAtk()
        {
            int passLv = Global.gApp.CurBattleScene.PassInfo.GetCurLv();
            return m_BaseAtk * (1 + RobotInfo.GetPassLevelAtkParam() * passLv);
        }

        /// <summary>
        /// Returns an adjusted fire interval: a positive FireSpeed buff shortens it and a negative
        /// one lengthens it. With fireDt 1, a buff of 0.5 gives 1 / 1.5 ≈ 0.67, and a buff of -0.5
        /// gives 1 * 1.5 = 1.5.
        /// </summary>
        public float GetFireSpeed(float fireDt)
        {
            var changeVal = BuffMgr.GetBuffVal(DYBuffType.FireSpeed);
            if (changeVal >= 0)
            {
                return fireDt / (1 + changeVal);
            }

            return fireDt * (1 - changeVal);
        }

        public float GetMoveSpeed()
        {
            return mMoveSpeed;
        }

        public float GetFaceTurnSpeed()
        {
            return mTurnSpeed;
        }


        /// <summary>
        /// Reads from the hero's buff manager, not the pet's own.
        /// </summary>
        public int GetBuffAddInt(int buffType)
        {
            return m_HeroPlayer.BuffMgr.GetBuffValInt(buffType);
        }

        public void AddBuffToPlayer(int buffId)
        {
            m_HeroPlayer.BuffMgr.AddBuff(buffId);
        }



        /// <summary>
        /// Only currently active skills, fire skills included, may change the bullet.
        /// </summary>
        protected void ModifyBullet(DYAtkBullet bullet)
        {
            foreach (var skill in mSkills)
            {
                if (skill.IsActive)
                {
                    skill.ModifyBullet(bullet);
                }
            }
        }
    }
}
