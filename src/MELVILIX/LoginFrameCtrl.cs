/*
 * Frame controller for login. Init opens LoginUI and then starts the account SDK login. OnDestroy
 * closes LoginUI before running the base teardown.
 */
using UnityEngine;

namespace MELVILIX
{
    public class LoginFrameCtrl : FrameCtrl
    {
        public LoginFrameCtrl(BaseScene scene, RenderMgr renderMgr = null) : base(scene, renderMgr) { }

        public override void Init()
        {
            base.Init();
            Global.Log("EnterLogin Scene Try Login");          
            Global.gApp.gUiMgr.OpenUI(DYUICfg.LoginUI, null);
            Global.gApp.gSdkMgr.AccountSdkMgr.Login();
        }

        public override void OnDestroy()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.LoginUI);
            base.OnDestroy();
        }
    }
}
