/*
 * Shows one daily pack entry. InitUI fills the fixed parts from a DYFF_DailyPackItem: discount,
 * hot tag, price, month-card bonus, title and reward icons. It then calls RefreshUI, which
 * switches between the purchasable look and the finished look using the daily pack manager's
 * state. AddOnClick points the free, pay and claim buttons at one shared handler, which claims a
 * free reward, starts a purchase or shows a tip, and points the month-card badge at the month-card
 * screen. InitUI has to run before any click, because every handler reads DailyPackItem.
 */
using MELVILIX.DataMgr;
using System;
using UnityEngine;
using UnityEngine.UI;


namespace MELVILIX
{
    public class DailyPackUI_pack : DYBaseResUI
    {
        //奖励弹窗回调
        private Action m_ShowReward;

        /// <summary>
        /// Config row this entry displays. It is set only by InitUI and read by every other method.
        /// </summary>
        public DYFF_DailyPackItem DailyPackItem { get; private set; }

        [SerializeField]
        private RectTransform_Text_Container m_txt_packTitle;

        [SerializeField]
        private RectTransform_Image_Container m_img_discount;

        [SerializeField]
        private RectTransform_Text_Container m_txt_discountNum;

        [SerializeField]
        private RectTransform_Image_Container m_img_hotTag;

        [SerializeField]
        private RectTransform_Container m_content;

        [SerializeField]
        private RectTransform_Text_Container m_txt_limit;

        [SerializeField]
        private RectTransform_Container m_priceNode;

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_freePack;

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_payPack;

        [SerializeField]
        private RectTransform_Text_Container m_txt_packPrice;

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_claim;

        [SerializeField]
        private RectTransform_Image_Container m_img_done;

        [SerializeField]
        private RectTransform_Image_Container m_RP;

        [SerializeField]
        private RectTransform_Button_Image_Container m_monthcardNode;

        [SerializeField]
        private RectTransform_Text_Container m_additionNode;

        /// <summary>
        /// 初始化UI
        /// </summary>
        /// <param name="dailyPackItem"></param>
        public void InitUI(DYFF_DailyPackItem dailyPackItem)
        {
            DailyPackItem = dailyPackItem;
            // A discount of 0 hides the badge. Any other value is used as a tips id and looked up
            // as localized text, not printed as a number.
            if (DailyPackItem.discount != 0)
            {
                m_img_discount.gameObject.SetActive(true);
                m_txt_discountNum.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(DailyPackItem.discount);
            }
            else
            {
                m_img_discount.gameObject.SetActive(false);
            }

            // Only a hotLogo of exactly 1 shows the tag.
            m_img_hotTag.gameObject.SetActive(DailyPackItem.hotLogo == 1);

            // getType 0 and -1 show no price. Other types fetch the store price string for payID
            // from the charge SDK.
            if (DailyPackItem.getType != 0 && DailyPackItem.getType != -1)
            {
                m_txt_packPrice.gameObject.SetActive(true);
                m_txt_packPrice.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(dailyPackItem.payID);
            }
            else
            {
                m_txt_packPrice.gameObject.SetActive(false);
            }

            // Month-card privilege 104 is shown as a bonus badge: a value of 20 displays "+20%",
            // and 0 or less hides the badge. The same privilege scales diamond rewards in
            // InitContent1.
            float percent = Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(104);
            if (percent > 0)
            {
                m_monthcardNode.gameObject.SetActive(true);
                m_additionNode.text.text = "+" + percent.ToString() + "%";
            }
            else
            {
                m_monthcardNode.gameObject.SetActive(false);
            }

            m_txt_packTitle.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(DailyPackItem.name));

            // Icons are built only here, whereas RefreshUI is also called after claims to update
            // the buttons, counter and red dot.
            InitContent1();
            RefreshUI();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitContent1()
        {
            // rewards is read as flat (itemId, amount) pairs, so the loop steps by 2 and the array
            // length must be even. Each pair gets a new icon under m_content.
            for (int i = 0; i < DailyPackItem.rewards.Length; i += 2)
            {
                var itemIconNode = DYUIResCfg.GetItemIconNode(m_content.rectTransform);
                // The configured amount is converted through DropGoldCount with its item id before
                // it is shown.
                double num = DataMgr.DYDropMgr.DropGoldCount(DailyPackItem.rewards[i], DailyPackItem.rewards[i + 1]);
                // Only diamonds get the month-card bonus, applied as a factor of privilege/100 +
                // 1, so the icon shows the boosted total.
                if (DailyPackItem.rewards[i] == DYSpecialItemIdConstVal.Diamond)
                {
                    num *= Global.gApp.gSystemMgr.gMonthCardMgr.GetMonthCarPrivilege(104) / 100 + 1;
                }
                itemIconNode.Init(DailyPackItem.rewards[i], num);
                itemIconNode.SetShowDetails(true);

                // The reward whose id equals turnTable gets an outline at the DailyPackUI sort
                // order + 1, so it draws above the panel, and AdapterMask is then applied to it
                // relative to this entry.
                if (itemIconNode.ItemId == DailyPackItem.turnTable)
                {
                    itemIconNode.OutLight(DYUICfg.gUIInfo[DYUICfg.DailyPackUI].Order + 1);
                    //按钮砖盘适配
                    UiTools.AdapterMask(this.transform, itemIconNode.gameObject);
                }
            }
        }

        /// <summary>
        /// 总按钮添加事件
        /// </summary>
        /// <param name="action"></param>
        public void AddOnClick(Action action)
        {
            // Each call appends listeners without removing earlier ones, so it is meant to be
            // called once per entry.
            m_ShowReward = action;
            m_btn_freePack.button.onClick.AddListener(OnPackClick);
            m_btn_payPack.button.onClick.AddListener(OnPackClick);
            m_btn_claim.button.onClick.AddListener(OnPackClick);
            m_monthcardNode.button.onClick.AddListener(() => {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.MonthCardUi);
            });
        }

        /// <summary>
        /// 对应按钮点击
        /// </summary>
        private void OnPackClick()
        {
            // When HasBuy is false, RefreshUI shows the entry as done and a click only broadcasts
            // tip 5003. Otherwise GetFreeReward is tried first, and if it returns false the click
            // falls through to buying payID. This lets one handler serve the free, pay and claim
            // buttons.
            if (Global.gApp.gSystemMgr.gDailyPackMgr.HasBuy(DailyPackItem))
            {
                if (Global.gApp.gSystemMgr.gDailyPackMgr.GetFreeReward(DailyPackItem))
                {
                    m_ShowReward?.Invoke();
                    // Only a successful claim refreshes here; the purchase path leaves the display
                    // unchanged.
                    RefreshUI();
                }

                else
                {
                    Global.gApp.gSystemMgr.gDailyPackMgr.BuyDailyPack(DailyPackItem.payID);
                }
            }
            else
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 5003);
            }
        }


        /// <summary>
        /// 刷新UI
        /// </summary>
        public void RefreshUI()
        {
            // With HasBuy true the price area shows and getType picks the button. Type 0 shows the
            // free button. Type 1 shows the pay button unless HasBuyrPackGather is true. Any
            // non-zero type shows the claim button while HasBuyrPackGather is true.
            if (Global.gApp.gSystemMgr.gDailyPackMgr.HasBuy(DailyPackItem))
            {
                m_priceNode.gameObject.SetActive(true);
                m_img_done.gameObject.SetActive(false);
                m_btn_freePack.SetActive(DailyPackItem.getType == 0);

                m_btn_payPack.SetActive(!Global.gApp.gSystemMgr.gDailyPackMgr.HasBuyrPackGather() && DailyPackItem.getType == 1);

                //只能买一个礼包的时候
                m_btn_claim.SetActive(Global.gApp.gSystemMgr.gDailyPackMgr.HasBuyrPackGather()  && DailyPackItem.getType != 0);
            }
            else
            {
                // HasBuy false swaps the price area for the done image; the buttons keep whatever
                // visibility they had.
                m_img_done.gameObject.SetActive(true);
                m_priceNode.gameObject.SetActive(false);
            }

            // The remaining-count text and the red dot are updated in both states.
            m_txt_limit.text.text = Global.gApp.gSystemMgr.gDailyPackMgr.GetResidueBuyCount(DailyPackItem);

            m_RP.gameObject.SetActive(Global.gApp.gSystemMgr.gDailyPackMgr.HasRedTips(DailyPackItem));
        }
        /// <summary>
        /// Read-only access to the serialized containers for other UI code.
        /// </summary>
        public RectTransform_Text_Container txt_packTitle => m_txt_packTitle;
        public RectTransform_Image_Container img_discount => m_img_discount;
        public RectTransform_Text_Container txt_discountNum => m_txt_discountNum;
        public RectTransform_Image_Container img_hotTag => m_img_hotTag;
        public RectTransform_Container content => m_content;
        public RectTransform_Text_Container txt_limit => m_txt_limit;
        public RectTransform_Container priceNode => m_priceNode;
        public RectTransform_Button_Image_Container btn_freePack => m_btn_freePack;
        public RectTransform_Button_Image_Container btn_payPack => m_btn_payPack;
        public RectTransform_Text_Container txt_packPrice => m_txt_packPrice;
        public RectTransform_Button_Image_Container btn_claim => m_btn_claim;
        public RectTransform_Image_Container img_done => m_img_done;
        public RectTransform_Image_Container RP => m_RP;
        public RectTransform_Button_Image_Container monthcardNode => m_monthcardNode;
        public RectTransform_Text_Container additionNode => m_additionNode;
    }
}
