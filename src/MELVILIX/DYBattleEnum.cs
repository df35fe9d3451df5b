/*
 * Battle enumerations for AI and boss-fence phases, battle progress, firing steps, object
 * categories, damage kinds and bullet recycle reasons. Several are listed out of numeric order, so
 * only their explicit values matter.
 */
namespace MELVILIX
{
    public enum AIState
    {
        None,
        Normal,
        UnSelect,
        Death
    }

    /// <summary>
    /// By value: BattleEndStep2 100, Normal 1001, BattleEndStep1 1002, BattleEndOver 1003.
    /// </summary>
    public enum BattleState
    {
        BattleEndOver = 0x3eb,//1003
        BattleEndStep1 = 0x3ea,//1002
        BattleEndStep2 = 100,
        Normal = 0x3e9//1001
    }

    /// <summary>
    /// By value: Wait 0, Appear 1, Persist 2, Over 3.
    /// </summary>
    public enum BossFenceState
    {
        Appear = 1,
        Over = 3,
        Persist = 2,
        Wait = 0
    }

    public enum BuffUIType
    {
        Normal = 0,
        Boss = 1,
        Extern = 2
    }

    public enum DYAIState
    {
        None,
        Enter,
        Running,
        Exit
    }

    /// <summary>
    /// By value: Pursue 0, BeatBack 1, SkillState 2, Deadth 3, StraightMove 4.
    /// </summary>
    public enum DYAIStateType
    {
        Deadth = 3,
        Pursue = 0,
        SkillState = 2,
        BeatBack = 1,
        StraightMove = 4
    }

    public enum DYAIType
    {
        All,
        Normal,
        Elite,
        Boss
    }

    public enum DYBattleResult
    {
        None,
        Win,
        Lose,
        Exit
    }

    public enum DYConditionType
    {
        GetTargetDis = 1
    }

    public enum DYFireStep
    {
        None,
        Firing,
        Reload,
        WaitReload
    }

    /// <summary>
    /// None is 0 and the rest use explicit non-contiguous codes, so an arbitrary int cast here may
    /// match no name.
    /// </summary>
    public enum DYObject
    {
        None,
        Hero = 3,
        BigEnemy = 5,
        Enemy = 4,
        StaticMap = 6,
        AllBullet = 14,
        AllPutBullet = 130,
        EnemyBullet = 13,
        EnemyPutBullet = 131,
        HeroBullet = 12,
        HeroPutBullet = 132,
        HeroProtection = 140,
        TimeBullet = 133,
        EnemyTrackBullet = 134,
        MagicCrystal = 0xc9,
        ShockSwitch = 0x12d
    }

    public enum DYTriggerType
    {
        Normal,
        Explode
    }

    /// <summary>
    /// By value: Type1 0, Type2 1, Beheaded 2, Type3 3.
    /// </summary>
    public enum DamageType
    {
        Beheaded = 2,
        Type1 = 0,
        Type2 = 1,
        Type3 = 3
    }

    public enum NpcState
    {
        Idle = 1,
        Run = 2,
        Cheer = 3
    }

    /// <summary>
    /// Move behaviours pass TimeOver once elapsed time exceeds a bullet's LiveTime.
    /// </summary>
    public enum RecycleReason
    {
        TimeOver = 1,
        TriggerWall = 2,
        TriggerObj = 3,
        TrapInvalid = 4
    }

    public enum SummType
    {
        Normal = 1,
        Ghost = 2
    }
}
