/*
 * Crystal skill that shows the pet on entry, hides it on exit and alters hero and pet bullets
 * through ModifyBullet.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPetSkillMagicCrystal : DYPetSkillBase
    {
        protected override void OnEnterSkill(float dt)
        {
            mPetBase.SetVisible(true);
        }

        protected override void OnExitSkill(float dt)
        {
            mPetBase.SetVisible(false);
        }

        public override void ModifyBullet(DYAtkBullet bullet)
        {
            // The CrossMagicCrystal mark makes each bullet change only once. The second and first
            // skill parameters are stored as its scale and damage flags before the bullet applies
            // them.
            if (!bullet.AtkData.HasFlag((int) BulletFlag.CrossMagicCrystal))
            {
                if (bullet.AtkData.Sender is HeroPlayer || bullet.AtkData.Sender is DYBasePet)
                {
                    bullet.AtkData.MarkFlag((int) BulletFlag.CrossMagicCrystal);
                    bullet.AtkData.SetFlag((int) BulletFlag.CrossMagicCrystalScaleParam, mSkillParam[1]);
                    bullet.AtkData.SetFlag((int) BulletFlag.CrossMagicCrystalDamageParam, mSkillParam[0]);
                    bullet.HandleBulletModifyByFlag();
                }
            }
        }
    }
}
