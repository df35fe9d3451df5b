/*
 * Self-destruct skill. Entry plays the skill animation, locks rotation, turns the pet toward the
 * hero with a one-second step and sends every skill parameter to the player as a buff id.
 */
using UnityEngine;

namespace MELVILIX
{
    /// <summary>
    /// 死亡行者, 自爆死
    /// </summary>
    public class DYPetSkillDeathWalker : DYPetSkillBase
    {
        protected override void OnEnterSkill(float dt)
        {
            const string mAnimSkill = "skill";
            mPetBase.PlayAnim(mAnimSkill);
            mPetBase.mAllowRotate = false;
            FaceToPlayer(1f);
            mAnimTimer = 0;
            foreach (var buff in mSkillParam)
            {
                mPetBase.AddBuffToPlayer(EZMath.IDFloatToInt(buff));
            }
        }

        protected override void OnUpdate(float dt)
        {
        }

        protected override void OnExitSkill(float dt)
        {
            const string mAnimIdle = "run";
            // Exit adds its dt to mAnimTimer, which entry sets to zero, and restores the run
            // animation and rotation only once the total exceeds 1.067.
            mAnimTimer += dt;
            if (mAnimTimer > 1.067f)
            {
                mPetBase.PlayAnim(mAnimIdle);
                mPetBase.mAllowRotate = true;
            }
        }

        private float mAnimTimer;
    }
}
