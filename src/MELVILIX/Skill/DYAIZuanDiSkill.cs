/*
 * A monster skill that burrows, moves underground to where the hero stood, and bursts out with a
 * bullet. Enter makes the monster unselectable, turns off its body bullet, stops it, and plays the
 * dig animation and start effect. Start then saves the hero's position and marks it with a
 * warning. Wait moves the monster there. End fires once after m_DelayZuanChuTime and finishes
 * after totalTime[2]. Exit restores the normal AI state and the body bullet.
 */
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAIZuanDiSkill : DYAISkillBase
    {
        int m_BulletId = -1;
        float m_CurTime;
        
        Vector3 m_LockPos;
        enum SkillStep
        {
            None, // 初始状态
            Start,  // 播放开始动作
            Wait,  // 等待锁定
            End, // 出击
        }
        SkillStep m_SkillStep;

        /// <summary>
        /// The delay in seconds between reaching the target spot and firing the bullet.
        /// </summary>
        float m_DelayZuanChuTime = 0.2f;
        int m_StartEffectId;
        int m_WarningEffectId;
        bool m_Fired;
        public override void Enter()
        {
            base.Enter();
            m_Monster.SetAIState(AIState.UnSelect);
            m_Monster.SetBodyBulletEnable(false);
            m_Monster.MoveStop();
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0]);
            ParseSkillParamInt(0, out m_StartEffectId);
            ParseSkillParamInt(1, out m_WarningEffectId);
            ParseSkillParamInt(2, out m_BulletId);
            m_SkillStep = SkillStep.Start;
            m_CurTime = 0;
            m_Fired = false;
            Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(m_StartEffectId, m_Monster.transform.position);
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;

            if(m_SkillStep == SkillStep.Start)
            {
                if(m_CurTime >= AISkillItem.totalTime[0])
                {
                    m_CurTime = 0;
                    m_SkillStep = SkillStep.Wait;
                    // The target is the hero player itself, not the AI manager's lock object that
                    // other skills use.
                    DYLockObj targetObj = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer;
                    m_LockPos = targetObj.transform.position;
                    var node = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_WarningEffectId, m_LockPos);
                    // The warning lasts for the wait, the emergence delay and half a second more.
                    // With totalTime[1] of 1.0, it lives 1.7 s.
                    node.ZMWave_SetLiveTime(AISkillItem.totalTime[1] + m_DelayZuanChuTime + 0.5f);
                }
            }
            else if(m_SkillStep == SkillStep.Wait)
            {
                if(m_CurTime >= AISkillItem.totalTime[1])
                {
                    m_CurTime = 0;
                    m_SkillStep = SkillStep.End;
                    m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[1]);
                    // The monster is moved onto the saved point, not onto the hero's current
                    // position, so a hero who has moved away escapes the burst.
                    m_Monster.transform.position = m_LockPos;
                    m_Monster.MoveToLockObj(0);
                    m_Monster.MoveStop();
                }
            }
            else if(m_SkillStep == SkillStep.End)
            {
                // m_Fired makes the bullet fire only once. If totalTime[2] is at or below the 0.2
                // s delay, ReleaseSkillEnd can come first and no bullet fires.
                if(m_Fired == false && m_CurTime > m_DelayZuanChuTime)
                {
                    m_Fired = true;
                    // The monster becomes selectable again at the moment of the burst, while its
                    // body bullet stays off until Exit.
                    m_Monster.SetAIState(AIState.Normal);
                    double atk = m_Monster.AIData.GetAtk() * AISkillItem.DamageParam;
                    var bullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, atk);
                    bullet.Init(m_Monster.RotateNode.transform);
                }

                if(m_CurTime >= AISkillItem.totalTime[2])
                {
                    m_CurTime = 0;
                    m_Monster.MoveStop();
                    ReleaseSkillEnd();
                }
            }
        }

        public override void Exit()
        {
            // Restoring here covers an exit during any phase, including before the burst has reset
            // the state.
            m_Monster.SetAIState(AIState.Normal);
            m_Monster.SetBodyBulletEnable(true);
            base.Exit();
        }
    }

}
