/*
 * Exp pickup that, after the base prop update, spins its DynamicEffect child and bobs it along
 * local z each frame.
 */
using Spine;
using UnityEngine;
using Event = Spine.Event;

namespace MELVILIX
{
    public class DYExpProp : DYBattleBaseProp
    {
        public Transform DynamicEffect;
        public float RotateSpeed;
        public float MoveSpeed;
        public float MoveSpeedRange;
        private float m_CurSchedule;
        private Vector3 m_NewPos;

        public override void InitProp(DYBattlePropMgr battlePropMgr, DYBattlePropItem propItem)
        {
            base.InitProp(battlePropMgr, propItem);
            m_CurTime = 0;
            m_CurSchedule = 0;
            m_NewPos = Vector3.zero;
        }
        public override void Spawn()
        {
            base.Spawn();
            m_CurSchedule = 0f;
        }
        public override void DUpdate(float dt)
        {
            base.DUpdate(dt);
            DynamicEffect.Rotate(0, 0, RotateSpeed * Time.deltaTime, Space.World);
            m_CurSchedule += MoveSpeed * Time.deltaTime;
            // Half-sine bob: schedule fraction 0.5 gives sin(π/2) = 1, so z reaches
            // MoveSpeedRange, while fractions 0 and 1 give 0; the offset is never negative.
            m_NewPos.Set(0, 0, MoveSpeedRange * Mathf.Sin(Mathf.PI * (m_CurSchedule % 1f / 1f)));
            DynamicEffect.localPosition = m_NewPos;
        }
    }
}
