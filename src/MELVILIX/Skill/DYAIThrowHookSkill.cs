/*
 * A monster skill that throws a hook bullet and, if the hook hits the hero, pulls the hero to a
 * point in front of the monster. Enter subscribes to hero-hit messages, plays the wind-up
 * animation and shows a warning effect. DUpdate moves Start → ThrowHook (hook fired) → End, or
 * through HookEventBack when a hit cuts the throw short. OnBulletHit and CalcBackTime share
 * m_CurTime and m_HookBullet with DUpdate: a hit turns the remaining throw time into the pull
 * duration. Exit unsubscribes and clears the hook reference.
 */
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAIThrowHookSkill : DYAISkillBase
    {
        enum AttackStep
        {
            None,
            Start,
            ThrowHook,
            HookEventBack,
            End,
        }


        float m_StartTime;
        float m_ThrowTime;
        float m_EndTime;
        int m_WarningEffectId;
        int m_BulletId;
        float m_CurTime;
        Transform m_FirePoint;
        /// <summary>
        /// The live hook bullet. It is used to recognise this skill's hit among all bullet-hit
        /// messages and is cleared after the first matching hit.
        /// </summary>
        DYTrackBullet m_HookBullet;

        AttackStep m_AttackState = AttackStep.Start;

        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);

            ParseTotalTime(0, out m_StartTime);
            ParseTotalTime(1, out m_ThrowTime);
            ParseTotalTime(2, out m_EndTime);
            ParseSkillParamInt(0, out m_WarningEffectId);
            ParseSkillParamInt(1, out m_BulletId);

            m_FirePoint = FindFirePoint();
        }

        public override void Enter()
        {
            base.Enter();
            m_AttackState = AttackStep.Start;
            m_CurTime = 0;

            // The listener is registered on every Enter and removed on every Exit, so hits are
            // only handled while the skill is running.
            Global.gApp.gMsgDispatcher.AddListener<HeroPlayer, DYAtkBullet>(MsgIds.HeroHittedByBullet, OnBulletHit);

            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0]);
            m_Monster.MoveStop();
            //播放锁定特效
            if (m_WarningEffectId > 0)
            {
                var node = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_WarningEffectId, m_Monster.GetPos());
                // The warning effect copies the rotation of the monster's RotateNode, so it points
                // the way the hook will be thrown.
                node.transform.localEulerAngles = m_Monster.RotateNode.localEulerAngles;
            }
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if(m_AttackState == AttackStep.Start)
            {
                if(m_CurTime >= m_StartTime)
                {
                    // m_CurTime becomes minus the overshoot. With StartTime 1.0 and CurTime 1.02,
                    // it becomes -0.02, so ThrowHook starts at -0.02.
                    m_CurTime = m_StartTime - m_CurTime;
                    m_AttackState = AttackStep.ThrowHook;
                    ArriveFire();
                }
            }
            else if(m_AttackState == AttackStep.ThrowHook)
            {
                if(m_CurTime >= m_ThrowTime)
                {
                    m_CurTime = m_ThrowTime - m_CurTime;
                    m_AttackState = AttackStep.End;
                    m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[2]);
                }
            }
            else if(m_AttackState == AttackStep.HookEventBack)
            {
                if(m_CurTime >= m_ThrowTime)
                {
                    m_CurTime = m_ThrowTime - m_CurTime;
                    m_AttackState = AttackStep.End;
                    m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[2]);
                }
            }

            // This is a separate if rather than an else if, so the frame that switches into End
            // also tests the end time; with m_EndTime 0 the skill ends that same frame.
            if(m_AttackState == AttackStep.End)
            {
                if(m_CurTime >= m_EndTime)
                {
                    m_CurTime = 0;
                    m_AttackState = AttackStep.None;
                    ReleaseSkillEnd();
                }
            }
        }

        void ArriveFire()
        {
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[1]);
            if (m_BulletId > 0)
            {
                double atk = m_Monster.AIData.GetAtk() * AISkillItem.DamageParam;
                m_HookBullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, atk);
                m_HookBullet.Init(m_FirePoint);
                // The hook is initialised from the fire point, then parented to it with its local
                // pose reset, so it moves with the fire point while the monster turns.
                m_HookBullet.transform.SetParent(m_FirePoint, true);
                m_HookBullet.transform.localPosition = Vector3.zero;
                m_HookBullet.transform.localEulerAngles = Vector3.zero;
                m_HookBullet.transform.localScale = Vector3.one;
            }
        }

        void OnBulletHit(HeroPlayer player,  DYAtkBullet bullet)
        {
            // Every hero-hit message arrives here; only the hook thrown by this skill passes the
            // check.
            if (m_HookBullet == bullet)
            {
                CalcBackTime();

                if(m_AttackState == AttackStep.HookEventBack)
                {
                    // The pull lasts m_ThrowTime - m_CurTime, which equals the time the hook had
                    // flown. With ThrowTime 1.0 and a hit at 0.3, m_CurTime is 0.7 and the hero is
                    // pulled over 0.3 s.
                    player.SetInAttract(GetAttractPos(), m_ThrowTime - m_CurTime);
                }
            }
        }
        void CalcBackTime()
        {
            // Only a hit during ThrowHook starts the return. A hit in any other state just clears
            // the hook reference, and no pull follows.
            if (m_AttackState == AttackStep.ThrowHook)
            {
                // Elapsed time is mirrored so that HookEventBack ends after the same time already
                // spent: a hit at 0.3 of 1.0 leaves 0.3 s for the return.
                m_CurTime = m_ThrowTime - m_CurTime;
                m_AttackState = AttackStep.HookEventBack;

                var stateInfo = m_Monster.AIAnim.GetAnimator().GetCurrentAnimatorStateInfo(0);
                var normalTime = stateInfo.normalizedTime;
                // The return animation is the throw animation's name plus "_back", given the
                // current state's normalized time so that it continues from the same progress.
                m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[1] + "_back", 0, normalTime);
            }
            // Clearing the reference stops later messages for the same bullet from restarting the
            // return or the pull.
            m_HookBullet = null;
        }

        public override void Exit()
        {
            base.Exit();
            m_HookBullet = null;
            Global.gApp.gMsgDispatcher.RemoveListener<HeroPlayer, DYAtkBullet>(MsgIds.HeroHittedByBullet, OnBulletHit);
            m_Monster.MoveToLockObj(0.25f);
        }

        public override bool MatchCondition()
        {
            //判断玩家是否会被拉到障碍物上
            Collider2D collider2D = Physics2D.OverlapCircle(GetAttractPos(), 0.4f, BattleConfig.AvailablePointMask);
            // Any collider of the available-point mask within 0.4 of the pull point blocks the
            // skill before the base condition is checked.
            if (collider2D)
            {
                return false;
            }

            return base.MatchCondition();
        }

        Vector3 GetAttractPos()
        {
            // The pull point lies 2 units ahead of the monster along its forward direction;
            // MatchCondition uses the same point.
            return m_Monster.GetPos() + m_Monster.GetForward() * 2;
        }
    }

}
