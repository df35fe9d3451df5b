/*
 * Fires a configurable fan of bullets from a monster's fire point after a wind-up. Enter stops the
 * monster, plays animParam[0] and shows one warning effect per bullet. DUpdate waits totalTime[0]
 * and then totalTime[1] before calling Fire, and after totalTime[2] calls ReleaseSkillEnd. Fire
 * lays bullets out as m_BulletCurve rows, each turned m_AngleOffset degrees from the last, with
 * m_BulletCount bullets per row spaced m_PosOffset apart sideways. AddWarningEffect walks the same
 * angles, so the warnings match the shot.
 */
using UnityEngine;
using MELVILIX.Skill;

namespace MELVILIX.Skill
{
    public class DYAINormalFireSkill : DYAISkillBase
    {
        private enum FireStep
        {
            None,
            Start,
            Fire,
            End,
        }
    
        private int m_FireEffectId;
        private int m_WarningEffectId;
        private int m_BindBullet;
        
        private int m_BulletId;
        private int m_BulletCount;
        private int m_PosOffset;
        private int m_BulletCurve;
        private int m_AngleOffset;
    
        private float m_DamageParam;
    
        private FireStep m_FireState = FireStep.Start;
        private Transform m_FirePoint;
        private float m_CurTime;
    
        public override void SetBaseInfo(DYAIMgr aiMgr, DYAISkillMgr skillMgr, DYAIMonster aiMonster, DYAISkillNItem dYAISkillItem)
        {
            base.SetBaseInfo(aiMgr, skillMgr, aiMonster, dYAISkillItem);
            
            // Params 0 to 7 are, in order, the fire effect, bullet id, bullets per row, side
            // spacing, row count, angle step, warning effect and bind flag.
            ParseSkillParamInt(0, out m_FireEffectId, 0);
            ParseSkillParamInt(1, out m_BulletId, 0);
            ParseSkillParamInt(2, out m_BulletCount, 0);
            ParseSkillParamInt(3, out m_PosOffset, 0);
            ParseSkillParamInt(4, out m_BulletCurve, 0);
            ParseSkillParamInt(5, out m_AngleOffset, 0);
            ParseSkillParamInt(6, out m_WarningEffectId, 0);
            ParseSkillParamInt(7, out m_BindBullet, 0);
    
            // The damage factor is cached once here, while the attack value is read at each Fire.
            m_DamageParam = dYAISkillItem.DamageParam;
            
            m_FirePoint = FindFirePoint();
        }
    
        public override void Enter()
        {
            base.Enter();
            
            m_FireState = FireStep.Start;
            m_CurTime = 0;
            
            m_Monster.Move(Vector3.zero, 0f);
            m_Monster.AIAnim.PlayAnim(AISkillItem.animParam[0], -1, 0);
            AddWarningEffect();
        }
    
        public override void DUpdate(float dt)
        {
            m_CurTime += dt;
            if (m_FireState == FireStep.Start)
            {
                if (m_CurTime >= AISkillItem.totalTime[0])
                {
                    //进入开火
                    m_CurTime = 0;
                    m_FireState = FireStep.Fire;
                }
            }
            else if (m_FireState == FireStep.Fire)
            {
                // Both the Fire and End steps wait a full timer, so the shot comes totalTime[0]
                // plus totalTime[1] after Enter.
                if (m_CurTime >= AISkillItem.totalTime[1])
                {
                    //开火
                    m_CurTime = 0;
                    Fire();
                    m_FireState = FireStep.End;
                }
            }
            else if (m_FireState == FireStep.End)
            {
                if (m_CurTime >= AISkillItem.totalTime[2])
                {
                    //技能结束
                    m_CurTime = 0;
                    m_FireState = FireStep.None;
                    ReleaseSkillEnd();
                }
            }
        }
    
        protected void Fire()
        {
            var dmg = m_Monster.AIData.GetAtk() * m_DamageParam;
            // Rows are centred on the fire point's facing. Example: 3 rows with an angle step of
            // 15 give -15, 0 and 15 degrees, and 2 rows give -7.5 and 7.5 because the division is
            // by 2f. With 0 rows or 0 bullets per row, nothing is fired.
            var eulerAngleZ = -m_AngleOffset * (m_BulletCurve - 1) / 2f;
            var bulletIndex = 0;
            for (int j = 0; j < m_BulletCurve; ++j)
            {
                // The side offset restarts for each row, so every row has the same spread; a count
                // of 3 and an offset of 2 give -2, 0 and 2.
                var posOffsetX = -m_PosOffset * (m_BulletCount - 1) / 2f;
                for (int i = 0; i < m_BulletCount; ++i)
                {
                    var bullet = m_Monster.BulletEmitter.GetBullet(m_BulletId, dmg);
                    bullet.Init(m_FirePoint, eulerAngleZ, posOffsetX);
                    // With binding on, the bullet becomes a child of the fire point with its local
                    // position and rotation reset, so it moves and turns with the fire point.
                    if (m_BindBullet > 0)
                    {
                        bullet.transform.SetParent(m_FirePoint, false);
                        bullet.transform.localPosition = Vector3.zero;
                        bullet.transform.localEulerAngles = Vector3.zero;
                    }

                    posOffsetX += m_PosOffset;
                    ++bulletIndex;
                }

                eulerAngleZ += m_AngleOffset;
            }

            // Only one fire effect is spawned per shot, whatever the bullet count.
            if (m_FireEffectId > 0)
            {
                var effect = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_FireEffectId, m_FirePoint.position);
                if (m_BindBullet > 0)
                {
                    effect.transform.SetParent(m_FirePoint, false);
                    effect.transform.localPosition = Vector3.zero;
                    effect.transform.localEulerAngles = Vector3.zero;
                }
                else
                {
                    effect.transform.up = m_FirePoint.up;
                }
            }
        }
    
        private void AddWarningEffect()
        {
            if (m_WarningEffectId > 0)
            {
                // The facing is flattened to the XY plane before being rotated about Z for each
                // row.
                var forward = m_FirePoint.up;
                forward.z = 0;
                var eulerAngleZ = -m_AngleOffset * (m_BulletCurve - 1) / 2f;
                var bulletIndex = 0;
                for (int j = 0; j < m_BulletCurve; ++j)
                {
                    var posOffsetX = -m_PosOffset * (m_BulletCount - 1) / 2f;
                    for (int i = 0; i < m_BulletCount; ++i)
                    {
                        var effect = Global.gApp.CurBattleScene.EffectCacheMgr.GetEffectNode(m_WarningEffectId, m_FirePoint.position);
                        if (Mathf.Abs(eulerAngleZ) > 0)
                        {
                            var euler = Quaternion.Euler(0, 0, eulerAngleZ) * forward;
                            effect.transform.up = euler;
                        }
                        else
                        {
                            effect.transform.up = forward;
                        }

                        posOffsetX += m_PosOffset;
                        ++bulletIndex;
                    }

                    eulerAngleZ += m_AngleOffset;
                }
            }
        }

        public override void Exit()
        {
            base.Exit();

            // Clearing the step makes DUpdate match no branch if it is called after Exit.
            m_FireState = FireStep.None;
        }
    }
}
