/*
 * Base map element: Init marks its lock object live, DDestroy marks it dead, and DUpdate does
 * nothing.
 */
namespace MELVILIX
{
    public class DYElementObj : DYLockObj, IDYDestroy, IDYUpdate
    {
        public virtual void Init()
        {
            LockObjLive();
        }

        public virtual void DUpdate(float dt)
        {
        }

        public virtual void DDestroy()
        {
            LockObjDeadth();
        }
    }
}
