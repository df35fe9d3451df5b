/*
 * Fires FireScattering from the model's fire point at each fire interval while a live target
 * exists, with the base row count.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPetSkillShootN : DYPetSkillBase
    {
        protected override void OnInit()
        {
            AddFirePoint(mPetBase.transform.Find("ModelNode/FirePoint"));
        }

        protected override void OnFire(float dt)
        {
            DYLockObj fireTarget = GetFireTarget();
            if (!fireTarget)
            {
                return;
            }

            FireScattering();
        }
    }
}
