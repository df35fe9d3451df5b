/*
 * Pet that ticks skills and then movement each frame and binds its Animator under
 * ModelNode/HeroNode. It copies the hero's rotation once added, and drives run and idle through
 * the s1 and s2 triggers.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYDaggerPet : DYBasePet
    {
        protected override void OnPetInit(HeroPlayer heroPlayer)
        {
            InitAnimator("ModelNode/HeroNode");
        }

        protected override void OnPetUpdate(float dt)
        {
            UpdateSkill(dt);
            UpdateMove(dt);
        }

        public override void OnPetAddEnd()
        {
            Tsf.localRotation = m_HeroPlayer.transform.localRotation;
        }

        protected override void OnAnimMove()
        {
            TriggerAnim("run", "s1");
        }

        protected override void OnAnimIdle()
        {
            TriggerAnim("idle", "s2");
        }
    }
}
