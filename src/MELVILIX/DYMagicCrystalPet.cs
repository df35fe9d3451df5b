/*
 * Crystal pet that marks itself as DYObject.MagicCrystal, uses its own Animator and Collider2D,
 * and ticks skills before movement. SetVisible plays the show or hide clip and toggles the
 * collider. Bullets that hit it are handed to its active skills through ModifyBullet.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYMagicCrystalPet : DYBasePet
    {
        private Collider2D mCollider;
        private string mAnimShow = "MagicCrystal_chuxian";
        private string mAimHide = "MagicCrystal_xiaoshi";

        protected override void OnPetInit(HeroPlayer heroPlayer)
        {
            DYObject = DYObject.MagicCrystal;
            InitAnimator();
            mCollider = transform.GetComponent<Collider2D>();
        }

        /// <summary>
        /// Runs after the lock exists and places the lock on its local y axis, scaled by the follow
        /// radius.
        /// </summary>
        public override void OnPetAddEnd()
        {
            LockTsf.localPosition = new Vector3(0,
                RobotInfo.GetFollowRadius() * Mathf.Sin(90), 0);
        }

        protected override void OnPetUpdate(float dt)
        {
            UpdateSkill(dt);
            UpdateMove(dt);
        }

        public override bool OnHitted(DYAtkBullet bullet)
        {
            ModifyBullet(bullet);
            return false;
        }

        public override void SetVisible(bool isVisible)
        {
            PlayAnim(isVisible ? mAnimShow : mAimHide);
            mCollider.enabled = isVisible;
        }
    }
}
