/*
 * Data lifecycle states numbered from 1: UnInit, then Loaded through Init.
 */
namespace MELVILIX.DataMgr
{
    public enum DataState
    {
        UnInit = 1,
        Loaded,
        Sync,
        SyncFinished,
        Init
    }
}
