/*
 * One row in the upgrade window that compares how many of an item the player has with how many are
 * required. InitUiByItem stores the owning window, item id and required count, fills the icon and
 * name, then calls UpdateItemCount. UpdateItemCount can be called again later to refresh the bar,
 * the text and the go/OK marks. The go button opens the item description for this item and the
 * required count.
 */
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX
{
    public class CampUpgradeUI_itemNode : DYBaseResUI
    {
        [SerializeField]
        private RectTransform_Image_Container m_resicon;

        [SerializeField]
        private RectTransform_Image_Container m_img_itemPro;

        [SerializeField]
        private RectTransform_Image_Container m_img_itemProF;

        [SerializeField]
        private RectTransform_Text_Container m_txt_itemPro;

        [SerializeField]
        private RectTransform_Text_Container m_txt_itemName;

        [SerializeField]
        private RectTransform_Button_Image_Container m_img_itemGo;

        [SerializeField]
        private RectTransform_Image_Container m_img_itemOK;

        int m_ItemId;
        /// <summary>
        /// Required count; UpdateItemCount treats a current count equal to it as complete.
        /// </summary>
        double m_ItemCount;

        DYCampsiteQuestsCfgItem m_QuestsItem;

        CampUpgradeUI m_CampUpgradeUI;

        public RectTransform_Image_Container resicon => this.m_resicon;

        public RectTransform_Image_Container img_itemPro => this.m_img_itemPro;

        public RectTransform_Image_Container img_itemProF => this.m_img_itemProF;

        public RectTransform_Text_Container txt_itemPro => this.m_txt_itemPro;

        public RectTransform_Text_Container txt_itemName => this.m_txt_itemName;

        public RectTransform_Button_Image_Container img_itemGo => this.m_img_itemGo;

        public RectTransform_Image_Container img_itemOK => this.m_img_itemOK;

        public void InitUiByItem(CampUpgradeUI ui, int itemId, double itemCount)
        {
            m_CampUpgradeUI = ui;
            m_ItemId = itemId;
            m_ItemCount = itemCount;

            DYItemItem dYItemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            string resIcon = DYUIResCfg.GetWeaponIcon(dYItemItem);
            m_resicon.SetActive(true);
            // The sprite is loaded through the owning window's LoadSprite.
            m_resicon.SetSprite(ui.LoadSprite(resIcon));

            m_txt_itemName.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(dYItemItem.name));

            UpdateItemCount();

            gameObject.SetActive(true);
            transform.SetAsLastSibling();

            // Earlier listeners are cleared first, so a reused row does not run OnQuestGoBtn
            // several times per click.
            m_img_itemGo.button.onClick.RemoveAllListeners();
            m_img_itemGo.SetOnClick(OnQuestGoBtn);
        }

        public void UpdateItemCount()
        {
            double curCount = Global.gApp.gGameItemFactory.GetItemCount(m_ItemId);

            // The unfinished bar and the go button show only while curCount < m_ItemCount, and the
            // full bar and the OK mark show otherwise, so exactly one of each pair is active.
            m_img_itemPro.SetFillAmount(curCount, m_ItemCount);
            m_img_itemPro.SetActive(curCount < m_ItemCount);
            m_img_itemProF.SetActive(curCount >= m_ItemCount);
            m_txt_itemPro.SetTextColor(curCount >= m_ItemCount ? DYColorUtil.Common : DYColorUtil.RedColor);
            // Tip 5004 is used as a format string and receives the formatted current and required
            // counts as arguments 0 and 1.
            m_txt_itemPro.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5004), UiTools.FormateMoney(curCount), UiTools.FormateMoney(m_ItemCount)));
            m_img_itemGo.gameObject.SetActive(curCount < m_ItemCount);
            m_img_itemOK.gameObject.SetActive(curCount >= m_ItemCount);
        }


        void OnQuestGoBtn()
        {
            (Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI).ShowDes(m_ItemId, m_ItemCount);
        }
    }
}
