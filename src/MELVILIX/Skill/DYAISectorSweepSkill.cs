/*
 * Performs a sweeping attack from the monster's fire point. Enter plays animParam[0], shows a
 * warning effect at the monster oriented like its rotate node, and stops it. After totalTime[0], a
 * bullet is attached to the fire point and lives for totalTime[1], the length of the Sweep step.
 * After a further totalTime[2], ReleaseSkillEnd is called, and Exit calls MoveToLockObj on the
 * monster.
 */
using DG.Tweening;
using UnityEngine;
using MELVILIX.Skill;

namespace MELVILIX.Skill
{
    public class DYAISectorSweepSkill : DYAISkillBase
    {
        private enum SweepStep
        {
            None,
            Start,
            Sweep,
            End,
        }
    
        private int m_WarningEffectId;
    
        private int m_BulletId;
    
        private SweepStep m_SweepState = SweepStep.Start;
        private Transform m_FirePoint;
        private float m_CurTime;
        
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);
            
            ParseSkillParamInt(0, out m_WarningEffectId, 0);
            ParseSkillParamInt(1, out m_BulletId, 0);
            
            m_FirePoint = FindFirePoint();
        }
    
        public override void Enter()
        {
            base.Enter();
            
            m_CurTime = 0;
            m_SweepState = SweepStep.Start;
            
            SweepStart();
        }
    
        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_SweepState == SweepStep.Start)
            {
                if (m_CurTime >= AISkillItem.totalTime[0])
                {
                    //进入开火
                    m_CurTime = 0;
                    m_SweepState = SweepStep.Sweep;
                    ArriveFire();
                }
            }
            else if (m_SweepState == SweepStep.Sweep)
            {
                if (m_CurTime >= AISkillItem.totalTime[1])
                {
                    //开火结束则进入总结阶段
                    m_CurTime = 0;
                    m_SweepState = SweepStep.End;
                }
            }
            else if (m_SweepState == SweepStep.End)
            {
                if (m_CurTime >= AISkillItem.totalTime[2])
                {
                    //技能结束
                    m_CurTime = 0;
                    m_SweepState = SweepStep.None;
                    ReleaseSkillEnd();
                }
            }
        }
    
        private void SweepStart()
        {
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0], -1, 0);
            
            if (m_WarningEffectId > 0)
            {
                var endNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_WarningEffectId, m_Monster.GetPos());
                // Copying the rotate node's local angles points the warning the same way the
                // monster faces.
                endNode.transform.localEulerAngles = m_Monster.RotateNode.localEulerAngles;
                // The warning lives for the wind-up plus the sweep time, so it stays visible until
                // the Sweep step ends.
                endNode.ZMWave_SetLiveTime(AISkillItem.totalTime[0] + AISkillItem.totalTime[1]);
            }
    
            m_Monster.MoveStop();
        }
    
        private void ArriveFire()
        {
            // An id of 0 or less spawns no bullet, but the step timing still runs.
            if (m_BulletId > 0)
            {
                var dmg = m_Monster.AIData.GetAtk() * AISkillItem.DamageParam;
                var treackBullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, dmg);
                treackBullet.Init(m_FirePoint, 0,0);
                // Parenting with worldPositionStays true and then resetting local position,
                // rotation and scale puts the bullet exactly on the fire point and makes it turn
                // with it.
                treackBullet.transform.SetParent(m_FirePoint, true);
                treackBullet.transform.localPosition = Vector3.zero;
                treackBullet.transform.localEulerAngles = Vector3.zero;
                treackBullet.transform.localScale = Vector3.one;
                // The bullet's life matches the Sweep step's duration.
                treackBullet.LiveTime = AISkillItem.totalTime[1];
            }
        }

        public override void Exit()
        {
            base.Exit();
            m_Monster.MoveToLockObj(0.25f);
        }
    }
}
