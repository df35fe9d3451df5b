/*
 * Completes SDK start-up for the game: Init waits 0.2 s on the game timer and then calls
 * InitSucess once, which logs the init-finish event and reports success to gSdkMgr. ShowGDPR asks
 * for consent first and reports failure to gSdkMgr if consent is refused.
 */
using UnityEngine;
using com.zw.sdk;

namespace MELVILIX.SDK
{
    public class CPSSdkMgr
    {
        public void Init()
        {
            Global.Log("SDK_  ======CPSSdkMgr===InitSucess========");
            Global.gApp.gTimerMgr.AddTimer(0.2f, 1, InitSucess);
        }

        private void ShowGDPR()
        {
            CPSSDK_Gdpr.ShowGdpr(CPSSDK.Instance, (bool isAgree) =>
            {
                if (isAgree)
                {
                    // Third-party SDKs and the Att prompt start only after consent, and success is
                    // still reported after the same 0.2 s delay.
                    CPSSDK.Instance.Init3rdSdk();
                    CPSSDK_Utils.ShowAtt(CPSSDK.Instance);  //广告优化 弹出vga授权
                    Global.gApp.gTimerMgr.AddTimer(0.2f, 1, InitSucess);
                }
                else
                {
                    Global.gApp.gSdkMgr.InitSdkSucess(false);
                }
            });
        }
        private void InitSucess(float dt, bool re)
        {
            DYThinkingLog.UpdateSdk_init_finish();
            Global.gApp.gSdkMgr.InitSdkSucess(true);
        }
    }
}
