/*
 * Item view for one boss-reward entry. Init binds it to the owning window and the entry, and fills
 * in the icon and title. Clicking its background reports it to the window's SetSelectItems, which
 * then calls SetSelect to toggle the choose1 marker.
 */
using DYProto;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class BattleBuff_bossUI_BuffItem : DYBaseResUI
    {
        private BattleBuff_bossUI m_BattleBuffUI;
		
		[SerializeField]
        private RectTransform_Button_Image_Container m_Bg;
		
		[SerializeField]
        private RectTransform_Container m_level4;
		
		[SerializeField]
        private RectTransform_Image_Container m_choose1;
		
		[SerializeField]
        private RectTransform_Image_Container m_SlotMachine;
		
		[SerializeField]
        private RectTransform_Image_Container m_SkillIcon;
		
		[SerializeField]
        private RectTransform_Container m_bossTome;
		
		[SerializeField]
        private RectTransform_Text_Container m_txt_boss;
        /// <summary>
        /// The entry this view shows. The window reads it to fill the tips and to mark the entry
        /// used.
        /// </summary>
        public DYCiTiaoItemData CiTiaoItemData { get; set; }

        public void Init(BattleBuff_bossUI battleBuffUI, DYCiTiaoItemData ciTiaoItemData)
        {
            m_BattleBuffUI = battleBuffUI;
            CiTiaoItemData = ciTiaoItemData;

            // The view starts unselected. The window turns the marker on through SetSelect.
            m_choose1.gameObject.SetActive(false);
            m_SkillIcon.image.sprite = LoadSprite(ciTiaoItemData.CitiaoItem.citiaoIcon);
            m_txt_boss.SetText(Global.gApp.gGameData.GetTipsInCurLanguage (ciTiaoItemData.CitiaoItem.citiaoTips));
            // Removing the handler first keeps a single OnSelect handler when a pooled view is
            // initialised again.
            m_Bg.button.onClick.RemoveListener(OnSelect);
            m_Bg.button.onClick.AddListener(OnSelect);
        }

        private void OnSelect()
        {
            m_BattleBuffUI.SetSelectItems(this);
        }

        public void SetSelect(bool select)
        {
            m_choose1.gameObject.SetActive(select);
        }

        public void ShowCiTiaoInfo(int citiaoLv)
        {
        }

        #region Collect By SingleUIInnerPrefabHelper

        #region Collect Value
        public RectTransform_Button_Image_Container Bg { get { return m_Bg; } }
        public RectTransform_Container level4 { get { return m_level4; } }
        public RectTransform_Image_Container choose1 { get { return m_choose1; } }
        public RectTransform_Image_Container SlotMachine { get { return m_SlotMachine; } }
        public RectTransform_Image_Container SkillIcon { get { return m_SkillIcon; } }
        public RectTransform_Container bossTome { get { return m_bossTome; } }
        public RectTransform_Text_Container txt_boss { get { return m_txt_boss; } }
        #endregion

        #endregion
    }
}
