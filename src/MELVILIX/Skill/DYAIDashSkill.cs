/*
 * Runs a monster's charge attack as three timed steps. After a wind-up of totalTime[0], the
 * monster dashes along the direction it faced on entry, and its speed eases linearly from the
 * start value to the end value over totalTime[1]. It then waits totalTime[2] before calling
 * ReleaseSkillEnd. SetBaseInfo reads the speeds and ids once, and Enter resets the step and timer
 * before DUpdate runs. A damaging bullet rides on the fire point during the dash and is recycled
 * in Exit.
 */
using DG.Tweening;
using UnityEngine;
using MELVILIX.Skill;

namespace MELVILIX.Skill
{
    public class DYAIDashSkill : DYAISkillBase
    {
        private float m_CurTime;
        private float m_StartSpeed;
        private float m_EndSpeed;
        private int m_DashBulletId;
        /// <summary>
        /// SetBaseInfo replaces this initial -1 with the parsed value; only values above 0 spawn
        /// the warning effect.
        /// </summary>
        private int m_WarninEffect = -1;
    
        private DashStep m_DashState = DashStep.Start;
        private Vector3 m_SpeedVec;
        private DYAtkBullet m_DashBullet;
    
        private Transform FirePoint;
    
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);

            // Skill params 0 to 3 are, in order, the start speed, the end speed, the dash bullet
            // id and the warning effect id.
            ParseSkillParam(0, out m_StartSpeed, 0f);
            ParseSkillParam(1, out m_EndSpeed, 0f);
            ParseSkillParamInt(2, out m_DashBulletId, 0);
            ParseSkillParamInt(3, out m_WarninEffect, 0);

            FirePoint = FindFirePoint();
        }
    
        public override void Enter()
        {
            base.Enter();

            // The dash direction is sampled only here and never updated, so the whole dash follows
            // it.
            m_SpeedVec = m_Monster.GetForward();
            
            m_DashState = DashStep.Start;
            m_CurTime = 0;
            
            m_Monster.Move(Vector3.zero, 0f);
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0], -1, 0);
            
            if (m_WarninEffect > 0)
            {
                var effectNode = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_WarninEffect, m_Monster.transform.position);
                effectNode.transform.up = m_Monster.RotateNode.up;
            }
        }
    
        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            // Each step counts m_CurTime up from zero; reaching its duration resets the timer and
            // moves to the next step.
            if (m_DashState == DashStep.Start)
            {
                if (m_CurTime >= AISkillItem.totalTime[0])
                {
                    m_CurTime = 0;
                    m_DashState = DashStep.Dash;
                    // The second animation is optional; if animParam has a single entry, the
                    // wind-up animation keeps playing through the dash.
                    if (AISkillItem.animParam.Length > 1)
                    {
                        m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[1], -1, 0);
                    }
                    AddDashBullet();
                }
            }
            else if (m_DashState == DashStep.Dash)
            {
                //Dash
                var comp = m_CurTime / AISkillItem.totalTime[1];
                
                // comp is the fraction of the dash that has elapsed. Example: start speed 10, end
                // speed 2 and totalTime[1] of 0.5 give comp 0.5 at 0.25 s, so the speed is 6. Once
                // comp passes 1, the monster is stopped and the End step begins.
                if (comp <= 1.0f)
                {
                    m_Monster.MoveByVal(m_SpeedVec, Mathf.Lerp(m_StartSpeed, m_EndSpeed, comp));
                }
                else
                {
                    m_Monster.MoveByVal(m_SpeedVec, 0f);
                    m_CurTime = 0;
                    m_DashState = DashStep.End;
                }
            }
            else if (m_DashState == DashStep.End)
            {
                if (m_CurTime >= AISkillItem.totalTime[2])
                {
                    //技能结束
                    m_CurTime = 0;
                    m_DashState = DashStep.None;
                    ReleaseSkillEnd();
                }
            }
        }
    
        private void AddDashBullet()
        {
            // The null check allows only one dash bullet per run, and an id of 0 or less skips the
            // bullet entirely.
            if (m_DashBullet == null && m_DashBulletId > 0)
            {
                var dmg = m_Monster.MonsterItem.baseAtk * AISkillItem.DamageParam;
                m_DashBullet = m_Monster.BulletEmitter.GetBullet(m_DashBulletId, dmg);
                m_DashBullet.Init(FirePoint, 0, 0);
                // Parenting to the fire point with zero local position makes the bullet move with
                // the monster during the dash.
                m_DashBullet.transform.SetParent(FirePoint);
                m_DashBullet.transform.localPosition = Vector3.zero;
            }
        }
        
        public override void Exit()
        {
            base.Exit();

            // Recycling here removes the bullet whether the skill finished or was cut short, and
            // clearing the field lets the next Enter spawn a new one.
            if (m_DashBullet != null)
            {
                m_DashBullet.RecycleBullet(RecycleReason.TimeOver);
                m_DashBullet = null;
            }
        }
    
        private enum DashStep
        {
            None,
            Start,
            Dash,
            End,
        }
    }
}
