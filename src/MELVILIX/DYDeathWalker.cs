/*
 * Pet whose Animator sits at ModelNode/HeroNode/Destroy_skin and which ticks skills before
 * movement each frame.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace MELVILIX
{
    public class DYDeathWalker : DYBasePet
    {
        protected override void OnPetInit(HeroPlayer heroPlayer)
        {
            InitAnimator("ModelNode/HeroNode/Destroy_skin");
        }

        protected override void OnPetUpdate(float dt)
        {
            UpdateSkill(dt);
            UpdateMove(dt);
        }
    }
}
