/*
 * Pet lock object whose update and destroy calls forward to virtual hooks, both empty by default,
 * for subclasses to override.
 */
namespace MELVILIX
{
    public class DYPetObj : DYLockObj, IDYDestroy, IDYUpdate
    {
        protected virtual void OnPetDUpdate(float dt)
        {

        }

        protected virtual void OnPetDDestroy()
        {
        }

        public void DUpdate(float dt)
        {
            OnPetDUpdate(dt);
        }

        public void DDestroy()
        {
            OnPetDDestroy();
        }
    }
}
