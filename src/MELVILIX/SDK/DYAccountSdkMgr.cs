/*
 * Runs account login and logout through a passport SDK, and takes a local path instead when
 * DYSDKMgr.UseSDK is false. InitSucess registers a passport handler and picks a login type from
 * the account info stored in gAccountMgr. Login sends that type to the SDK, and the handler routes
 * the result to UserChangeCallback or SocialChangeCallback. A failed login steps down to
 * CompleteGuest once and then reports failure. Successes and logouts update the stored account
 * info and notify gSdkMgr through timer-scheduled callbacks.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

namespace MELVILIX.SDK
{

    public class DYAccountSdkMgr
    {
        /// <summary>
        /// The type passed to the SDK's Login, stored through SetAccountInfo and sent with the
        /// login log events. It is assigned only in SetLoginType.
        /// </summary>
        private com.zw.sdk.CPSLoginType m_CPSLoginType;

        /// <summary>
        /// Set by an SDK-mode Login and cleared by the passport handler for any event type. While
        /// it is true, SDK-mode Login and LogOut return early. The local path never sets it.
        /// </summary>
        private bool m_Logining;

        /// <summary>
        /// Replaced by the SDK user's session key on each successful login. Nothing in this class
        /// clears it on logout.
        /// </summary>
        public string SessionKey { get; private set; } = "YOUR_SESSION_KEY";

        public void InitSucess()
        {
            // Without the SDK, no handler is registered and no login type is computed. Only the
            // hot-list request runs.
            if (!DYSDKMgr.UseSDK)
            {
                TryGetHotList();
                return;
            }
            Global.Log("SDK_  ======DYAccountSdkMgr===InitSucess=1111=======");
            com.zw.sdk.CPSSDK_Passport.AddPassportHandler(com.zw.sdk.CPSSDK.Instance, delegate (com.zw.sdk.CPSPassportHandlerType type, com.zw.sdk.CPSPassportResult sdk_result)
            {
                // Every passport event, including types the switch ignores, first closes the
                // LoggingIn UI and clears m_Logining. This has to happen before dispatch, so that
                // the retry Login issued from SDKLoginFailure gets past the guard.
                Global.gApp.gUiMgr.CloseUI(DYUICfg.LoggingIn);
                m_Logining = false;
                switch (type)
                {
                    default:
                        return;
                    case com.zw.sdk.CPSPassportHandlerType.Login:
                        UserChangeCallback("Login", sdk_result);
                        break;
                    // Bind and Unbind are only logged in SocialChangeCallback. Logout, Switch and
                    // Reset lead to LogoutSucess.
                    case com.zw.sdk.CPSPassportHandlerType.BindComplete:
                        SocialChangeCallback("Bind", sdk_result);
                        break;
                    case com.zw.sdk.CPSPassportHandlerType.UnbindComplete:
                        SocialChangeCallback("Unbind", sdk_result);
                        break;
                    case com.zw.sdk.CPSPassportHandlerType.Logout:
                        SocialChangeCallback("Logout", sdk_result);
                        break;
                    case com.zw.sdk.CPSPassportHandlerType.SwitchAccount:
                        SocialChangeCallback("Switch", sdk_result);
                        break;
                    case com.zw.sdk.CPSPassportHandlerType.ResetLogout:
                        SocialChangeCallback("Reset", sdk_result);
                        break;
                }
            });
            Global.Log("SDK_  ======DYAccountSdkMgr===InitSucess=222=======");
            CalcLoginType();
        }

        public void Login()
        {
            // The request is logged before the in-progress guard, so a call that is then ignored
            // is still counted.
            DYThinkingLog.Updatesdk_login_req((int)m_CPSLoginType);

            
            Global.Log("SDK_  ======DYAccountSdkMgr===Login= 111=======");
            if (DYSDKMgr.UseSDK)
            {
                if (m_Logining)
                {
                    return;
                }
                // The LoggingIn UI opened here is closed by the passport handler when the next SDK
                // event arrives.
                Global.gApp.gUiMgr.OpenUI(DYUICfg.LoggingIn, null);
                m_Logining = true;
                Global.Log("SDK_  Login type  " + m_CPSLoginType.ToString());
                com.zw.sdk.CPSSDK_Passport.Login(com.zw.sdk.CPSSDK.Instance, m_CPSLoginType);
            }
            else
            {
                // The local path skips the SDK and the account storage and goes straight to the
                // scheduled success path.
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, LoginSucess);
            }

            Global.Log("SDK_  ======DYAccountSdkMgr===Login= 222=======");
        }

        public void LogOut()
        {
            Global.Log("SDK_  ======DYAccountSdkMgr===LogOut= 111=======");
            if (DYSDKMgr.UseSDK)
            {
                // A logout requested while an SDK login is pending is dropped, not queued.
                if (m_Logining)
                {
                    return;
                }
                com.zw.sdk.CPSSDK_Passport.Logout(com.zw.sdk.CPSSDK.Instance);
            }
            else
            {
                //这里本地测试
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, LogoutSucess);
            }
            Global.Log("SDK_  ======DYAccountSdkMgr===LogOut= 222=======");
        }

        private void CalcLoginType()
        {
            // SetAccountInfo writes these values on login success and resets them to -1 and an
            // empty id on logout.
            int loginType = Global.gApp.gSystemMgr.gAccountMgr.GetLoginType();
            string guid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            Global.Log("SDK_  local loginType " + loginType.ToString());
            Global.Log("SDK_  local guid " + guid);

            // With a stored id and a stored type of Guest, the result is Guest. A stored type of
            // CompleteGuest gives CompleteGuestPlus. After logout, the stored -1 and empty id take
            // the fallback branch, which also gives CompleteGuestPlus.
            if (guid != string.Empty && loginType >= 0)
            {
                if(loginType == (int)com.zw.sdk.CPSLoginType.CompleteGuest)
                {
                    AssignLoginType();
                }
                else
                {
                    SetLoginType(com.zw.sdk.CPSLoginType.Guest);
                }
            }
            else
            {
                AssignLoginType();
            }
        }

        /// <summary>
        /// CompleteGuestPlus is used when there is no usable stored account and after the final
        /// failure in SDKLoginFailure.
        /// </summary>
        private void AssignLoginType()
        {
            SetLoginType(com.zw.sdk.CPSLoginType.CompleteGuestPlus);
        }

        private void SetLoginType(com.zw.sdk.CPSLoginType loginType)
        {
            Global.Log("SDK_  Cur LoginType str " + loginType.ToString());
            m_CPSLoginType = loginType;
        }

        /// <summary>
        /// Success needs a non-null result with a User and Code 0. Anything else becomes an
        /// SDKLoginFailure carrying either the SDK code or a local code: -1000 for a missing
        /// result, -1001 for a missing User, and -1003 or -1004 when an exception is thrown without
        /// or with a result.
        /// </summary>
        private void UserChangeCallback(string type, com.zw.sdk.CPSPassportResult result)
        {
            try
            {
                if (result != null && result.User != null)
                {
                    Global.Log("SDK_  [UserChangeCallback] " + type + " result: code = " + result.Code + " message = " + result.Message);
                    if (result.Code == 0)
                    {
                        Global.Log("SDK_  [Demo] session key received");
                        com.zw.sdk.CPSPlayer instance = com.zw.sdk.CPSPlayer.Instance;
                        instance.PlayerId = "100000000002";
                        instance.PlayerName = "DemoPlayer";
                        instance.ServerId = "1";
                        instance.CreateTime = 11111111111L;
                        instance.Level = "60";
                        instance.VipLevel = "10";
                        SessionKey = result.User.SessionKey;
                        com.zw.sdk.CPSSDK_Event.SetTracerUserId(com.zw.sdk.CPSSDK.Instance, "fpid_" + result.User.UId);
                        com.zw.sdk.CPSSDK_Passport.EnterGame(com.zw.sdk.CPSSDK.Instance, instance);
                        
                        // Storing the current type and UId here is what lets CalcLoginType, which
                        // runs next from LoginSucess, choose the type for the following login.
                        Global.gApp.gSystemMgr.gAccountMgr.SetAccountInfo((int)m_CPSLoginType, result.User.UId);
                        Global.gApp.gTimerMgr.AddTimer(0.1f, 1, LoginSucess);
                        DYThinkingLog.Updatesdk_login_callback((int)m_CPSLoginType, true, result.Code);
                        // OnGetHotList reads this "Account" value back when it loads the hot list.
                        PlayerPrefs.SetString("Account", result.User.UId);
                        PlayerPrefs.Save();
                    }
                    else
                    {
                        Debug.LogError("SDK_  SDKLoginFailure Code " + result.Code + " message " + result.Message);
                        SDKLoginFailure(result.Code);
                    }
                }
                else if (result == null)
                {
                    Debug.LogError("SDK_  SDKLoginFailure result or User null ");
                    SDKLoginFailure(-1000);
                }
                else
                {
                    Debug.LogError("SDK_  SDKLoginFailure User null Code " + result.Code + " message " + result.Message);
                    SDKLoginFailure(-1001);
                }
            }
            catch (Exception e)
            {
                if (result == null)
                {
                    Debug.LogError("SDK_  SDKLoginFailure Exception result null " + e.Message);
                    SDKLoginFailure(-1003);
                }
                else
                {
                    Debug.LogError("SDK_  SDKLoginFailure Exception Code " + result.Code + " message " + result.Message + " erro " + e.Message);
                    SDKLoginFailure(-1004);
                }
            }
        }

        private void SDKLoginFailure(int resCode)
        {
            DYThinkingLog.Updatesdk_login_callback((int)m_CPSLoginType, false, resCode);
            // Any type other than Guest or CompleteGuest retries once as CompleteGuest. A failure
            // with Guest or CompleteGuest resets the type to CompleteGuestPlus and reports
            // LoginFailure. For example, if CompleteGuestPlus fails and then CompleteGuest fails,
            // there is one retry followed by failure.
            if (m_CPSLoginType != com.zw.sdk.CPSLoginType.Guest && m_CPSLoginType != com.zw.sdk.CPSLoginType.CompleteGuest)
            {
                SetLoginType(com.zw.sdk.CPSLoginType.CompleteGuest);
                Login();
            }
            else
            {
                AssignLoginType();
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, LoginFailure);
            }
        }

        /// <summary>
        /// Starts the hot-list request, recomputes the login type from the freshly stored account
        /// info, and only then tells gSdkMgr that login succeeded.
        /// </summary>
        private void LoginSucess(float a, bool b)
        {
            TryGetHotList();
            CalcLoginType();
            Global.gApp.gSdkMgr.LoginSucess();
        }

        private void LoginFailure(float a, bool b)
        {
            Global.gApp.gSdkMgr.LoginFailure();
        }




        private void SocialChangeCallback(string type, com.zw.sdk.CPSPassportResult result)
        {
            Global.Log("SDK_  SocialChangeCallback " + type + " result: code = " + result.Code + " message = " + result.Message);
            // Events with a non-zero code stop here after logging.
            if (result.Code != 0)
                return;
            if (type == "Logout")
            {
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, LogoutSucess);
                return;
            }
            if (type == "Switch")
            {
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, LogoutSucess);
                return;
            }
            if (type == "Reset")
            {
                Global.gApp.gTimerMgr.AddTimer(0.1f, 1, LogoutSucess);
                return;
            }
        }


        private void LogoutSucess(float a, bool b)
        {
            // Writing -1 and an empty id sends the next CalcLoginType into its fallback branch.
            Global.gApp.gSystemMgr.gAccountMgr.SetAccountInfo(-1, string.Empty);
            Global.gApp.gSdkMgr.LogoutSucess();
        }

        private void TryGetHotList()
        {
            Global.gApp.gGlobal.LoadPost(MainApp.MainIoUtils.GetHotListHttpPath(), MainApp.MainIoUtils.GetPostHotListData(), OnGetHotListHttp, 5);
        }

        /// <summary>
        /// A failed request on the HTTP path is retried once on the IP path. That reply goes
        /// straight to OnGetHotList, so a second failure gets no further retry.
        /// </summary>
        private void OnGetHotListHttp(string txt, bool result, long  code)
        {
            if(result)
            {
                OnGetHotList(txt, result, code);
            }
            else
            {
                Global.gApp.gGlobal.LoadPost(MainApp.MainIoUtils.GetHotListIPPath(), MainApp.MainIoUtils.GetPostHotListData(), OnGetHotList, 5);
            }
        }

        private void OnGetHotList(string txt, bool result, long code)
        {
            if(result)
            {
                // The hot list is loaded together with the account id saved under "Account" on the
                // last successful SDK login.
                MainApp.MainUtils.MainHotList.LoadData(txt, PlayerPrefs.GetString("Account"));
            }
        }
    }
}
