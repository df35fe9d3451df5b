/*
 * A monster skill that vanishes, then reappears at the target's position and fires. Enter parses
 * the animations, four phase times and two ids each time it runs, and starts the Start phase.
 * DUpdate steps Start → Teleport → Arrive → End. TeleportStart picks the arrival point, shows the
 * warning there and disables the monster. TeleportEnd re-enables it at that point, and ArriveFire
 * then shoots. Exit re-enables the monster and its body collision bullet, so an interrupted
 * teleport does not leave it hidden.
 */
using DG.Tweening;
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAITeleportSkill : DYAISkillBase
    {
        enum TeleportStep
        {
            None,
            Start,
            Teleport,
            Arrive,
            End,
        }

        string m_StartAnim = DYAnimName.Run;
        string m_ArriveAnim;
        float m_StartTime;
        float m_TeleportTime;
        float m_ArriveTime;
        float m_EndTime;
        int m_WarningEffectId;
        int m_BulletId;
        Vector3 m_ArrivePos;
        float m_CurTime;

        TeleportStep m_TeleportState = TeleportStep.Start;

        public override void Enter()
        {
            base.Enter();

            m_TeleportState = TeleportStep.Start;
            m_CurTime = 0;
            // Parameters are parsed in Enter rather than at setup, so they are re-read from the
            // skill item on every use.
            ParseAnimParam(0, out m_StartAnim);
            ParseAnimParam(1, out m_ArriveAnim);
            ParseTotalTime(0, out m_StartTime);
            ParseTotalTime(1, out m_TeleportTime);
            ParseTotalTime(2, out m_ArriveTime);
            ParseTotalTime(3, out m_EndTime);
            ParseSkillParamInt(0, out m_WarningEffectId);
            ParseSkillParamInt(1, out m_BulletId);
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;

            if(m_TeleportState == TeleportStep.Start)
            {
                if(m_CurTime >= m_StartTime)
                {
                    m_CurTime = 0;
                    m_TeleportState = TeleportStep.Teleport;
                    // The arrival point is captured here, at the start of the vanish, not when the
                    // monster reappears.
                    TeleportStart();
                }
            }
            else if(m_TeleportState == TeleportStep.Teleport)
            {
                if(m_CurTime >= m_TeleportTime)
                {
                    m_CurTime = 0;
                    // This transition performs no action, so the monster stays disabled for
                    // m_TeleportTime plus m_ArriveTime; for example, 0.3 plus 0.2 gives 0.5 s
                    // hidden.
                    m_TeleportState = TeleportStep.Arrive;
                }
            }
            else if(m_TeleportState == TeleportStep.Arrive)
            {
                if(m_CurTime >= m_ArriveTime)
                {
                    m_CurTime = 0;
                    m_TeleportState = TeleportStep.End;
                    TeleportEnd();
                    ArriveFire();
                }
            }
            else if(m_TeleportState == TeleportStep.End)
            {
                if(m_CurTime >= m_EndTime)
                {
                    m_CurTime = 0;
                    m_TeleportState = TeleportStep.None;
                    ReleaseSkillEnd();
                }
            }
        }

        void TeleportStart()
        {
            m_Monster.AIAnim.PlayAnim(m_StartAnim);
            DYLockObj targetObj = m_AIMgr.GetLockObj();
            // With no live target, m_ArrivePos is the monster's current position, and both the
            // warning and the jump use it.
            if (targetObj && targetObj.Live)
            {
                // The target's position is sampled once, so a target that moves during the vanish
                // is not followed.
                m_ArrivePos = targetObj.GetPos();
            }
            else
            {
                m_ArrivePos = m_Monster.GetPos();
            }

            if (m_WarningEffectId > 0)
            {
                Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(m_WarningEffectId, m_ArrivePos);
            }

            m_Monster.MoveStop();
            // Disabling the monster and its body bullet together keeps it from acting or dealing
            // contact damage while it is away.
            m_Monster.SetEnable(false);
            m_Monster.SetBodyBulletEnable(false);
        }

        void TeleportEnd()
        {
            m_Monster.SetEnable(true);
            m_Monster.SetBodyBulletEnable(true);
            m_Monster.MoveToLockObj(0.25f);
            // The position is set after MoveToLockObj, so the monster ends this step standing
            // exactly on the captured arrival point.
            m_Monster.transform.position = m_ArrivePos;
            m_Monster.AIAnim.PlayAnim(m_ArriveAnim);
        }

        void ArriveFire()
        {
            if(m_BulletId > 0)
            {
                double atk = m_Monster.AIData.GetAtk() * AISkillItem.DamageParam;
                var bullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, atk);
                // The bullet is initialised from the monster's transform, which TeleportEnd has
                // already moved in the same frame, so it spawns at the arrival point.
                bullet.Init(m_Monster.transform);
            }
        }

        public override void Exit()
        {
            base.Exit();
            // Restoring the monster here covers an exit between TeleportStart and TeleportEnd,
            // when it would otherwise remain disabled.
            m_Monster.SetEnable(true);
            m_Monster.SetBodyBulletEnable(true);
            m_Monster.MoveToLockObj(0.25f);
        }
    }


}
