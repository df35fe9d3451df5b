/*
 * Death state: on entry it plays the Death animation and stops movement. It does nothing per
 * frame, and it stops movement again on exit.
 */
namespace MELVILIX
{
    public class DYAIDeadthState : DYAIStateBase
    {
        protected override void EnterImp()
        {
            this.m_Monster.AIAnim.PlayAnim(DYAnimName.Death);
            this.m_Monster.Move(UnityEngine.Vector3.zero, 0);
        }

        protected override void RUpdate(float dt)
        {
        }

        protected override void ExitImp()
        {
            this.m_Monster.Move(UnityEngine.Vector3.zero, 0);
        }
    }
}
