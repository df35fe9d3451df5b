/*
 * Lower-layer move state that forwards each frame's tick to the hero's input handler, if one is
 * set.
 */
using UnityEngine;

namespace MELVILIX
{
    public class BTHeroDMoveState : DYHeroBaseState
    {
        public override void DUpdate(float dt)
        {
            m_Hero.HeroControl?.DUpdate(dt);
        }
    }
}
