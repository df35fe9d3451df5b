/*
 * Pet settings: the follow state, how the pet moves relative to the hero, and how it picks an
 * enemy to lock.
 */
namespace MELVILIX
{
    public enum PetFollowState
    {
        Follow,
        GetAway
    }

    public enum PetFollowingMode
    {
        AroundHero = 1,
        FollowHeroOnly = 2,
        SyncHeroDirection = 3
    }

    public enum PetLockEnemyMode
    {
        None = 0,
        HeroTarget = 1,
        HeroLookRange = 2,
        HeroLookRangePriority = 3,
        AroundSelf = 4
    }
}
