/*
 * A monster skill that locks on to its target, holds still, then fires one bullet from its fire
 * point, through four timed phases. Setup reads two animations, four durations and three ids
 * (warning effect, bullet, fire effect) from the skill item. Enter resets the state and locks on.
 * DUpdate then steps Start → Stable → Shoot → End, resetting the timer at each step, and finishes
 * by setting None and calling ReleaseSkillEnd. The warning and muzzle effects are parented to the
 * fire point, so they follow it.
 */
using MELVILIX;
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAISnipeSkill : DYAISkillBase
    {
        enum Step
        {
            None,
            Start,
            Stable,
            Shoot,
            End,

        }

        /// <summary>
        /// Run is only the initial value; SetBaseInfo overwrites both animation names from
        /// animParam.
        /// </summary>
        string m_LockTargetAnim = DYAnimName.Run;
        string m_ShootAnim = DYAnimName.Run;
        float m_LockTime;
        float m_StableTime;
        float m_ShootTime;
        float m_EndTime;
        int m_WarningEffectId;
        int m_FireEffectId;
        int m_BulletId;
        Step m_State = Step.Start;
        float m_CurTime;
        Transform m_FirePoint;
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);
            // Parameter layout: animParam 0 and 1 are the lock and shoot animations, totalTime 0
            // to 3 are the four phase lengths, and skill params 0 to 2 are the warning effect,
            // bullet and fire effect ids.
            ParseAnimParam(0, out m_LockTargetAnim);
            ParseAnimParam(1, out m_ShootAnim);
            ParseTotalTime(0, out m_LockTime);
            ParseTotalTime(1, out m_StableTime);
            ParseTotalTime(2, out m_ShootTime);
            ParseTotalTime(3, out m_EndTime);
            ParseSkillParamInt(0, out m_WarningEffectId);
            ParseSkillParamInt(1, out m_BulletId);
            ParseSkillParamInt(2, out m_FireEffectId);
            m_FirePoint = FindFirePoint();
        }

        public override void Enter()
        {
            base.Enter();
            m_State = Step.Start;
            m_CurTime = 0;
            LockTarget();
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if(m_State == Step.Start)
            {
                if(m_CurTime >= m_LockTime)
                {
                    m_CurTime = 0;
                    m_State = Step.Stable;
                }
                // FaceTarget runs on every Start frame, including the frame that switches to
                // Stable. From Stable onward the monster keeps its facing, so the shot goes where
                // it pointed when the lock phase ended.
                FaceTarget();
            }
            else if(m_State == Step.Stable)
            {
                if(m_CurTime >= m_StableTime)
                {
                    m_CurTime = 0;
                    m_State = Step.Shoot;
                    // The shoot animation starts as Stable ends, and the bullet comes a further
                    // m_ShootTime later. With m_ShootTime 0.3, the bullet leaves 0.3 s into the
                    // animation.
                    m_Monster.AIAnim.PlayAnim(m_ShootAnim);
                }
            }
            else if(m_State == Step.Shoot)
            {
                if(m_CurTime >= m_ShootTime)
                {
                    m_CurTime = 0;
                    m_State = Step.End;
                    ArriveFire();
                }
            }
            else if(m_State == Step.End)
            {
                if(m_CurTime >= m_EndTime)
                {
                    m_CurTime = 0;
                    m_State = Step.None;
                    ReleaseSkillEnd();
                }
            }
        }

        void LockTarget()
        {
            DYLockObj targetObj = m_AIMgr.GetLockObj();
            // The lock animation and warning effect need a live target, but the monster stops
            // moving either way.
            if (targetObj && targetObj.Live)
            {
                m_Monster.AIAnim.PlayAnim(m_LockTargetAnim);
                // Ids of zero or below mean no effect is spawned.
                if (m_WarningEffectId > 0)
                {
                    var node = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_WarningEffectId, m_FirePoint.position);
                    // Parenting with worldPositionStays false, then zeroing the local position and
                    // copying the rotation, pins the effect to the fire point so it tracks the
                    // aim.
                    node.transform.SetParent(m_FirePoint, false);
                    node.transform.localPosition = Vector3.zero;
                    node.transform.rotation = m_FirePoint.rotation;
                }
            }
            m_Monster.MoveStop();
        }

        void ArriveFire()
        {
            if (m_BulletId > 0)
            {
                // Damage is the monster's attack scaled by the skill's DamageParam; attack 100
                // with DamageParam 1.5 gives 150.
                double atk = m_Monster.AIData.GetAtk() * AISkillItem.DamageParam;
                var bullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, atk);
                bullet.Init(m_FirePoint);

                if (m_FireEffectId > 0)
                {
                    var node = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_FireEffectId, m_FirePoint.position);
                    node.transform.SetParent(m_FirePoint, false);
                    node.transform.localPosition = Vector3.zero;
                    node.transform.rotation = m_FirePoint.rotation;
                }
            }
        }

        public override void Exit()
        {
            base.Exit();
            // On leaving the skill, the monster resumes moving toward the locked target.
            m_Monster.MoveToLockObj(0.25f);
        }
    }

}
