/*
 * Shows one row of a mail list. Init stores the mail, wires the row button, fills in title, read
 * state, reward marker and time left, and adds one icon per reward that has an item config.
 * Clicking opens the detail view and hands it OnGetReward. That handler claims the rewards through
 * the mail manager, shows a reward popup when items come back and redraws the row.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


namespace MELVILIX
{
    public class MailUI_mailitem : DYBaseResUI
    {
        [SerializeField]
        private RectTransform_Image_Container m_img_haveRead;
        [SerializeField]
        private RectTransform_Image_Container m_closeMail;
        [SerializeField]
        private RectTransform_Image_Container m_openMail;
        [SerializeField]
        private RectTransform_Text_Container m_Title;
        [SerializeField]
        private RectTransform_Container m_RewardNode;
        [SerializeField]
        private RectTransform_Text_Container m_txt_expireDate;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn;
        [SerializeField]
        private RectTransform_Image_Container m_img_RP;

        /// <summary>
        /// Set by Init. Every other method reads it and assumes it is already set.
        /// </summary>
        public DYMailDTOItem MailDTOItem = null;

        public void Init(DYMailDTOItem mailDTOItem)
        {
            MailDTOItem = mailDTOItem;
            m_Btn.SetOnClick(OnShowDetails);

            FreshMailDetails();
            AddRewardNode();
        }

        private void OnShowDetails()
        {
            MailUIDetails details = Global.gApp.gUiMgr.OpenUI(DYUICfg.MailUIDetails) as MailUIDetails;
            details.InitData(MailDTOItem, OnGetReward);

            // Redraws the row right after the detail view opens.
            FreshMailDetails();
        }

        public void FreshMailDetails()
        {
            m_Title.text.text = MailDTOItem.GetTitle();
            // A readTag above 0 shows the open-mail icon and the read marker. A rewardTag of 0
            // shows the red point.
            var haveRead = MailDTOItem.readTag > 0;
            m_closeMail.gameObject.SetActive(!haveRead);
            m_openMail.gameObject.SetActive(haveRead);
            m_img_haveRead.gameObject.SetActive(haveRead);
            m_img_RP.gameObject.SetActive(MailDTOItem.rewardTag == 0);

            // Remaining time is endTime minus the current time from GetMills, floored at 0. For
            // example, endTime 1,000,000 with now 1,200,000 gives -200,000, which is shown as 0.
            var timeSpan = MailDTOItem.endTime - DateTimeUtil.GetMills(DateTime.Now);
            if (timeSpan < 0)
                timeSpan = 0;
            m_txt_expireDate.text.text = Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeSpan);
        }

        private void AddRewardNode()
        {
            // A reward whose id has no item config is skipped and gets no icon.
            foreach(var itemreward in MailDTOItem.attachReward)
            {
                int rewardid = itemreward.GetRewardId();
                var itemdata = Global.gApp.gGameData.ItemDataN.Get(rewardid);
                if (itemdata != null)
                {
                    var itemnode = DYUIResCfg.GetItemIconNode(m_RewardNode.rectTransform);
                    itemnode.Init(rewardid, itemreward.rewardNum);
                }
            }
        }

        private void OnGetReward()
        {
            var __items = Global.gApp.gSystemMgr.gMailMgr.OnGetReward(MailDTOItem);

            // A null result leaves the row unchanged. An empty list redraws the row without
            // opening the popup.
            if (__items != null)
            {
                if (__items.Count > 0)
                {
                    var ItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                    ItemUI.ShowReward(__items, null, 2006);
                }

                FreshMailDetails();
            }
        }

        /// <summary>
        /// Read-only access to the serialized UI containers.
        /// </summary>
        public RectTransform_Image_Container img_haveRead { get { return m_img_haveRead; } }
        public RectTransform_Image_Container closeMail { get { return m_closeMail; } }
        public RectTransform_Image_Container openMail { get { return m_openMail; } }
        public RectTransform_Text_Container Title { get { return m_Title; } }
        public RectTransform_Container RewardNode { get { return m_RewardNode; } }
        public RectTransform_Text_Container txt_expireDate { get { return m_txt_expireDate; } }
        public RectTransform_Button_Image_Container Btn { get { return m_Btn; } }
        public RectTransform_Image_Container img_RP { get { return m_img_RP; } }
    }
}
