/*
 * Single aimed volley. Entry stops the pet and records the target's position once, or the origin
 * if there is none. OnUpdate turns toward that fixed point until the gap is under 2, then starts
 * the attack animation, fires FireVolley 0.65 seconds later and plays the closing animation 2
 * seconds after aiming finished.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 魔法飞镖——普通技能1
    /// default\battle\pet\pet_skill.txt
    /// </summary>
    public class DYPetSkillShoot : DYPetSkillBase
    {
        /// <summary>
        /// Separate from the base class's private timer. It restarts when aiming finishes and never
        /// again, while ResetTimer at the volley restarts the base timer so the skill duration
        /// counts from the shot.
        /// </summary>
        private float mTimer;
        private bool mIsRelease;
        private bool mIsCanRelease;
        private bool mIsTrigger;
        private Vector3 mTargetPos;
        private const string mAnimSkillStart = "skill03";
        private const string mAnimSkillEnd = "skill03_2";

        protected override void OnEnterSkill(float dt)
        {
            mTimer = 0f;
            mIsRelease = false;
            mIsTrigger = false;
            mIsCanRelease = false;
            mPetBase.SetFollow(false);
            mPetBase.SetMoveEnable(false);
            DYLockObj target = GetFireTarget();
            mTargetPos = target ? target.GetPos() : Vector3.zero;
        }

        protected override void OnUpdate(float dt)
        {
            mTimer += dt;
            if (!mIsRelease)
            {
                FaceToTarget(mTargetPos, dt);
                FirePointFaceToTarget(mTargetPos, dt);

                // mIsCanRelease makes the animation start and timer reset happen only once.
                if (!mIsCanRelease && GetTargetAngle(mTargetPos) < 2)
                {
                    mIsCanRelease = true;
                    mTimer = 0f;
                    mPetBase.PlayAnim(mAnimSkillStart);
                }
            }

            if (mIsCanRelease && mTimer > 0.65f && !mIsRelease)
            {
                mIsRelease = true;
                ResetTimer();
                FireVolley();
            }

            if (mTimer > 2 && !mIsTrigger)
            {
                mIsTrigger = true;
                mPetBase.PlayAnim(mAnimSkillEnd);
            }
        }

        protected override void OnExitSkill(float dt)
        {
            mPetBase.SetMoveEnable(true);
            mPetBase.SetFollow(true);
        }
    }
}
