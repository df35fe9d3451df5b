/*
 * Throws a volley of tracking bullets at random spots around the target. Enter stops the monster,
 * plays animParam[0] and, when a lock object exists, picks m_BulletCount points within
 * m_RandomRadius of its position, each marked by a warning effect. DUpdate waits totalTime[0] and
 * totalTime[1], then Fire sends one bullet from the fire point to each stored point. After
 * totalTime[2], ReleaseSkillEnd is called. The targets are fixed at Enter, so the bullets go where
 * the warnings were shown even if the target moves.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using MELVILIX.Skill;

namespace MELVILIX.Skill
{
    public class DYAIScorpionSkill : DYAISkillBase
    {
        private enum ScorpStep
        {
            None,
            Start,
            Fire,
            End,
        }
    
        private int m_BulletId;
        /// <summary>
        /// The out parameters in SetBaseInfo overwrite these initial values.
        /// </summary>
        private int m_BulletCount = 1;
        private float m_RandomRadius = 1f;
        private int m_WarningEffectId = 1002;
    
        private float m_DamageParam;
    
        private ScorpStep m_ThrowState = ScorpStep.Start;
        private Transform m_FirePoint;
        /// <summary>
        /// CalcLockPos fills this list of landing points and Fire reads it, launching one bullet
        /// per entry.
        /// </summary>
        private List<Vector3> m_LockPoss = new List<Vector3>();
        private float m_CurTime;
        
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);
            
            ParseSkillParamInt(0, out m_BulletId, 0);
            ParseSkillParamInt(1, out m_BulletCount, 0);
            ParseSkillParam(2, out m_RandomRadius, 0);
            ParseSkillParamInt(3, out m_WarningEffectId, 0);
            
            m_DamageParam = dYAISkillItem.DamageParam;
            
            m_FirePoint = FindFirePoint();
        }
    
        public override void Enter()
        {
            base.Enter();
    
            m_ThrowState = ScorpStep.Start;
            m_CurTime = 0;
            
            m_Monster.Move(Vector3.zero, 0f);
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0], -1, 0);
    
            var lockObj = m_AIMgr.GetLockObj();
            if (lockObj != null)
            {
                CalcLockPos(lockObj.GetPos());
            }
        }
    
        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_ThrowState == ScorpStep.Start)
            {
                if (m_CurTime >= AISkillItem.totalTime[0])
                {
                    m_CurTime = 0;
                    m_ThrowState = ScorpStep.Fire;
                }
            }
            else if (m_ThrowState == ScorpStep.Fire)
            {
                if (m_CurTime >= AISkillItem.totalTime[1])
                {
                    m_CurTime = 0;
                    Fire();
                    m_ThrowState = ScorpStep.End;
                }
            }
            else if (m_ThrowState == ScorpStep.End)
            {
                if (m_CurTime >= AISkillItem.totalTime[2])
                {
                    //技能结束
                    m_CurTime = 0;
                    m_ThrowState = ScorpStep.None;
                    ReleaseSkillEnd();
                }
            }
        }
    
        private void Fire()
        {
            var dmg = m_Monster.AIData.GetAtk() * m_DamageParam;
            // Every bullet leaves from the fire point, each with its own end point.
            foreach (var pos in m_LockPoss)
            {
                var treackBullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, dmg);
                treackBullet.Init(m_FirePoint, 0,0);
                treackBullet.SetLerpPosCalcLiveTimeBySpeed( m_FirePoint.position, pos);
            }
        }
        
        public override void Exit()
        {
            base.Exit();
    
            m_ThrowState = ScorpStep.None;
            // The fire point's GameObject is set active on every Exit.
            m_FirePoint.gameObject.SetActive(true);
        }
    
        private void CalcLockPos(Vector3 center)
        {
            // Clearing the list first stops points from a previous cast adding to this one.
            m_LockPoss.Clear();
            for (int i = 0; i < m_BulletCount; ++i)
            {
                // Each point lies within m_RandomRadius of the centre, and a radius of 0 stacks
                // all points on the centre.
                var ranPos = m_RandomRadius * UnityEngine.Random.insideUnitCircle;
                Vector3 lockPos = center;
                lockPos.x += ranPos.x;
                lockPos.y += ranPos.y;
                // z is forced to 0 so the landing points stay in the 2D plane.
                lockPos.z = 0;
                m_LockPoss.Add(lockPos);
                if (m_WarningEffectId > 0)
                {
                    Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(m_WarningEffectId, lockPos);
                }
            }
        }
    }
}
