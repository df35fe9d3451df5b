/*
 * A rename dialog for the player. Init stores the player data manager, runs the base setup and
 * language pass, then calls RefreshUi, which relies on that stored field. RefreshUi puts the
 * current name, or a random one when no name is stored, into the input field. It shows either the
 * free-rename tip or the price tip, and tints the price by whether the player can pay it.
 * OnCofirmBtn checks the trimmed input in order: empty, filtered, unchanged, then the item cost.
 * It calls ChangeName and closes the dialog only when that call returns true.
 */
using System;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.Events;

namespace MELVILIX
{
    public class ChangeNameUI : DYBaseUI
    {
        private DYPlayerDataMgr m_PlayerDataMgr;

        public override void Init(string name,WndUICfg info)
        {
            // The field must be assigned before RefreshUi runs below, because every read in
            // RefreshUi goes through it.
            m_PlayerDataMgr = Global.gApp.gSystemMgr.gPlayerDataMgr;
            base.Init(name, info);
            base.ChangeLanguage();
            RefreshUi();
        }
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            
            // The close button and the cancel button share TouchClose, so neither one saves the
            // input.
            m_Close.SetOnClick(TouchClose);
            m_CancelBtn.SetOnClick(TouchClose);
            m_CofirmBtn.SetOnClick(OnCofirmBtn);
            m__btn_random.SetOnClick(OnRandomName);
            
        }

        public void RefreshUi()
        {
            // An empty stored name means the player has never chosen one, so a random name from
            // the current font's name pool is offered instead of a blank field.
            if (m_PlayerDataMgr.Name.Equals(string.Empty))
            {
                m_enter.inputField.text = Global.gApp.gGameData.GetRandomNameByCurFont();
            }
            else
            {
                m_enter.inputField.text = m_PlayerDataMgr.Name;
            }
            //免费改名次数
            m_txt_freeTips.SetActive(m_PlayerDataMgr.RenameCount<=0);
            // The price tip is the exact opposite of the free tip above: RenameCount 0 shows only
            // the free tip, and 1 or more shows only the price tip.
            m_txt_priceTips.SetActive(m_PlayerDataMgr.RenameCount > 0);

            // The displayed price is the fixed class-level RenameItemCount, not a per-player
            // value.
            m_txt_priceTips.SetText(DYPlayerDataMgr.RenameItemCount);
            
            DYItemDTO itemDto = DYItemDTO.GetItemDto(DYPlayerDataMgr.RenameItemId,DYPlayerDataMgr.RenameItemCount,DYBehaviorTypeConstVal.ReName);
            // The price turns red when CanReduceItem reports that the cost can't be deducted. This
            // is only a visual hint; OnCofirmBtn checks the cost again before charging.
            m_txt_priceTips.text.color = Global.gApp.gGameItemFactory.CanReduceItem(itemDto)?DYColorUtil.Common :DYColorUtil.RedColor;
        }
        
        private void OnCofirmBtn()
        {
            // Trimming first means input made only of spaces becomes empty and is caught by the
            // next check with tip 1294.
            string changeName = m_enter.inputField.text.Trim();

            if (String.IsNullOrEmpty(changeName))
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1294);
                return;
            }
            
            if (String.IsNullOrWhiteSpace(changeName))
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1294);
                return;
            }

            // IsStFilter with argument 4 rejects the name with the same tip as empty input, so the
            // player can't tell the two cases apart.
            if (Global.gApp.gGameData.IsStFilter(changeName, 4))
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1294);
                return;
            }
            
            // Resubmitting the current name shows tip 1295 and returns before any cost check or
            // ChangeName call, so nothing is charged.
            if (m_PlayerDataMgr.Name.Equals(changeName))
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1295);
                return;
            }

            // The item cost is checked only when RenameCount is above 0. When the count is 0 or
            // below, the rename skips the cost check entirely.
            if (m_PlayerDataMgr.RenameCount > 0)
            {
                DYItemDTO itemDto = DYItemDTO.GetItemDto(DYPlayerDataMgr.RenameItemId,DYPlayerDataMgr.RenameItemCount,DYBehaviorTypeConstVal.ReName);
                if (Global.gApp.gGameItemFactory.CanReduceItem(itemDto)==false)
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1002);
                    return;
                }
            }
            // If ChangeName returns false, the dialog stays open with the typed name still in the
            // field.
            if (m_PlayerDataMgr.ChangeName(changeName))
            {
                TouchClose();
            }
        }

        private void OnRandomName()
        {
            m_enter.inputField.text = Global.gApp.gGameData.GetRandomNameByCurFont();
        }

        #region UI Element Declaration

        /// <summary>
        /// The serialized references below are assigned in the Unity inspector, and each one is
        /// exposed through a read-only property.
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;
        public RectTransform_Button_Image_Container Close
        { get { return m_Close; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_freeTips;
        public RectTransform_Text_Container txt_freeTips
        { get { return m_txt_freeTips; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_priceTips;
        public RectTransform_Text_Container txt_priceTips
        { get { return m_txt_priceTips; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_CancelBtn;
        public RectTransform_Button_Image_Container CancelBtn
        { get { return m_CancelBtn; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m_CofirmBtn;
        public RectTransform_Button_Image_Container CofirmBtn
        { get { return m_CofirmBtn; } }

        [SerializeField]
        private RectTransform_InputField_Image_Container m_enter;
        public RectTransform_InputField_Image_Container enter
        { get { return m_enter; } }

        [SerializeField]
        private RectTransform_Button_Image_Container m__btn_random;
        public RectTransform_Button_Image_Container _btn_random
        { get { return m__btn_random; } }
        #endregion

        #region 释放代码

        /// <summary>
        /// 释放列表数据
        /// </summary>
        protected override void OnReleaseList()
        {
        }
        #endregion
    }
}
