/*
 * Knockback state: SetBeatBackInfo sets the push strength and direction and plays the hit
 * animation. Each update then moves the monster along that direction with a strength that falls
 * off linearly. When the time runs out, it asks the state machine to go back to the default state.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYAIBeatBackState : DYAIStateBase
    {
        private float m_CurBeatBackTime;
        private float m_BeatBackTime; //防抖动时间

        private float m_BeatBackVal;
        private Vector3 BeatBackVec;

        protected override void EnterImp()
        {
        }

        public void SetBeatBackInfo(float backVal, Vector3 beatBackVec)
        {
            m_BeatBackVal = backVal;
            // Duration scales with strength: backVal 5 gives 0.5 s. A second call during a
            // knockback resets the timer and starts the push over.
            m_BeatBackTime = backVal * 0.1f;
            m_CurBeatBackTime = 0f;
            this.BeatBackVec = beatBackVec;
            this.m_Monster.AIAnim.PlayBeatBack();
        }

        protected override void RUpdate(float dt)
        {
            m_CurBeatBackTime += dt;
            var curPosVal = m_CurBeatBackTime / m_BeatBackTime;
            if (curPosVal <= 1)
            {
                // Linear falloff: with backVal 5 at 0.25 s, curPosVal is 0.5, so the push value is
                // 2.5.
                var curVal = m_BeatBackVal * (1 - curPosVal);
                this.m_Monster.MoveByVal(BeatBackVec, curVal);
            }
            else
            {
                // Exit goes through the state machine, which runs ExitImp below and switches to
                // the default state.
                this.m_AIStateMachine.ExitBeatBackState();
            }
        }

        protected override void ExitImp()
        {
            this.m_Monster.AIAnim.PlayAnim(DYAnimName.Idle);
            this.m_Monster.Move(Vector3.zero, 0);
        }
    }
}
