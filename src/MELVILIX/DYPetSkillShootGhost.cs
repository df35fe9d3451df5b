/*
 * Fires FireScattering from the model's fire point at each fire interval while a live target
 * exists. Its row count adds the PetGhostBulletCurve buff instead of the generic BulletCurve buff.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPetSkillShootGhost : DYPetSkillBase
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

        protected override int GetBulletCurve()
        {
            return mTab.bulletCurve + mPetBase.GetBuffAddInt(DYBuffType.PetGhostBulletCurve);
        }
    }
}
