/*
 * Held-bullet skill. Entry spawns one bullet parented to the pet, sets a DYPetDaggerMove move mode
 * with the spin animation and stops following. Exit and release recycle the bullet, and exit
 * restores the idle animation, default move mode and following.
 */
namespace MELVILIX
{
    /// <summary>
    /// 持续旋转飞镖
    /// </summary>
    public class DYPetSkillHold : DYPetSkillBase
    {
        private const string mAnimRound = "skill02";
        private const string mAnimIdle = "idle";

        private DYTrackBullet mBullet;
        protected override void OnInit()
        {
            AddFirePoint(mPetBase.transform);
        }

        protected override void OnEnterSkill(float dt)
        {
            mBullet = InstanceHoldBullet();
            if (mBullet)
            {
                ReCalcBulletInfo(mBullet);
            }

            mPetBase.SetPetMoveMode(new DYPetDaggerMove(), this);
            mPetBase.PlayAnim(mAnimRound);
            mPetBase.SetFollow(false);
        }

        /// <summary>
        /// Reached only through the base fire loop, so only for fire-skill rows; each shot
        /// refreshes the held bullet's damage from the current attack.
        /// </summary>
        protected override void OnFire(float dt)
        {
            ReCalcBulletInfo(mBullet);
        }

        protected override void OnExitSkill(float dt)
        {
            mBullet = RecycleBullet(mBullet);
            mPetBase.PlayAnim(mAnimIdle);
            mPetBase.SetPetMoveMode(null, null);
            mPetBase.SetFollow(true);
        }

        protected override void OnRelease()
        {
            mBullet = RecycleBullet(mBullet);
        }
    }
}
