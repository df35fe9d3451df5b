/*
 * Main scene. CacheAndOpenUI opens the common UI on its Main page, and OnDestroy skips the base
 * teardown.
 */
using UnityEngine;

namespace MELVILIX
{
    public class MainScene : BaseScene
    {
        public MainScene() { }

        public override void Init()
        {
            base.Init();
        }

        public void CacheAndOpenUI()
        {
            CommonUI common = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonUI, null) as CommonUI;
            // Null-conditional because the as-cast gives null when the opened UI is not a
            // CommonUI.
            common?.SetCurPage(CommonMenuEnum.Main);
        }

        public override void OnDestroy()
        {
          
        }
    }

}
