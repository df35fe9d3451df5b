/*
 * Lets the player redeem a gift code. The typed code is lowercased and rejected with tip 1275 if
 * the misc store already holds it as a key. Otherwise it is matched against a range of general
 * config entries. On a match, the code is recorded as used, its config contents become item
 * rewards shown in a popup, and the window closes. A code with no match shows tip 1274.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{

    public class GiftCodeUI : DYBaseUI
    {

        [SerializeField] RectTransform_Button_Image_Container m_Close = null;
        [SerializeField] RectTransform_InputField_Image_Container m_enter = null;
        [SerializeField] RectTransform_Button_Image_Container m_CancelBtn = null;
        [SerializeField] RectTransform_Button_Image_Container m_ConvertBtn = null;

        public RectTransform_Button_Image_Container Close { get { return m_Close; } }
        public RectTransform_InputField_Image_Container enter { get { return m_enter; } }
        public RectTransform_Button_Image_Container CancelBtn { get { return m_CancelBtn; } }
        public RectTransform_Button_Image_Container ConvertBtn { get { return m_ConvertBtn; } }

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);

            m_Close.button.onClick.AddListener(OnCancel);
            m_CancelBtn.button.onClick.AddListener(OnCancel);
            m_ConvertBtn.button.onClick.AddListener(OnConfirm);

        }


        void OnCancel()
        {
            TouchClose();
        }

        void OnConfirm()
        {
            // Lowercasing here and on the config content makes matching case-insensitive. The
            // lowercased code is also the key that marks redemption, so typing the same code in
            // different case cannot redeem it twice.
            string code = m_enter.inputField.text.ToLower();
            if (Global.gApp.gSystemMgr.gMiscMgr.HasKey(code))
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1275);
                return;
            }
            DYGeneralConfigItem item = GetCodeItem(code);
            if (item != null)
            {
                // The code is marked as used before items are granted, so the HasKey check above
                // blocks any later attempt.
                Global.gApp.gSystemMgr.gMiscMgr.SetVal(code, "1");

                string[] str = item.contents;
                List<DYItemDTO> dtolist = new List<DYItemDTO>();
                // contents is read as id/amount pairs, stepping by two. For example, {"5","100"}
                // yields item 5 with amount DropGoldCount(5, 100).
                for (int i = 0; i < str.Length; i += 2)
                {
                    int id = Global.gApp.IntParse(str[i]);
                    var num = Global.gApp.DoubleParse(str[i + 1]);
                    var item1 = DYItemDTO.CreateItemDto(id, DataMgr.DYDropMgr.DropGoldCount(id, num), DYBehaviorTypeConstVal.GiftCode);
                    Global.gApp.gGameItemFactory.AddItem(item1, dtolist);
                }
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                ui.ShowReward(dtolist, null, 2006);

                TouchClose();

            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1274);

            }
        }

        /// <summary>
        /// Scans config ids from GIFTCODE_START to GIFTCODE_END inclusive and returns the first
        /// entry whose lowercased content equals the code. Null or empty input returns null. The
        /// scan stops at the first missing id, so entries after a gap are never checked.
        /// </summary>
        DYGeneralConfigItem GetCodeItem(string giftCode)
        {
            if (string.IsNullOrEmpty(giftCode))
            {
                return null;
            }
            for (int i = DYGeneralConfigConstVal.GIFTCODE_START; i <= DYGeneralConfigConstVal.GIFTCODE_END; i++)
            {
                var item = Global.gApp.gGameData.GeneralConfigData.Get(i);
                if (item != null)
                {
                    if (item.content.ToLower().Equals(giftCode))
                    {
                        return item;
                    }
                }
                else
                {
                    return null;
                }
            }
            return null;

        }
        protected override void OnReleaseList()
        {
        }
    }

}
