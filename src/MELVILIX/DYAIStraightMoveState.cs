/*
 * Moves the monster downward without end: on entry it plays Run, and each frame it calls Move with
 * a point 999 units below its current position. Exit does nothing.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYAIStraightMoveState : DYAIStateBase
    {
        protected override void EnterImp()
        {
            m_Monster.AIAnim.PlayAnim(DYAnimName.Run);
        }

        protected override void RUpdate(float dt)
        {
            var upPos = m_Monster.transform.position;
            upPos.y -= 999f; //一直向下移动
            m_Monster.Move(upPos, 1);
        }

        protected override void ExitImp()
        {
        }
    }
}
