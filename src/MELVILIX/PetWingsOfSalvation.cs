/*
 * Pet with its Animator at ModelNode/weapon_pet_salvation that ticks skills before movement. It
 * hides or shows by toggling ModeNode's GameObject, and plays the run and idle states directly
 * when follow starts and stops.
 */
using UnityEngine;

namespace MELVILIX
{
    public class PetWingsOfSalvation : DYBasePet
    {
        protected override void OnPetInit(HeroPlayer heroPlayer)
        {
            InitAnimator("ModelNode/weapon_pet_salvation");
        }

        public override void SetVisible(bool isVisible)
        {
            ModeNode.gameObject.SetActive(isVisible);
        }

        protected override void OnPetUpdate(float dt)
        {
            UpdateSkill(dt);
            UpdateMove(dt);
        }

        protected override void OnAnimMove()
        {
            PlayAnim("run");
        }

        protected override void OnAnimIdle()
        {
            PlayAnim("idle");
        }
    }
}
