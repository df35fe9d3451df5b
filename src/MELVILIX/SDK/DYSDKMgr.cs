/*
 * Creates one instance of each SDK manager and runs startup in two phases. InitSdk either starts
 * the CPS SDK or, when UseSDK is false, calls InitSdkSucess(true) directly. InitSdkSucess(true)
 * initialises only the account manager and switches to the login scene; InitSdkSucess(false) quits
 * the application. LoginSucess initialises the remaining managers once, guarded by m_SdkInit, and
 * then hands the login to Global.gApp. LoginFailure and LogoutSucess only forward to Global.gApp.
 */
using com.zw.sdk;
using UnityEngine;

namespace MELVILIX.SDK
{
    public class DYSDKMgr
    {
        /// <summary>
        /// Static switch that the shown SDK managers read before calling into the CPS SDK. When
        /// false, InitSdk skips the SDK and goes straight to the success path.
        /// </summary>
        public static bool UseSDK = true;
        public static bool TestDataSDK = false; // 测试 appflyer 服务器转发
        public DYSDKMgr()
        {

            // The managers are only constructed here. The account manager is initialised in
            // InitSdkSucess, and the others are initialised in LoginSucess.
            CPSSdkMgr = new CPSSdkMgr();
            BuglySdkMgr= new DYBuglyMgr();

            ADSdkMgr = new DYAdSDKMgr();
            ChargeSDKMgr = new DYChargeSDKMgr();
            AccountSdkMgr = new DYAccountSdkMgr();
            ThinkingSDKMgr = new DYThinkingSDKMgr();
            FirebaseSdkMgr = new DYFirebaseSDKMgr();
            RomateDataSDKMgr = new DYRomateDataSDKMgr();
            AFSdkMgr = new DYAFSdkMgr();      
        }

        public void InitSdk()
        {
            if (UseSDK)
            {
                CPSSdkMgr.Init();
            }
            else
            {
                // With the SDK disabled, the success path runs at once, so the game still reaches
                // the login scene.
                InitSdkSucess(true);
            }
        }

        public void InitSdkSucess(bool result)
        {

            //只有这里会直接进入游戏，其他的都是关闭界面

            if (result)
            {
                Global.Log("SDK_  ======InitSdkSucess==========");
                AccountSdkMgr.InitSucess();
                Global.gApp.gGameCtrl.ChangeToLoginScene(false);

            }
            else
            {
                // A failed init ends the application instead of retrying.
                Application.Quit();
            }

        }

        public void AfterInit()
        {
            DYThinkingLog.Update_User_Pass_Version();
        }

        public CPSSdkMgr CPSSdkMgr
        {
            get;
            private set;
        }

        public DYAdSDKMgr ADSdkMgr
        {
            get;
            private set;
        }

        public DYChargeSDKMgr ChargeSDKMgr
        {
            get;
            private set;
        }
        public DYAccountSdkMgr AccountSdkMgr
        {
            get;
            private set; 
        }

        public DYThinkingSDKMgr ThinkingSDKMgr
        {
            get;
            private set;
        }
        public DYFirebaseSDKMgr FirebaseSdkMgr
        {
            get;
            private set; 
        }

        public DYRomateDataSDKMgr RomateDataSDKMgr
        {
            get;
            private set; 
        }
        public DYAFSdkMgr AFSdkMgr
        {
            get;
            private set;
        }

        public DYBuglyMgr BuglySdkMgr
        {
            get;
            private set;
        }

        /// <summary>
        /// Set on the first LoginSucess. Later calls skip the manager initialisation below but
        /// still forward the login to Global.gApp.
        /// </summary>
        bool m_SdkInit = false;

         
        public void LoginSucess()
        {
            if (!m_SdkInit)
            {
                m_SdkInit = true;
                //SDK这时候才初始化
                BuglySdkMgr.InitSucess();
                ADSdkMgr.InitSucess();
                ChargeSDKMgr.InitSucess();              
                ThinkingSDKMgr.InitSucess();
                AFSdkMgr.InitSucess();
                FirebaseSdkMgr.InitSucess();
                RomateDataSDKMgr.InitSucess();
            }

            //sdk 登录成功再初始化游戏 恢复说成功
            Global.gApp.LoginSucess();
            
        }

        public void LoginFailure()
        {
            Global.gApp.LoginFailure();
        }

        public void LogoutSucess()
        {
            Global.gApp.LogoutSucess();
        }
        
    }
}
