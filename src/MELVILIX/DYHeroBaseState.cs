/*
 * Base for hero states run by DYHeroStateMachine. OnEnter stores the machine and hero for
 * subclasses, DUpdate is the per-frame tick, and HandleInput returns false by default, leaving the
 * input unconsumed.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYHeroBaseState : IDYUpdate
    {
        protected HeroPlayer m_Hero;
        protected DYHeroStateMachine m_StateMachine;

        public abstract void DUpdate(float dt);

        public virtual bool HandleInput(DYHeroInputData lHInput)
        {
            return false;
        }

        public virtual void OnEnter(DYHeroStateMachine stateMachine, HeroPlayer player)
        {
            m_StateMachine = stateMachine;
            m_Hero = player;
        }

        public virtual void OnExit() { }
    }
}
