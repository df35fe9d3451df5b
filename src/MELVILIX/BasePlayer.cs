/*
 * Abstract lockable player base with per-frame update and destroy left abstract; move-speed scale
 * is always 1.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class BasePlayer : DYLockObj, IDYDestroy, IDYUpdate
    {
        public float GetMoveSpeedScale()
        {
            return 1;
        }

        public abstract void DDestroy();

        public abstract void DUpdate(float dt);
    }
}
