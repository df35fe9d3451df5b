/*
 * A monster skill that stops the monster, plays an animation and shows up to two warning effects,
 * then kills the monster after totalTime[0]. The first effect is placed at the monster's position
 * and does not follow it. The second effect is parented to the fire point and moves with the
 * monster. Both are given a lifetime equal to the countdown, so they disappear as the death
 * happens.
 */
using UnityEngine;

namespace MELVILIX.Skill
{
    public class DYAIWaitDeadthSkill : DYAISkillBase
    {
        float m_CurTime;
        DYEffectNode m_EffectWarning1;
        DYEffectNode m_EffectWarning2;
        public override void Enter()
        {
            base.Enter();
            m_CurTime = 0;
            m_Monster.Move(Vector3.zero, 0);
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0]);

            int effectId = -1;
            ParseSkillParamInt(0, out effectId);
            if(effectId > 0)
            {
                m_EffectWarning1 = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(effectId);
                m_EffectWarning1.transform.position = m_Monster.transform.position;
                // The effect lifetime matches the countdown, so the warning lasts exactly until
                // OnHittedDeath is called.
                m_EffectWarning1.ZMWave_SetLiveTime(AISkillItem.totalTime[0]);
            }

            effectId = -1;
            ParseSkillParamInt(1, out effectId);
            if (effectId > 0)
            {
                m_EffectWarning2 = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(effectId);
                Transform tsf = FindFirePoint();
                // Parenting with worldPositionStays false and zeroing the local pose attach this
                // effect to the fire point, unlike the first effect, which stays where it was
                // placed.
                m_EffectWarning2.transform.SetParent(tsf, false);
                m_EffectWarning2.transform.localPosition = Vector3.zero;
                m_EffectWarning2.transform.localEulerAngles = Vector3.zero;
                m_EffectWarning2.ZMWave_SetLiveTime(AISkillItem.totalTime[0]);
            }
        }

        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            // A single timer covers the whole skill: once it reaches totalTime[0], the monster
            // dies through the hit-death path.
            if(m_CurTime >= AISkillItem.totalTime[0])
            {
                m_CurTime = 0;
                m_Monster.OnHittedDeath();
            }
        }

        public override void Exit()
        {
            base.Exit();
        }
    }

}
