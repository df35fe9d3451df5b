/*
 * Per-frame data manager contract covering local load, init, clear and save, a remote update with
 * a bool result callback, sync, a user id, game-version get, set and check, and a red-tips query.
 */
using System;

namespace MELVILIX.DataMgr
{
    public interface IDataMgr : IDYUpdate
    {
        void ForceUpdateData(Action<bool> onUpdatate);
        void SetMgrUID(string uid);
        bool SyncData();
        bool CheckGameVersion(int curVersion);
        void SetGameVersion(int curVersion);
        int GetGameVersion();
        void TestSetGameVersion(int curVersion);
        void TryUpdateData();
        void LoadLocalData();
        void InitLocalData();
        void ClearLocalData();
        void ClearAccount();
        void TrySaveData();
        bool HasRedTips();
    }
}
