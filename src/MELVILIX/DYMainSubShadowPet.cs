/*
 * Pet with no behaviour beyond ticking skills before movement each frame.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYMainSubShadowPet : DYBasePet
    {
        protected override void OnPetUpdate(float dt)
        {
            UpdateSkill(dt);
            UpdateMove(dt);
        }
    }
}
