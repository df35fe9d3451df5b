/*
 * Saves and loads the player's profile data through CPSSDK cloud storage, identified by the
 * account's data UID, role id and the account SDK session key. InitSucess turns the remote path on
 * when the SDK or the test data SDK is enabled. Until then, or when neither is enabled, each
 * request calls its handler at once: with null, or for headers with a fixed header.
 */
using com.zw.sdk;

namespace MELVILIX.SDK
{
    public class DYRomateDataSDKMgr
    {
        /// <summary>
        /// Stays false until InitSucess sets it and is never cleared afterwards.
        /// </summary>
        private bool m_UseSDK;

        public void InitSucess()
        {
            if (DYSDKMgr.UseSDK || DYSDKMgr.TestDataSDK)
            {
                m_UseSDK = true;
            }

            if (m_UseSDK)
            {
                Global.Log("SDK_  int DYRomateDataSDKMgr  sucess 111 ");
                Global.Log("SDK_  int DYRomateDataSDKMgr  sucess 2222 ");
            }
        }

        /// <summary>
        /// dataStr is saved under tag with the caller's version. profileHandler gets the SDK result
        /// later, or null at once when storage is off, so it must accept null.
        /// </summary>
        public void UpdateData(string tag, string dataStr, int version, System.Action<CPSDataResult> profileHandler)
        {
            if (m_UseSDK)
            {
                var playerId = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
                var roleId = Global.gApp.gSystemMgr.gAccountMgr.GetRoleId();
                var session = Global.gApp.gSdkMgr.AccountSdkMgr.SessionKey;
                CpsStorageWrapper.Save_Profile(CPSSDK.Instance, playerId, session, roleId, tag, string.Empty, dataStr, true, version, profileHandler);
            }
            else
            {
                profileHandler.Invoke(null);
            }
        }

        /// <summary>
        /// dataHandler gets the stored profile for tag from the SDK, or null at once when storage
        /// is off.
        /// </summary>
        public void SendGetData(string tag, System.Action<CPSStorageResult> dataHandler)
        {
            if (m_UseSDK)
            {
                var playerId = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
                var roleId = Global.gApp.gSystemMgr.gAccountMgr.GetRoleId();
                var session = Global.gApp.gSdkMgr.AccountSdkMgr.SessionKey;
                CpsStorageWrapper.Get_Profile(CPSSDK.Instance, playerId, session, roleId, tag, dataHandler);
            }
            else
            {
                dataHandler.Invoke(null);
            }
        }

        public void SendGetDataHeader(string tag, System.Action<CPSStorageResult> headerHandler)
        {
            if (m_UseSDK)
            {
                var playerId = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
                var roleId = Global.gApp.gSystemMgr.gAccountMgr.GetRoleId();
                var session = Global.gApp.gSdkMgr.AccountSdkMgr.SessionKey;
                CpsStorageWrapper.Get_Profile_Header(CPSSDK.Instance, playerId, session, roleId, tag, headerHandler);
            }
            else
            {
                // With storage off, the header is built locally with versionNum -100, so
                // headerHandler always gets a non-null Storage.
                CPSStorageResult cPSStorageResult = new CPSStorageResult();
                cPSStorageResult.Storage = new CPSStorage();
                cPSStorageResult.Storage.versionNum = -100;
                headerHandler.Invoke(cPSStorageResult);
            }
        }


    }
}
