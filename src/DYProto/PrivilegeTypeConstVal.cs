namespace DYProto
{
    /// <summary>
    /// DYPrivilege type column. 2001 gives fixed (item, count) pairs, 2002 (item, min, max)
    /// triples, 6001 battle citiao ids (see DYPrivilegeMgr); the other kinds add one number.
    /// </summary>
    public enum PrivilegeTypeConstVal
    {
        APEX_GAUNTLET_GOLD_ADDITION = 1001,
        APEX_GAUNTLET_ITEM_FIXED = 2001,
        APEX_GAUNTLET_ITEM_RANDOM = 2002,
        APEX_GAUNTLET_CHALLENGER_COUNT = 3001,
        APEX_GAUNTLET_MOVE_ADDITION = 4001,
        APEX_GAUNTLET_PICKUP_ADDITION = 5001,
        APEX_GAUNTLET_CITIAO = 6001
    }
}
