/*
 * Pauses the current battle while this overlay is open. Init turns off the AI search pick-up state
 * and calls Pause. Update sends any touch to TouchClose, and CloseUI runs the base close, then
 * Resume, then turns experience-drop listening back on.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// 文件名:BattleControlGuid.cs
    /// 功 能:暂停UI
    /// </summary>
    public class BattleControlGuid : DYBaseUI
    {
        //点击恢复
        [SerializeField] private RectTransform_Button_Image_Container m_MaskBtn;


	    public RectTransform_Button_Image_Container MaskBtn => m_MaskBtn;

		#region 界面打开时的处理逻辑

	    protected override void OnReleaseList()
		{}

	    public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            Global.gApp.CurBattleScene.PlayerMgr.AISearchUtils.SetCanPickPropState(false);
            Global.gApp.CurBattleScene.Pause();
            base.ChangeLanguage();
        }

        #endregion

        void Update()
        {
            // This is polled every frame, so the first touch after opening dismisses the overlay.
            if (Global.GetTouchCount() > 0)
            {
                TouchClose();
            }
        }

        protected override void CloseUI()
        {
            base.CloseUI();
            Global.gApp.CurBattleScene.Resume();
            Global.gApp.CurBattleScene.PassInfo.ListenDropExp(true);
        }
    }
}
