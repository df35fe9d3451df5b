/*
 * Base weapon component holding a firing flag that StartFire sets and EndFire clears, plus a
 * protected time scale that starts at 1.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYBaseWeapon : MonoBehaviour
    {
        public bool AreFire { get; protected set; }

        protected float m_TimeScale = 1f;

        public virtual void StartFire()
        {
            AreFire = true;
        }

        public virtual void EndFire()
        {
            AreFire = false;
        }
    }
}
