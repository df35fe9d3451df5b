/*
 * Chase state: on entry it plays Run and turns toward the locked target. It then chases with the
 * monster's DYAutoPath if there is one, and otherwise moves straight at the target. With no target
 * it stops.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYAIPursueState : DYAIStateBase
    {
        private DYAutoPath m_AutoPath;

        protected override void EnterImp()
        {
            m_Monster.AIAnim.PlayAnim(DYAnimName.Run);
            //转向目标
            this.FaceTarget();
            this.m_AutoPath = this.m_Monster.AutoPath;
            // Arrival distance is 0.2; the speed comes from the monster's auto-move speed.
            this.m_AutoPath?.StartAutoPath(0.2f, m_Monster.GetAutoMoveSpeedVal());
        }

        protected override void RUpdate(float dt)
        {
            var lockObj = m_AIMgr.GetLockObj();
            if (lockObj != null)
            {
                if (this.m_AutoPath == null)
                {
                    var dir = lockObj.transform.position - m_Monster.transform.position;
                    // The 0.25 squared threshold stops direct movement within 0.5 units of the
                    // target.
                    if (dir.sqrMagnitude > 0.25f)
                    {
                        m_Monster.Move(dir, 1);
                    }
                    else
                    {
                        m_Monster.Move(Vector3.zero, 0);
                    }
                }
                else
                {
                    // Speed is read again each frame, so speed changes during the chase take
                    // effect.
                    this.m_AutoPath.UpdateTarget(dt, lockObj, this.m_Monster.GetAutoMoveSpeedVal());
                }
            }
            else
            {
                m_Monster.Move(Vector3.zero, 0);
            }
        }

        protected override void ExitImp()
        {
            // The null check matters because monsters without a DYAutoPath use the direct-move
            // branch.
            this.m_AutoPath?.ExitAutoPath();
        }
    }
}
