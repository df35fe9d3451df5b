/*
 * Pet that updates skills first and movement second every frame, and sets up no Animator.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

namespace MELVILIX
{
    public class DYNormalWpnPet : DYBasePet
    {
        protected override void OnPetUpdate(float dt)
        {
            UpdateSkill(dt);
            UpdateMove(dt);
        }
    }
}
