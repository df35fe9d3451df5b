/*
 * Holds the game's managers and the scene nodes under one persistent root, and runs startup as a
 * chain of callbacks. Awake finds the nodes, creates the resource and timer managers and preloads
 * assets. InitApp then builds the remaining managers, opens the logo and reward-effect UIs, checks
 * web time and starts the SDK. LoginSucess starts a data sync, SyncDataSucess starts a version
 * check, and CheckGameVersionSucess calls InitData, which enables per-frame updates and enters the
 * game. The timer manager ticks from Awake onward, while the adapter, controller and system
 * manager tick only after InitData. The parse helpers read numbers with the invariant culture.
 */
using System.Globalization;
using MELVILIX.SDK;
using MELVILIX.Data;
using MELVILIX.DataMgr;
using DG.Tweening;
using UnityEngine;

namespace MELVILIX
{
    public class App
    {
        public DYSDKMgr gSdkMgr;
        public GameDatas gGameData;
        public DYSystemMgr gSystemMgr;
        public ResMgr gResMgr;
        public GameCtrl gGameCtrl;
        public DYTimerMgr gTimerMgr;
        public DYUiMgr gUiMgr;
        public MsgDispatcher gMsgDispatcher;
        public GameAdapterUtils gGameAdapter;
        public PribeLorItemFactory gGameItemFactory;
        public DYFilterFactory gFilterFactory;
        public DYDelayEventMgr gDelayEvent;
        public PribeLorTipsMgr gGameTipsMgr;
        public Global gGlobal;
        public GameObject gUICamera;
        public Camera gUICameraCmpt;
        public GameObject gKeepNode;
        public GameObject gRoleNode;
        public GameObject gMapNode;
        public AutoCam gCamCompt;
        public Transform gCamAnimNode;
        public ShakecameraControl gShakeCompt;
        public GameObject gBulletNode;
        public AudioSourceController gAudioSource;
        public Light gLightCompt;
        public BattleScene CurBattleScene { get; set; } = null;
        public BaseScene CurScene { get; set; } = null;
        /// <summary>
        /// Set true by InitData and false by ClearData and DataError. It gates the per-frame
        /// updates of the adapter, controller and system manager in DUpdate.
        /// </summary>
        bool m_InitSucess = false;
        /// <summary>
        /// The Global passed to Awake. App is a plain class, so this component runs the web-time
        /// coroutine.
        /// </summary>
        Global m_Global;

        public void Awake(Global global, GameObject keepNode)
        {
            m_Global = global;
            Debug.Log("App Awake ");
            // Must run before PreInit, because PreInit calls InitAudio on gAudioSource, and
            // InitNode is where that field is looked up.
            InitNode(keepNode);
            gResMgr = new ResBundleMgr();

            // Created before preloading so DUpdate can tick it during startup, and so InitSdk and
            // the failure handlers can schedule delayed work on it.
            gTimerMgr = new DYTimerMgr();
            // InitApp runs only as the completion callback of the asset preload.
            gResMgr.PreLoadAssets(InitApp);
        }
        /// <summary>
        /// True while a web-time request is in flight, and cleared when its result arrives. Outside
        /// debug mode, a call made while it is true runs its callback at once instead of waiting.
        /// </summary>
        private bool m_IsCheckWebTime = false;
        public void InitApp()
        {
            SceneDarkController.SetNightModeActive(false);
            // Creates gUiMgr, so it has to come before the OpenUI calls below.
            PreInit();
            Global.gApp.gUiMgr.OpenUI(DYUICfg.LogoUI);
            Global.gApp.gUiMgr.OpenUI(DYUICfg.RewardEffectUi);
            // InitSdk is passed as the callback, so SDK start waits for the time check to pass, or
            // runs at once in debug mode.
            this.CheckWebTime(InitSdk);
        }

        private void PreInit()
        {
            Global.Log("PreInit ====111");
            gGameData = new MELVILIX.Data.GameDatas();
            gMsgDispatcher = new MsgDispatcher();
            gGameTipsMgr = new PribeLorTipsMgr();
            gSdkMgr = new DYSDKMgr();
            gUiMgr = new DYUiMgr();
            gGameAdapter = new GameAdapterUtils();
            gGameCtrl = new GameCtrl();
            gSystemMgr = new DYSystemMgr();
            gGameItemFactory = new PribeLorItemFactory();
            gFilterFactory = new DYFilterFactory();
            gDelayEvent = new DYDelayEventMgr();
            gAudioSource.InitAudio();
        }

        public void InitData()
        {
            m_InitSucess = true;
            gSystemMgr.AfterInit();

            gAudioSource.LoadData();

            EnterGame();
        }

        public void ClearData()
        {
            m_InitSucess = false;
            gSystemMgr.ClearAccountData();
            Global.gApp.gGameCtrl.ChangeToLoginScene(false);
        }
        public void DataError()
        {
            m_InitSucess = false;
            Global.gApp.gGameCtrl.ChangeToLoginScene(false);
        }

        public void CheckWebTime(System.Action callBack)
        {
            // In debug mode the check is skipped and the callback runs immediately. Otherwise a
            // second call during a pending check also runs its callback immediately.
            if (MainApp.MainUtils.IsDebugOpen() == false)
            {
                if (m_IsCheckWebTime)
                {
                    callBack?.Invoke();
                    return;
                }
            }
            else
            {
                callBack?.Invoke();
                return;
            }
          
            Debug.Log("CheckWebTime Begin");
            m_IsCheckWebTime = true;
            m_Global.StartCoroutine(DateTimeUtil.GetWebUnixTimeAsyn(() => {
                // When the web check reports CHANGE_TIME, a TimeErrorUI opens whose action quits
                // the application, and the callback is never invoked on that path.
                if (DateTimeUtil.CheckWebTime() == CheckNetTypeConstVal.CHANGE_TIME)
                {
                    TimeErrorUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.TimeErrorUI) as TimeErrorUI;
                    ui.Init(() => { 
                        Debug.Log("CheckWebTime while"); 
                        Application.Quit(); 
                    }, 1286);
                    m_IsCheckWebTime = false;
                    Debug.LogError("Player Change Time");
                }
                else
                {
                    m_IsCheckWebTime = false;
                    Debug.Log("CheckWebTime End");
                    callBack?.Invoke();
                }
            }));
        }

        void EnterGame()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.LoginUI);
            // A FirstEnterGame value above 0 means the player has entered before, so they go
            // straight to the main scene.
            if (Global.gApp.gSystemMgr.gMiscMgr.GetIntVal(GameConstVal.FirstEnterGame, 0) > 0)
            {
                Global.gApp.gGameCtrl.ChangeToMainScene();
            }
            else
            {
                //第一次默认增加给的钱
                var datecfg = Global.gApp.gGameData.GeneralConfigData.Get(1019);
                // contents is read as id/count pairs. For example, {"1","100","2","5"} adds item 1
                // ×100 and item 2 ×5.
                for(int i =0; i < datecfg.contents.Length; i += 2)
                {
                    string itemId = datecfg.contents[i];
                    string itemCount = datecfg.contents[i + 1];
                    var itemDto = DYItemDTO.GetItemDto(int.Parse(itemId), double.Parse(itemCount), 26);
                    Global.gApp.gGameItemFactory.AddItem(itemDto);
                }
                // Marked only after the starting items are added, so the next entry goes to the
                // main scene. A first-time player is sent into the first pass battle instead.
                Global.gApp.gSystemMgr.gMiscMgr.SetIntVal(GameConstVal.FirstEnterGame, 1);

                Global.gApp.gSystemMgr.gPassMgr.StarBattle(DYPassMgr.FirstPass, 0);
            }
        }

        /// <summary>
        /// Binds fields to fixed child paths under the persistent root. gGlobal and gAudioSource
        /// both come from the same "Global" child.
        /// </summary>
        void InitNode(GameObject keepNode)
        {
            gKeepNode = keepNode;
            gRoleNode = keepNode.transform.Find("RoleNode").gameObject;
            gGlobal = keepNode.transform.Find("Global").GetComponent<Global>();
            gCamCompt = keepNode.transform.Find("CameraNode/ShakeNode/CameraCtrlNode").GetComponent<AutoCam>();
            gCamAnimNode = keepNode.transform.Find("CameraNode/ShakeNode/CameraCtrlNode/AnimNode");
            gShakeCompt = keepNode.transform.Find("CameraNode/ShakeNode").GetComponent<ShakecameraControl>();
            gUICamera = keepNode.transform.Find("CameraNode/UICamera").gameObject;
            gUICameraCmpt = gUICamera.GetComponent<Camera>();
            gMapNode = keepNode.transform.Find("MapNode").gameObject;
            gBulletNode = keepNode.transform.Find("BulletNode").gameObject;
            gAudioSource = keepNode.transform.Find("Global").GetComponent<AudioSourceController>();
            gLightCompt = keepNode.transform.Find("DireLight").GetComponent<Light>();
        }



        public void DUpdate(float dt)
        {
            if (m_InitSucess)
            {
                // These null checks guard the two fields, but gSystemMgr is called without a check
                // once init has succeeded.
                if (gGameAdapter != null)
                {
                    gGameAdapter.DUpdate();
                }
                if (gGameCtrl != null)
                {
                    gGameCtrl.DUpdate(dt);
                }
                gSystemMgr.DUpdate(dt);
            }

            // Ticked even before init succeeds, so startup timers such as the SDK start and the
            // failure popups can fire.
            if(gTimerMgr != null)
            {
                gTimerMgr.DUpdate(dt);
            }
        }

        /// <summary>
        /// 删除战士和子弹
        /// </summary>
        public void DestroyFightNode()
        {
            // Each node is replaced by a fresh empty one with the same name under the root. The
            // field is reassigned before the old node is removed, so it never holds a destroyed
            // object. SetActive(false) hides the old node at once, since Unity runs Destroy at the
            // end of the frame.
            if (gKeepNode == null) return;

            GameObject oldBulletNode = Global.gApp.gBulletNode;
            GameObject newBulletNode = new GameObject();
            newBulletNode.transform.SetParent(gKeepNode.transform, false);
            newBulletNode.name = "BulletNode";
            Global.gApp.gBulletNode = newBulletNode;
            if (oldBulletNode != null)
            {
                oldBulletNode.SetActive(false);
                GameObject.Destroy(oldBulletNode);
            }


            GameObject oldRoleNode = Global.gApp.gRoleNode;
            GameObject newRoleNode = new GameObject();
            newRoleNode.transform.SetParent(gKeepNode.transform, false);
            newRoleNode.name = "RoleNode";
            Global.gApp.gRoleNode = newRoleNode;
            if (oldRoleNode != null)
            {
                oldRoleNode.SetActive(false);
                GameObject.Destroy(oldRoleNode);
            }
        }
        /// <summary>
        /// 进入后台
        /// </summary>
        /// <param name="focus"></param>
        public void OnApplicationFocus(bool focus)
        {
            if (gSystemMgr != null)
            {
                gSystemMgr.OnApplicationFocus(focus);
            }
        }

        public void OnDestroy()
        {
            gGameData = null;
            // Only gGameData is dropped here; the resource manager is told to release its own
            // state.
            gResMgr.OnDestroy();
        }

        public double DoubleParse(string val)
        {
            // The invariant culture makes "1.5" parse the same on every device locale. Bad input
            // throws.
            return double.Parse(val, CultureInfo.InvariantCulture);
        }

        public bool TryDoubleParse(string val, out double vald)
        {
            vald = 0;
            // Accepts thousands separators, so "1,234.5" gives 1234.5. On failure it returns false
            // and vald stays 0.
            return double.TryParse(val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out vald);
        }

        public float FloatParse(string val)
        {
            return float.Parse(val, CultureInfo.InvariantCulture);
        }

        public bool TryFloatParse(string val, out float valf)
        {
            valf = 0;
            // Same rules as TryDoubleParse but yields a float.
            return float.TryParse(val, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out valf);
        }

        public int IntParse(string val)
        {
            return int.Parse(val, CultureInfo.InvariantCulture);
        }

        public bool TryIntParse(string val, out int vali)
        {
            vali = 0;
            // NumberStyles.Integer allows no thousands separators, so "1,000" returns false while
            // "-42" succeeds.
            return int.TryParse(val, NumberStyles.Integer, CultureInfo.InvariantCulture, out vali);
        }

        private void InitSdk()
        {
            // A single 0.1-second timer delays the SDK start. Its two callback arguments are
            // ignored.
            this.gTimerMgr.AddTimer(0.1f, 1, (a, b) =>
            {
                Global.Log("Start Init SDK  ==== 222");
                this.gSdkMgr.InitSdk();
            });
        }

        public void LoginSucess()
        {
            Global.Log("======LoginSucess= Start SyncData========");

            // A successful login continues the chain with a data sync, whose result arrives
            // through SyncDataSucess or SyncDataFailed.
            this.gSystemMgr.SyncData();
        }

        public void LoginFailure()
        {
            Global.Log("======LoginFailure= Retry =======");

            var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ConfirmNetUI) as ConfirmNetUI;
            // Shows the network confirm dialog set up for a login retry.
            ui.CfgLoginAct();
        }

        public void LogoutSucess()
        {
            Global.Log("======LogoutSucess= to LoginScene =======");
            Global.gApp.gSystemMgr.gAccountMgr.ClearLocalData();
            Global.gApp.gGameCtrl.ChangeToLoginScene(false);
        }

        public void SyncDataFailed()
        {
            // The failure dialog is opened on the next 0.1-second timer rather than inside the
            // failure callback.
            Global.gApp.gTimerMgr.AddTimer(0.1f, 1, (a, b) =>
            {
                this.gUiMgr.OpenUI(DYUICfg.SyncDataFailedUI);
            });
        }

        public void SyncDataSucess()
        {
            Global.Log("======SyncDataSucess= StartEnterGame  =======");

            this.gSystemMgr.CheckGameVersion();
        }

        public void CheckGameVersionFailed(string externtips)
        {
            Global.gApp.gTimerMgr.AddTimer(0.1f, 1, (a, b) =>
            {
                UpAppUI ui = this.gUiMgr.OpenUI(DYUICfg.UpAppUI) as UpAppUI;
                if (ui != null)
                {
                    // Appends the extra text to the dialog's existing confirm text rather than
                    // replacing it.
                    ui.confirmtxt.text.text = ui.confirmtxt.text.text + externtips;
                }
            });
        }

        public void CheckGameVersionSucess()
        {
            Global.Log("======CheckGameVersionSucess= StartEnterGame  =======");

            // InitData enables updates and enters the game before the forced data update is
            // requested.
            this.InitData();

            this.gSystemMgr.ForceUpdateData();
        }
    }

}
