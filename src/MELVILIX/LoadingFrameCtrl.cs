/*
 * Runs the three transitions out of the loading scene, to main, login or fight, each in the same
 * order. It opens LoadingUI and loads the target scene through a LoadingCoroutine added to the
 * persistent node. That coroutine's callback adds another one to unload the loading scene. Finally
 * it closes LoadingUI and lets gGameCtrl finish the switch. Each step attaches a new
 * LoadingCoroutine component rather than reusing one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class LoadingFrameCtrl : FrameCtrl
    {
        private DYPassInfo m_BattleInfo;
        public LoadingFrameCtrl(BaseScene scene, RenderMgr renderMgr = null) : base(scene, renderMgr) { }
        public void ChangeToMainScene()
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.LoadingUI,null);
            Global.gApp.gKeepNode.AddComponent<LoadingCoroutine>().LoadScene("MainScene", LoadCitySceneCompeleted);                                
        }
        void LoadCitySceneCompeleted()
        {           
            Global.gApp.gKeepNode.AddComponent<LoadingCoroutine>().UnLoadLoadingScene(UnLoadLoadingSceneCompeletedToCityScene);
        }
        void UnLoadLoadingSceneCompeletedToCityScene()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.LoadingUI);
            Global.gApp.gGameCtrl.ChangeToCitySceneFormLoading();
        }


        public void ChangeToLoginScene()
        {
            // The as-cast gives null if the opened UI is not a LoadingUI, so tips are hidden only
            // when it is one.
            LoadingUI loadingUI= Global.gApp.gUiMgr.OpenUI(DYUICfg.LoadingUI, null) as LoadingUI;
            if (loadingUI != null)
            {
                loadingUI.HidTips();
            }                       
            Global.gApp.gKeepNode.AddComponent<LoadingCoroutine>().LoadScene("LoginScene", LoadLoginSceneCompeleted);
        }

        void LoadLoginSceneCompeleted()
        {
            Global.gApp.gKeepNode.AddComponent<LoadingCoroutine>().UnLoadLoadingScene(UnLoadLoadingSceneCompeletedToLoginScene);
        }
        void UnLoadLoadingSceneCompeletedToLoginScene()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.LoadingUI); 
            Global.gApp.gGameCtrl.ChangeToLoginSceneFormLoading();        
        }

        public void ChangeFightScene(DYPassInfo enterPassInfo)
        {
            Global.gApp.gUiMgr.OpenUI(DYUICfg.LoadingUI, null);
            // Kept until the last callback passes it to ChangeToFightSceneFormLoading; a second
            // call before then replaces it.
            m_BattleInfo = enterPassInfo;
            // Unlike the other two flows, the scene name comes from the pass data rather than a
            // fixed string.
            Global.gApp.gKeepNode.AddComponent<LoadingCoroutine>().LoadScene(enterPassInfo.PassItem.scene, LoadBattleSceneCompeleted);
        }

        void LoadBattleSceneCompeleted()
        {
            Global.gApp.gKeepNode.AddComponent<LoadingCoroutine>().UnLoadLoadingScene(UnLoadLoadingSceneCompeletedToBattleScene);
        }
        void UnLoadLoadingSceneCompeletedToBattleScene()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.LoadingUI);
            Global.gApp.gGameCtrl.ChangeToFightSceneFormLoading(m_BattleInfo);
        }
        public override void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
