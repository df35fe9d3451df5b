/*
 * Makes a monster leap onto its target. Enter reads the animation names, step times and ids, stops
 * the monster, plays the jump animation and fixes the landing point. After m_StartTime, the
 * monster is disabled and its position is interpolated from where it stood to the landing point
 * over m_ArriveTime. On landing, it is re-enabled, fires a bullet at its own position, and after
 * m_EndTime calls ReleaseSkillEnd. Exit re-enables the monster in case the skill ends mid-air.
 */
using DG.Tweening;
using UnityEngine;
using MELVILIX.Skill;

namespace MELVILIX.Skill
{
    public class DYAIJumpSkill : DYAISkillBase
    {
        private enum JumpStep
        {
            None,
            Start,
            Arrive,
            End,
        }
    
        private string m_JumpAnim = DYAnimName.Run;
        private string m_HitGroundAnim = DYAnimName.Run;
        private string m_EndAim = DYAnimName.Run;
        
        private float m_StartTime;
        private float m_ArriveTime;
        private float m_EndTime;
    
        private int m_WarningEffectId = 0;
        private int m_BulletId;
        
        private JumpStep _mJumpState = JumpStep.Start;
        private Vector3 m_ArrivePos;
        private Vector3 m_StartPos;
        private float m_CurTime;
    
        public override void Enter()
        {
            base.Enter();
            _mJumpState = JumpStep.Start;
            m_CurTime = 0;
    
            // These values are re-read on every Enter; animParam 0 to 2 and totalTime 0 to 2 map
            // to the three steps in order.
            ParseAnimParam(0, out m_JumpAnim, "");
            ParseAnimParam(1, out m_HitGroundAnim, "");
            ParseAnimParam(2, out m_EndAim, "");

            ParseTotalTime(0, out m_StartTime);
            ParseTotalTime(1, out m_ArriveTime);
            ParseTotalTime(2, out m_EndTime);
            
            ParseSkillParamInt(0, out m_WarningEffectId, 0);
            ParseSkillParamInt(1, out m_BulletId, 0);
            
            m_Monster.MoveStop();
            m_Monster.AIAnim.PlayAnim(m_JumpAnim, -1 , 0);
            
            LockTarget();
        }
        
        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (_mJumpState == JumpStep.Start)
            {
                if (m_CurTime >= m_StartTime)
                {
                    m_CurTime = 0;
                    _mJumpState = JumpStep.Arrive;
                    // The take-off point is recorded at this moment, and the interpolation below
                    // runs from it.
                    m_StartPos = m_Monster.GetPos();
                    m_Monster.SetEnable(false);
                    m_Monster.SetBodyBulletEnable(false);
                    m_Monster.AIAnim.PlayAnim(m_HitGroundAnim, -1 , 0);
                }
            }
            else if (_mJumpState == JumpStep.Arrive)
            {
                // The guard avoids dividing by zero. Vector3.Lerp clamps t to the range 0 to 1, so
                // an overshooting frame lands exactly on m_ArrivePos. Example: m_ArriveTime of 0.5
                // s and m_CurTime of 0.25 s give the midpoint.
                if (m_ArriveTime > 0)
                {
                    m_Monster.transform.position = Vector3.Lerp(m_StartPos, m_ArrivePos, m_CurTime / m_ArriveTime);
                }

                if (m_CurTime >= m_ArriveTime)
                {
                    //到达落点
                    m_CurTime = 0;
                    _mJumpState = JumpStep.End;
                    // Collision and body bullets return only on landing, and ArriveFire then
                    // spawns the impact bullet.
                    m_Monster.SetEnable(true);
                    m_Monster.SetBodyBulletEnable(true);
                    ArriveFire();
                    m_Monster.AIAnim.PlayAnim(m_EndAim, -1 , 0);
                    m_Monster.MoveStop();
                }
            }
            else if (_mJumpState == JumpStep.End)
            {
                if (m_CurTime >= m_EndTime)
                {
                    //技能结束
                    m_CurTime = 0;
                    _mJumpState = JumpStep.None;
                    ReleaseSkillEnd();
                }
            }
        }
    
        
        public override void Exit()
        {
            base.Exit();
    
            m_Monster.SetEnable(true);
            m_Monster.SetBodyBulletEnable(true);
            m_Monster.MoveToLockObj(0.25f);
        }
    
        //锁定目标
        private void LockTarget()
        {
            // The landing spot is fixed when the skill starts. With no living target, m_ArrivePos
            // is the monster's current position.
            var lockObj = m_AIMgr.GetLockObj();
            if (lockObj && lockObj.Live)
            {
                m_ArrivePos = lockObj.GetPos();
            }
            else
            {
                m_ArrivePos = m_Monster.GetPos();
            }
            
            if (m_WarningEffectId > 0)
            {
                // A marker effect is placed at the landing point as the skill starts.
                Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(m_WarningEffectId, m_ArrivePos);
            }
        }
    
        private void ArriveFire()
        {
            // An id of 0 or less means there is no impact bullet.
            if (m_BulletId <= 0)
                return;
            
            var damage = (double)m_Monster.AIData.GetAtk() * AISkillItem.DamageParam;
            var warningBullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, damage);
            // The bullet is initialised on the monster's transform, which by now stands on the
            // landing point.
            warningBullet.Init(m_Monster.transform, 0, 0);
        }
    }
}
