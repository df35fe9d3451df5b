/*
 * Base for per-system save data: each subclass names a file, and this class loads it into
 * m_GameData, writes it back XOR-scrambled and syncs it with a remote store. Changes only set a
 * dirty flag; DUpdate calls TrySaveData every tick, which bumps Version, writes the file and
 * counts writes, and an upload is tried after more than five writes or 30 seconds. On startup
 * SyncData compares the remote header version with the local Version and keeps the newer copy.
 * LoadFileImp must run first, since it sets the path and key and creates m_GameData.
 */
using UnityEngine;
using System.IO;
using LitJson;
using System.Text;
using com.zw.sdk;

namespace MELVILIX.DataMgr
{
    public abstract class DYBaseDataMgr<T> : IDataMgr, IDYUpdate where T : DYBaseDTO, new()
    {
        private DataState m_DataState = DataState.UnInit;

        private int m_SaveDataTimes = 0;

        /// <summary>
        /// Null until LoadFileImp runs, and replaced wholesale when remote data is newer or the
        /// data is cleared.
        /// </summary>
        protected T m_GameData;

        private string m_DataPath;

        /// <summary>
        /// Derived in LoadFileImp from the file name, so each save file uses its own key.
        /// </summary>
        private char[] m_PrivateKey;

        private bool m_DirtyTag;

        //异或运算的字段 用来加解密
        private byte[] m_KeyAscll = new byte[] { 80, 76, 65, 67, 69, 72, 79, 76, 68, 69, 82 };
        private string ExtermKey = "dyy";
        private string m_UID = System.String.Empty;

        private string m_FileName;

        /// <summary>
        /// Remote version last confirmed by the server; m_TempHeaderVersion holds the version last
        /// sent or read, and uploads happen only while the local Version is above it. Both start at
        /// -100, so any real local version counts as newer.
        /// </summary>
        private int m_HeaderVersion = -100;

        private int m_TempHeaderVersion = -100;

        private float m_UpDataDtTime = 30; //30s
        private float m_UpDataMinDtTime = 10f;

        private float m_CurTime = 0f;

        private int m_MinUpdateThreshold = 5;  //每5次上传一次

        public abstract void LoadLocalData();

        public abstract void InitDataImp();

        protected virtual void SaveDataImpl()
        {

        }

        protected virtual void ClearLocalDataImp()
        {

        }

        public void InitLocalData()
        {
            // Runs the subclass's InitDataImp once data is in place and marks the manager Init,
            // the state ClearLocalData checks before calling ClearLocalDataImp.
            m_DataState = DataState.SyncFinished;
            if (m_DataState == DataState.SyncFinished)
            {
                InitDataImp();
                m_DataState = DataState.Init;
            }
        }
        public T GetLocalData()
        {
            return m_GameData;
        }

        public void SaveLocalData()
        {
            TryAssignUID();
            m_DirtyTag = true;
        }

        public void TrySaveData()
        {
            // Only dirty data is written, so many SaveLocalData calls in one tick cost one write.
            // Version rises by one per write and is the number compared with the remote version
            // during sync and upload.
            if (m_DirtyTag)
            {
                m_DirtyTag = false;
                m_GameData.Version++;
                TryAssignUID();
                SaveDataImpl();
                SaveDataToLocal();
                SaveAndTryUpdateData();
            }
        }

        public void ClearLocalData()
        {
            if (m_DataState == DataState.Init)
            {
                ClearLocalDataImp();
            }
            m_DataState = DataState.UnInit;
            // Requires LoadFileImp to have set m_DataPath. After the file is deleted,
            // LoadLocalData finds nothing to read and starts from a fresh default T.
            File.Delete(m_DataPath);
            m_GameData = default(T);
            LoadLocalData();
        }

        public virtual bool HasRedTips()
        {
            return false;
        }

        //是否解锁
        public virtual bool IsUnlocked()
        {
            return true;
        }

        //大模块是否已激活，不会因为cd，资源点等影响结果
        public virtual bool IsActive()
        {
            return true;
        }

        protected int GetDataVer()
        {
            // Data saved before DataVersion was set reads as 0; values below 2 are all treated as
            // version 1.
            if (m_GameData.DataVersion < 2)
            {
                return 1;
            }
            return m_GameData.DataVersion;
        }

        protected void DataVersionConvert(int from, int to)
        {
            // Conversions move one step at a time, e.g. (1, 2); a call such as (1, 3) is logged
            // and ignored. The step runs only when the data is at from, so calling it again after
            // conversion does nothing.
            if (from + 1 != to)
            {
                Debug.LogError(string.Format("DataVersion error from = {0} to = {1}", from, to));
                return;
            }

            if (GetDataVer() == from)
            {
                DataVersionConvertImpl(to);
                m_GameData.DataVersion = to;
                SaveLocalData();
            }
        }

        protected virtual void DataVersionConvertImpl(int version)
        {

        }
        private void SaveDataToLocal()
        {
            // The file holds the scrambled text from GetLocalDataStr, not plain JSON; if
            // serialization failed, an empty string is written.
            File.WriteAllText(m_DataPath, GetLocalDataStr());
        }

        private string GetLocalDataStr()
        {
            string json = string.Empty;
            try
            {
                json = JsonMapper.ToJson(m_GameData);
                char[] jsonBytes = json.ToCharArray();
                int keyLength = m_PrivateKey.Length;
                // Each char is XORed with the key char at i % keyLength, so with a 20-char key the
                // 21st char reuses key[0]. XORing twice with the same key restores the input,
                // which is why ReadLocalData runs the same loop.
                for (int i = 0; i < jsonBytes.Length; i++)
                {
                    jsonBytes[i] = (char)(jsonBytes[i] ^ m_PrivateKey[i % keyLength]);//异或运算加密
                }
                return new string(jsonBytes);
            }
            catch (System.Exception)
            {
                Debug.LogError("GetLocalDataStr " + m_FileName + " content " + json);
                return string.Empty;
            }
        }

        protected void ReadLocalData()
        {
            if (File.Exists(m_DataPath))
            {
                string chartlet = string.Empty;
                try
                {
                    // The text is read with Encoding.Default and XOR-restored; a read or parse
                    // failure is only logged and leaves m_GameData as it was, null on a first
                    // load.
                    chartlet = File.ReadAllText(m_DataPath, Encoding.Default);
                    //解密开始
                    char[] chartletBytes = chartlet.ToCharArray();
                    int keyLength = m_PrivateKey.Length;
                    for (int i = 0; i < chartletBytes.Length; i++)
                    {
                        chartletBytes[i] = (char)(chartletBytes[i] ^ m_PrivateKey[i % keyLength]);//异或运算解密
                    }

                    m_GameData = JsonMapper.ToObject<T>(new string(chartletBytes));
                }
                catch
                {
                    Debug.LogError("m_fireName " + m_FileName+ " content " + chartlet);
                }        
            }
        }

        protected void LoadFileImp(string filePath)
        {
            m_DataState = DataState.Loaded;
            // ExtermKey is appended to every file name, and the same m_FileName is the key used
            // for the remote store.
            m_FileName = filePath + this.ExtermKey;
            m_DataPath = Skip.IoUtils.GetDocumentPath() + m_FileName;
            string key = null;
            for(int i = 0;i< m_KeyAscll.Length; ++i)
            {
                key += (char)m_KeyAscll[i];
            }
            // The key is the file name followed by the characters of m_KeyAscll, then folded by
            // XORing each position with its mirror. The loop updates in place, so later positions
            // read already changed values; the result depends only on the file name, so the same
            // file decodes on the next run.
            char[] keys = (m_FileName+ key).ToCharArray();
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = (char)(keys[i] ^ keys[keys.Length - i - 1]);
            }
            m_PrivateKey = keys;
            ReadLocalData();
            // A missing or unreadable file leaves m_GameData null, so defaults are created and
            // stamped with the current manager UID.
            if (m_GameData == null)//默认值
            {
                m_GameData = new T();
                TryAssignUID();
            }
        }

        public void DUpdate(float dt)
        {
            TrySaveData();
            // m_CurTime only resets when an upload is sent, so past 30 seconds TryUpdateData is
            // retried each tick until its own conditions allow an upload.
            m_CurTime += dt;
            if(m_CurTime > m_UpDataDtTime)
            {
                TryUpdateData();
            }
        }

        #region 远端数据同步

        public bool SyncData()
        {
            // Local data owned by another UID is wiped before syncing, and data with an empty UID
            // is adopted for the current UID. In every branch the header request is scheduled
            // once, 0.1 s later, and the method returns true.
            m_DataState = DataState.Sync;
            
            if (m_GameData.UID == string.Empty)
            {
                TryAssignUID();
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, TryGetDataHeader);
                return true;
            }

            if (m_GameData.UID == m_UID)
            {
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1,TryGetDataHeader);
                return true;
            }
            else
            {
                ClearLocalData();
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, TryGetDataHeader);
                return true;
            }
        }

        void TryGetDataHeader(float a,bool b)
        {
            Global.Log("TryGetDataHeader  CallBack 1111 ");
            Global.gApp.gSdkMgr.RomateDataSDKMgr.SendGetDataHeader(m_FileName, OnGetHeader);
        }

        private void OnGetHeader(CPSStorageResult sorageResult)
        {
            if(sorageResult != null)
            {
                Global.Log(" OnGetHeader Code " + sorageResult.Code.ToString() + " Message." + sorageResult.Message);
            }

            if (sorageResult != null)
            {
                if (sorageResult.Code == 0 && sorageResult.Storage != null)
                {
                    // Both versions take the server value, so a later upload happens only after
                    // Version passes it.
                    m_HeaderVersion = sorageResult.Storage.versionNum;
                    m_TempHeaderVersion = sorageResult.Storage.versionNum;
                    Global.Log("OnGetHeader romate version " + m_HeaderVersion.ToString());
                    Global.Log("OnGetHeader localVersion" + m_GameData.Version.ToString());
                    // An equal or older remote version keeps the local copy; a newer one fetches
                    // the full content.
                    if (m_HeaderVersion <= m_GameData.Version)
                    {
                        //  使用本地数据
                        SyncDataSucess(true);
                    }
                    else
                    {
                        TryGetRomateData();
                    }
                }
                else if(sorageResult.Code == 50001)
                {
                    SyncDataSucess(true);
                }
                else
                {
                    SyncDataSucess(false);
                }
            }
            else
            {
                SyncDataSucess(false);
            }
        }

        private void TryGetRomateData()
        {
            Global.Log("TryGetRomateData ");
            Global.gApp.gSdkMgr.RomateDataSDKMgr.SendGetData(m_FileName, OnGetData);
        }

        private void OnGetData(CPSStorageResult sorageResult)
        {
            if (sorageResult != null)
            {
                Global.Log(" OnGetData Code " + sorageResult.Code.ToString() + " Message." + sorageResult.Message);
            }
            if (sorageResult != null && sorageResult.Storage != null && sorageResult.Code == 0)
            {
                int version = sorageResult.Storage.versionNum;
                Global.Log("OnGetHeader romate version " + version.ToString());
                Global.Log("OnGetHeader localVersion" + m_GameData.Version.ToString());
                // Remote content is plain JSON, unlike the scrambled local file. If it fails to
                // parse, an empty T carrying the remote version is used instead; the sync succeeds
                // only if the parsed Version reaches the remote one, and then the data is written
                // to disk.
                if (version > m_GameData.Version)
                {
                    try
                    {
                        m_GameData = JsonMapper.ToObject<T>(sorageResult.Storage.content);
                    }
                    catch(System.Exception)
                    {
                        m_GameData = new T();
                        m_GameData.Version = version;
                        Debug.LogError("content error " + sorageResult.Storage.content);
                    }

                    if (m_GameData.Version >= version)
                    {
                        SaveDataToLocal();
                        SyncDataSucess(true);
                    }
                    else
                    {
                        SyncDataSucess(false);
                    }
                }
                else
                {
                    SyncDataSucess(true);
                }
            }
            else
            {
                SyncDataSucess(false);
            }
        }

        private void SyncDataSucess(bool result)
        {
            Debug.Log("SyncDataSucess result " + result.ToString());
            Debug.Log("SyncDataSucess m_FileName " + m_FileName);
            // The system manager receives this manager, its file name and the result.
            Global.gApp.gSystemMgr.SyncDataSucess(this, m_FileName, result);
        }
        #endregion 远端数据同步

        private void SaveAndTryUpdateData()
        {
            m_SaveDataTimes++;
            // Every write counts, so the sixth write since the last upload (count above 5) tries
            // an upload.
            if(m_SaveDataTimes > m_MinUpdateThreshold)
            {
                TryUpdateData();
            }
        }

        public void TryUpdateData()
        {
            // An upload needs at least one write since the last upload, more than 10 s since the
            // last upload, and a local Version above the last sent one.
            if(m_SaveDataTimes > 0)
            {
                if(m_CurTime > m_UpDataMinDtTime)
                {
                    if(m_GameData.Version > m_TempHeaderVersion)
                    {
                        UpdateData(OnUpdateData);
                    }
                }
            }
        }

        /// <summary>
        /// 强制上传同步
        /// </summary>
        /// <param name="onUpdate"></param>
        public void ForceUpdateData(System.Action<bool> onUpdate)
        {
            // Skips the request and reports true when nothing newer than the last sent version
            // exists. A null result also reports true, code 0 reports true and confirms the
            // version, and any other code reports false.
            if (m_GameData.Version > m_TempHeaderVersion)
            {
                Global.Log(" ForceUpdateData "+ m_FileName);
                UpdateData((CPSDataResult cPSDataResult) => {
                    Global.Log(" OnForceUpdateData ");
                    if (cPSDataResult != null)
                    {
                        Global.Log(" ForceUpdateData Code " + cPSDataResult.Code.ToString() + " Message." + cPSDataResult.Message);
                        if (cPSDataResult.Code == 0)
                        {
                            m_HeaderVersion = m_TempHeaderVersion;
                            onUpdate(true);
                        }
                        else if (cPSDataResult.Code == 50000)
                        {
                            onUpdate(false);

                            UpdateDataError();
                        }
                        else
                        {
                            onUpdate(false);
                        }
                    }
                    else
                    {
                       onUpdate(true);
                    }
                });
            }
            else
            {
                onUpdate(true);
            }
        }

        private void UpdateData(System.Action<CPSDataResult> action)
        {
            // Timer and write counter reset on send, before any reply, and m_TempHeaderVersion
            // takes the sent version, so the same version is not sent again even if the request
            // fails.
            m_CurTime = 0;
            m_SaveDataTimes = 0;
            Global.Log(" TryUpdateData " + m_FileName);
            m_TempHeaderVersion = m_GameData.Version;
            string json = JsonMapper.ToJson(m_GameData);
            Global.gApp.gSdkMgr.RomateDataSDKMgr.UpdateData(m_FileName, json, m_GameData.Version, action);
        }

        private void OnUpdateData(CPSDataResult cPSDataResult)
        {
            Global.Log(" OnSaveData ");
            if (cPSDataResult != null)
            {
                Global.Log(" Code " + cPSDataResult.Code.ToString() + " Message." + cPSDataResult.Message);

                if (cPSDataResult.Code == 0)
                {
                    // Only a success code moves the confirmed version; failures leave
                    // m_TempHeaderVersion at the sent value.
                    m_HeaderVersion = m_TempHeaderVersion;
                    Global.Log(" Save Data Sucess ");

                }
                else if( cPSDataResult.Code == 50000)
                {
                    UpdateDataError();
                }
            }
        }

        public void ClearAccount()
        {
            // Keeps the version climbing across the wipe so the cleared data outranks the old
            // remote copy: with Version 7, the reset sets 8 and TrySaveData writes 9.
            int ver = m_GameData.Version;
            ClearLocalData();
            m_GameData.Version = ver + 1;
            m_DirtyTag = true;
            TrySaveData();
        }

        public void SetDataUID(string uid)
        {
            m_GameData.UID = uid;
            SaveLocalData();
        }

        private void TryAssignUID()
        {
            // Fills the UID only when empty, so data already owned by a UID keeps it; m_UID stays
            // empty until SetMgrUID is called.
            if (m_GameData.UID == string.Empty)
            {
                m_GameData.UID = m_UID;
            }
        }

        public bool CheckGameVersion(int version)
        {
            return true;
        }

        public void SetGameVersion(int version)
        {
            // Game version only moves upward here; TestSetGameVersion can set any value, but only
            // when debug mode is on.
            if (m_GameData.GameVersion < version)
            {
                m_GameData.GameVersion = version;
                SaveLocalData();
            }
        }

        public int GetGameVersion()
        {
            return m_GameData.GameVersion;
        }

        public void TestSetGameVersion(int version)
        {
            if (MainApp.MainUtils.IsDebugOpen())
            {
                m_GameData.GameVersion = version;
                SaveLocalData();
            }        
        }

        private void UpdateDataError()
        {

        }

        public void SetMgrUID(string uid)
        {
            m_UID = uid;
        }
        public string GetDataUID()
        {
            return m_GameData.UID;
        }

        public string GetRoleId()
        {
            return "IOS";
        }
    }
}
