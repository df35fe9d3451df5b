/*
 * Base for movement modes that replace a pet's follow logic. InitMoveMode stores the hero, pet and
 * owning skill, then calls OnModeInit, so subclass setup can read those fields; the pet then calls
 * DUpdate each frame.
 */
namespace MELVILIX
{
    public abstract class DYPetBaseMove : IDYUpdate
    {
        protected DYBasePet m_Pet;
        protected HeroPlayer m_HeroPlayer;
        protected DYPetSkillBase m_Skill;

        public virtual void InitMoveMode(HeroPlayer heroPlayer, DYBasePet basePet, DYPetSkillBase skill)
        {
            m_HeroPlayer = heroPlayer;
            m_Pet = basePet;
            m_Skill = skill;
            OnModeInit();
        }

        protected virtual void OnModeInit()
        {
        }

        public abstract void DUpdate(float dt);
    }
}
