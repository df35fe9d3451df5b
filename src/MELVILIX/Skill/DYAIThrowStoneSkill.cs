/*
 * A monster skill that throws a stone at where the target was when the wind-up ended. Enter stops
 * the monster, plays the wind-up animation and shows the stone held at the fire point. When Start
 * ends, the held stone is hidden, and the target position is saved and marked with a warning.
 * After totalTime[1], Fire launches a bullet that lerps onto that saved point, and after
 * totalTime[2] the skill ends. Exit shows the held stone again for the next cast.
 */
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAIThrowStoneSkill : DYAISkillBase
    {
        enum StoneStep
        {
            None,
            Start,
            Fire,
            End,
        }

        int m_BulletId;
        /// <summary>
        /// The damage multiplier is cached once at setup, unlike the sibling skills, which read
        /// DamageParam from the skill item each time they fire.
        /// </summary>
        float m_DamageParam;
        float m_CurTime;
        int m_WarningEffectId = -1;
        /// <summary>
        /// The fire point's transform is used as the visible stone the monster holds during the
        /// wind-up.
        /// </summary>
        Transform  m_StoneTsf;
        Vector3 m_LockPos;

        StoneStep m_ThrowState = StoneStep.Start;
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);
            ParseSkillParamInt(0, out m_BulletId);
            ParseSkillParamInt(1, out m_WarningEffectId);
            m_DamageParam = dYAISkillItem.DamageParam;
            m_StoneTsf = FindFirePoint();

        }

        public override void Enter()
        {
            base.Enter();

            m_ThrowState = StoneStep.Start;
            m_CurTime = 0;
            m_Monster.Move(Vector3.zero, 0);
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0]);
            m_StoneTsf.gameObject.SetActive(true);
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if(m_ThrowState == StoneStep.Start)
            {
                if(m_CurTime >= AISkillItem.totalTime[0])
                {
                    m_CurTime = 0;
                    m_ThrowState = StoneStep.Fire;
                    m_StoneTsf.gameObject.SetActive(false);
                    DYLockObj targetObj = m_AIMgr.GetLockObj();
                    // With no target, m_LockPos keeps its previous value, either from an earlier
                    // cast or the zero default, and Fire aims there.
                    if(targetObj != null)
                    {
                        if (m_WarningEffectId > 0)
                        {
                            Global.gApp.CurBattleScene.EffectCacheMgr.AddDelayEffectNode(m_WarningEffectId, targetObj.GetPos());
                        }
                        // The position is sampled once here, so the stone lands where the target
                        // stood as Start ended, not where it is at impact.
                        m_LockPos = targetObj.GetPos();
                    }
                }
            }
            else if(m_ThrowState == StoneStep.Fire)
            {
                if(m_CurTime >= AISkillItem.totalTime[1])
                {
                    m_CurTime = 0;
                    Fire();
                    m_ThrowState = StoneStep.End;
                }
            }
            else if(m_ThrowState == StoneStep.End)
            {
                if(m_CurTime >= AISkillItem.totalTime[2])
                {
                    m_CurTime = 0;
                    m_ThrowState = StoneStep.None;
                    ReleaseSkillEnd();
                }
            }
        }

        void Fire()
        {
            double atk = m_Monster.AIData.GetAtk() * m_DamageParam;
            DYTrackBullet stoneBullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, atk);
            stoneBullet.Init(m_Monster.transform);
            // The lerp starts 10 units back along world z from the landing point. A lock at (3, 2,
            // 0) gives a start of (3, 2, -10), so the stone drops in along that axis onto its
            // mark.
            stoneBullet.SetLerpPos(m_LockPos - Vector3.forward * 10, m_LockPos);
        }

        public override void Exit()
        {
            base.Exit();
            m_ThrowState = StoneStep.None;
            // Showing the held stone again on Exit means the next Enter starts with it visible,
            // whatever phase the skill was left in.
            m_StoneTsf.gameObject.SetActive(true);
        }
    }

}
