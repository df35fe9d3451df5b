/*
 * One quest row in the upgrade window. InitUiByQuest looks up the quest config by id and gets the
 * description, progress fill and progress text from the filter factory. It then shows either the
 * unfinished pair (bar and go button) or the finished pair (full bar and OK mark), depending on
 * the quest state. The go button jumps to the quest's page and closes the owning CampUpgradeUI
 * when the jump succeeds.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class CampUpgradeUI_questNode : DYBaseResUI
    {
        [SerializeField]
        private RectTransform_Image_Container m_questicon;

        [SerializeField]
        private RectTransform_Image_Container m_img_questPro;

        [SerializeField]
        private RectTransform_Image_Container m_img_questProF;

        [SerializeField]
        private RectTransform_Text_Container m_txt_questPro;

        [SerializeField]
        private RectTransform_Text_Container m_txt_questName;

        [SerializeField]
        private RectTransform_Button_Image_Container m_img_questGo;

        [SerializeField]
        private RectTransform_Image_Container m_img_questOK;

        /// <summary>
        /// Condition values passed to GenerateQuestRenderInfo; only index 0 is written, with the
        /// quest's current value, and the same array is reused on every call.
        /// </summary>
        private float[] m_CurCondition = new float[5];

        DYCampsiteQuestsCfgItem m_QuestsItem;

        CampUpgradeUI m_CampUpgradeUI;

        public RectTransform_Image_Container questicon => this.m_questicon;

        public RectTransform_Image_Container img_questPro => this.m_img_questPro;

        public RectTransform_Image_Container img_questProF => this.m_img_questProF;

        public RectTransform_Text_Container txt_questPro => this.m_txt_questPro;

        public RectTransform_Text_Container txt_questName => this.m_txt_questName;

        public RectTransform_Button_Image_Container img_questGo => this.m_img_questGo;

        public RectTransform_Image_Container img_questOK => this.m_img_questOK;

        public void InitUiByQuest(CampUpgradeUI ui, DYCampsiteQuest campsiteQuest)
        {
            m_QuestsItem = Global.gApp.gGameData.CampsiteQuestsCfg.Get(campsiteQuest.Id);
            if (m_QuestsItem == null)
            {
                // An unknown quest id leaves the row as it was, including its visibility, owner
                // and click handler.
                return;
            }

            m_CampUpgradeUI = ui;
            txt_questName.SetText(Global.gApp.gFilterFactory.GetUnFinishTips(m_QuestsItem.condition, m_QuestsItem.desc));

            m_CurCondition[0] = campsiteQuest.Cur;
            CommonQuestData questRenderInfo = Global.gApp.gFilterFactory.GenerateQuestRenderInfo(m_QuestsItem.condition, m_CurCondition);

            m_questicon.SetActive(true);

            m_img_questPro.image.fillAmount = (float)questRenderInfo.GetProgress();
            // A state that is neither UnFinished nor Finished hides all four markers.
            m_img_questPro.gameObject.SetActive(campsiteQuest.State == MELVILIX.DataMgr.CampsiteQuestState.UnFinished);
            m_img_questProF.gameObject.SetActive(campsiteQuest.State == MELVILIX.DataMgr.CampsiteQuestState.Finished);
            m_img_questGo.gameObject.SetActive(campsiteQuest.State == MELVILIX.DataMgr.CampsiteQuestState.UnFinished);
            m_img_questOK.gameObject.SetActive(campsiteQuest.State == MELVILIX.DataMgr.CampsiteQuestState.Finished);
            m_txt_questPro.SetText(questRenderInfo.GetProgressStr());
            // The text is red in every state except Finished.
            m_txt_questPro.SetTextColor(campsiteQuest.State == MELVILIX.DataMgr.CampsiteQuestState.Finished ? DYColorUtil.Common : DYColorUtil.RedColor);

            gameObject.SetActive(true);
            transform.SetAsLastSibling();

            // Old listeners are cleared so repeated InitUiByQuest calls do not stack handlers.
            m_img_questGo.button.onClick.RemoveAllListeners();
            m_img_questGo.SetOnClick(OnQuestGoBtn);
        }

        void OnQuestGoBtn()
        {
            // The owner closes only when DirectTo reports success.
            if (Global.gApp.gSystemMgr.DirectTo((int)m_QuestsItem.jumpPageID))
            {
                m_CampUpgradeUI.TouchClose();
            }
        }
    }
}
