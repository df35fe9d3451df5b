/*
 * Makes a monster vanish and reappear at its target. It plays a flee animation and is disabled,
 * then after m_StartTime fires a tracking bullet from its fire point toward a landing point marked
 * by a warning effect. When that bullet hits the hero or is recycled, the monster is re-enabled
 * and placed on the landing point, then waits m_ArriveTime and m_EndTime before ReleaseSkillEnd.
 * Enter subscribes two dispatcher handlers that Exit removes, so each Enter needs a matching Exit
 * to avoid stacking handlers.
 */
using DG.Tweening;
using UnityEngine;
using MELVILIX.Skill;

namespace MELVILIX.Skill
{
    public class DYAIFledSkill : DYAISkillBase
    {
        private enum FledStep
        {
            None,
            Start,
            Fled,
            Arrive,
            End
        }
    
        private string m_FledAnim = DYAnimName.Run;
        private string m_AppearAnim;
        
        private float m_StartTime;
        private float m_ArriveTime;
        private float m_EndTime;
    
        private int m_WarningEffectId = 0;
        private int m_BulletId = 0;
    
        private Vector3 m_ArrivePos;
        private float m_CurTime;
        
        private FledStep m_FledState = FledStep.Start;
        private Transform m_FirePoint;
    
        private DYTrackBullet m_FireBullet;
        private DYEffectNode m_WarningEffect;
    
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);

            // animParam 0 is the flee animation and animParam 1 the reappear animation.
            ParseAnimParam(0, out m_FledAnim, "");
            ParseAnimParam(1, out m_AppearAnim, "");
            
            // totalTime index 1 is not read; indices 0, 2 and 3 are the wind-up, arrive and end
            // waits.
            ParseTotalTime(0, out m_StartTime);
            ParseTotalTime(2, out m_ArriveTime);
            ParseTotalTime(3, out m_EndTime);
            
            ParseSkillParamInt(0, out m_WarningEffectId, 0);
            ParseSkillParamInt(1, out m_BulletId, 0);

            m_FirePoint = FindFirePoint();
        }
    
        public override void Enter()
        {
            base.Enter();

            // Both handlers compare against m_FireBullet, so messages about other bullets are
            // ignored.
            Global.gApp.gMsgDispatcher.AddListener<HeroPlayer,DYAtkBullet>(MsgIds.HeroHittedByBullet, OnBulletHit);
            Global.gApp.gMsgDispatcher.AddListener<DYBaseBullet, RecycleReason>(MsgIds.BulletRecycle, OnBulletRecycle);
            
            m_FledState = FledStep.Start;
            m_CurTime = 0;
            
            FledStart();
        }
    
        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            // DUpdate has no branch for Fled; that step ends only through OnBulletHit or
            // OnBulletRecycle, never by time.
            if (m_FledState == FledStep.Start)
            {
                if (m_CurTime >= m_StartTime)
                {
                    //开始逃跑
                    m_CurTime = 0;
                    m_FledState = FledStep.Fled;
                    FledDown();
                }
            }
            else if (m_FledState == FledStep.Arrive)
            {
                if (m_CurTime >= m_ArriveTime)
                {
                    //到达落点
                    m_CurTime = 0;
                    m_FledState = FledStep.End;
                }
            }
            else if (m_FledState == FledStep.End)
            {
                if (m_CurTime >= m_EndTime)
                {
                    //技能结束
                    m_CurTime = 0;
                    m_FledState = FledStep.None;
                    ReleaseSkillEnd();
                }
            }
        }

        private void FledStart()
        {
            m_Monster.AIAnim.PlayAnim(m_FledAnim, -1, 0);
            // The monster stops moving and its body bullets are turned off, keeping it out of play
            // while fleeing.
            m_Monster.MoveStop();
            m_Monster.SetEnable(false);
            m_Monster.SetBodyBulletEnable(false);
        }
    
        private void FledDown()
        {
            var lockObj = m_AIMgr.GetLockObj();
            // The locked object is used only while it is alive; otherwise the hero's current
            // position becomes the landing point.
            if (lockObj && lockObj.Live)
            {
                m_ArrivePos = lockObj.GetPos();
            }
            else
            {
                m_ArrivePos = Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.GetPos();
            }

            if (m_WarningEffectId > 0)
            {
                // The warning node is kept so that FledEnd or Exit can recycle it.
                m_WarningEffect = Global.gApp.CurBattleScene.EffectCacheMgr.GetFreeEffectNode(m_WarningEffectId);
                m_WarningEffect.transform.position = m_ArrivePos;
            }

            if (m_BulletId > 0)
            {
                var damage = (double)m_Monster.AIData.GetAtk() * AISkillItem.DamageParam;
                // This reference is what the message handlers compare against to recognise the
                // flee bullet.
                m_FireBullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, damage);
                
                m_FireBullet.Init(m_FirePoint, 0, 0);
                m_FireBullet.SetLerpPosCalcLiveTimeBySpeed(m_FirePoint.position, m_ArrivePos);
            }
        }

        private void FledEnd()
        {
            // The monster is re-enabled, teleported onto m_ArrivePos and given the reappear
            // animation, and the warning marker is removed once it stands there.
            m_Monster.SetEnable(true);
            m_Monster.SetBodyBulletEnable(true);
            m_Monster.MoveToLockObj(0.25f);
            m_Monster.transform.position = m_ArrivePos;
            m_Monster.AIAnim.PlayAnim(m_AppearAnim, -1, 0);
            
            RecycleWarningEffect();
        }

        public override void Exit()
        {
            base.Exit();
            
            Global.gApp.gMsgDispatcher.RemoveListener<HeroPlayer,DYAtkBullet>(MsgIds.HeroHittedByBullet, OnBulletHit);
            Global.gApp.gMsgDispatcher.RemoveListener<DYBaseBullet, RecycleReason>(MsgIds.BulletRecycle, OnBulletRecycle);
            // These lines restore the monster even if the skill is cut short mid-flee, repeating
            // FledEnd's re-enable steps without moving it.
            m_Monster.SetEnable(true);
            m_Monster.SetBodyBulletEnable(true);
            m_Monster.MoveToLockObj(0.25f);
            RecycleWarningEffect();
        }

        private void RecycleWarningEffect()
        {
            if (m_WarningEffect != null)
            {
                m_WarningEffect.StopAndRecycleEffect();
                m_WarningEffect = null;
            }
        }

        private void OnBulletHit(HeroPlayer _, DYAtkBullet bullet)
        {
            // The Fled check makes this run only once: after the switch to Arrive, a later recycle
            // of the same bullet is ignored. On a hit, the landing point is re-read from the lock
            // object without the Live check that FledDown applies.
            if (m_FledState == FledStep.Fled && m_FireBullet == bullet)
            {
                m_CurTime = 0;
                var lockObj = m_AIMgr.GetLockObj();
                if (lockObj)
                {
                    m_ArrivePos = lockObj.GetPos();
                }

                m_CurTime = 0;
                m_FledState = FledStep.Arrive;
                FledEnd();
            }
        }

        private void OnBulletRecycle(DYBaseBullet bullet, RecycleReason reason)
        {
            // Covers the bullet ending without hitting the hero; the monster then lands on the
            // point chosen in FledDown.
            if (m_FledState == FledStep.Fled && m_FireBullet == bullet)
            {
                m_CurTime = 0;
                m_FledState = FledStep.Arrive;
                FledEnd();
            }
        }
    }
}
