/*
 * Shows one mail's title, content and reward icons, marks the mail read, and keeps a claim
 * callback that runs at most once. InitData must be called after Init. It stores the callback only
 * when rewardTag is 0, and otherwise greys the claim button. The claim button closes the window
 * and runs the callback. Closing by other means runs it only when the mail has no attachments.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX {
	public class MailUIDetails : DYBaseUI {
        
        public override void Init(string name, WndUICfg info) {
            base.Init(name, info);
            m_btn_mailClose.SetOnClick(TouchClose);
            ChangeLanguage();
        }

        /// <summary>
        /// Set to null after each invocation, so the claim callback fires at most once per
        /// InitData.
        /// </summary>
        private System.Action m_ClamAction;
        private DYMailDTOItem m_MailDTOItem;
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="mailDTOItem"></param>
        /// <param name="clamAction">执行领取奖励函数</param>
        public void InitData(DYMailDTOItem mailDTOItem, Action clamAction) {
	        m_MailDTOItem = mailDTOItem;
	        // Opening the details counts as reading, whatever the user does next.
	        Global.gApp.gSystemMgr.gMailMgr.SetMailRead(mailDTOItem); // 设置已读
	        //按钮事件监听
            m_btn_claim.SetOnClick(OnClam);
            // With rewardTag other than 0 the callback is never stored, so neither claim nor close
            // will invoke it.
            if (mailDTOItem.rewardTag == 0) {//没有被领取
	            m_ClamAction = clamAction;
            }
            else {
	            m_btn_claim.image.SetGray(true);
            }
	        // The first reward whose item row has showtype ChargeItem. When one is found, its pay
	        // description replaces the mail's own content.
	        DYItemItem TabItem = null;

	        // With no attachments the claim button is hidden, and TouchClose becomes the only path
	        // that runs the callback.
	        m_btn_claim.gameObject.SetActive(mailDTOItem.attachReward.Count > 0);
	        foreach (var rewardItem in mailDTOItem.attachReward) {
		        int itemId = rewardItem.GetRewardId();
		        DYItemItem tabItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
		        if (tabItem != null) {
			        // One icon node is added under rewardsNode for each reward whose item id has a
			        // table row. Rewards without a row get no icon.
			        DYUIResCfg.GetItemIconNode(m_rewardsNode.rectTransform).Init(itemId, rewardItem.rewardNum);
			        if (TabItem == null && tabItem.showtype == DYItemTypeConstVal.ChargeItem) {
				        TabItem = tabItem;
			        }
		        }
	        }
	        
	        m_txt_mailTitle.text.text = mailDTOItem.GetTitle();
	        if (TabItem == null) {
		        m_txt_mailContent.text.text = mailDTOItem.GetContent();
		        return;
	        }
	        // Each param value is converted to a pay id, and the first one with a pay-table row
	        // supplies the localized text. If none matches, the content text is not set here.
	        foreach (var item in TabItem.param) {
		        int payId = EZMath.IDFloatToInt(item);
				DYFF_PayItem payItem = Global.gApp.gGameData.FF_PayData.Get(payId);
				if (payItem != null) {
					m_txt_mailContent.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(payItem.desc);
					return;
				}
	        }
        }

        /// <summary>
        /// The override adds the callback check on top of the base close. The mail must exist, have
        /// zero attachments and still hold a callback.
        /// </summary>
        public override void TouchClose() {
	        base.TouchClose();
	        if (m_MailDTOItem != null && m_MailDTOItem.attachReward.Count == 0 && m_ClamAction != null) {
		        m_ClamAction();
		        m_ClamAction = null;
	        }
        }

        private void OnClam() {
	        // This calls base.TouchClose, so the override's attachment check is bypassed and a
	        // claim runs whenever a callback is held.
	        base.TouchClose();
	        if (m_ClamAction != null) {
		        m_ClamAction();
				m_ClamAction = null;
	        }
        }
		
		#region RectTransform Define Value
        [SerializeField]
        private RectTransform_Text_Container m_txt_title;
        public RectTransform_Text_Container txt_title => m_txt_title;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_mailClose;
        public RectTransform_Button_Image_Container btn_mailClose => m_btn_mailClose;
        [SerializeField]
        private RectTransform_Text_Container m_txt_mailTitle;
        public RectTransform_Text_Container txt_mailTitle => m_txt_mailTitle;
        [SerializeField]
        private RectTransform_Text_Container m_txt_mailContent;
        public RectTransform_Text_Container txt_mailContent => m_txt_mailContent;
        [SerializeField]
        private RectTransform_Container m_rewardsNode;
        public RectTransform_Container rewardsNode => m_rewardsNode;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_claim;
        public RectTransform_Button_Image_Container btn_claim => m_btn_claim;
        #endregion

        /// <summary>
        /// No pooled items to release.
        /// </summary>
        protected override void OnReleaseList() {

		}
	}
}
