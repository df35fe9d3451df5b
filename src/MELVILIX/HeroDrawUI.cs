/*
 * Runs a three-reel slot-machine hero draw window in Unity. Init resets the roll state, loads
 * prices and config, and builds the reels for the current draw index; it relies on InitOnceInfo
 * having already wired the buttons and cached the SlotMachine components. A spin goes through
 * OnSpinBtn, which checks limits and tickets, asks DYHeroDrawMgr.DrawHero for a prize level and
 * the reward entries in m_LotteryData, and starts each reel toward a chosen slot. OnEndAllRoll
 * then shows win effects and the Collect button, and OnCollectBtn hands the reward list to
 * CommonGetItemUI. m_IsEndRoll and the Collect button's visibility together block every other
 * click while a round is open. Once the manager reports IsExchange, a diamond counter replaces the
 * chip progress node, and LateUpdate counts that counter up.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    using Object = UnityEngine.Object;

    /// <summary>
    /// A DYBaseUI window whose state lives mostly in DYHeroDrawMgr; this class keeps only the
    /// display state and the current round.
    /// </summary>
    public class HeroDrawUI : DYBaseUI
    {
        /// <summary>
        /// Taken from the global system manager in Init and used for every draw, price and progress
        /// lookup.
        /// </summary>
        private DataMgr.DYHeroDrawMgr m_HeroDrawMgr;
        /// <summary>
        /// Index into the manager's per-draw arrays; the shown code only ever sets it to
        /// DataMgr.HeroDrawIndex.OneHero.
        /// </summary>
        private int m_CurRobotIndex = 0;
        /// <summary>
        /// The three reel components are cached by GetComponent, which InitOnceInfo calls.
        /// </summary>
        private SlotMachine m_SlotMachine1Script;
        private SlotMachine m_SlotMachine2Script;
        private SlotMachine m_SlotMachine3Script;
        /// <summary>
        /// Filled by DrawHero for each spin. Keys are reward ids, passed to
        /// GetLotteryRewardItemIndex and HeroDraw_Rewards.Get. Values are tested against 2 when
        /// laying out the reels and against 1 when showing tips.
        /// </summary>
        private Dictionary<int, int> m_LotteryData;
        /// <summary>
        /// Prize level from DrawHero; values 1, 2 and 3 each choose a different reel layout and win
        /// effect.
        /// </summary>
        private int m_LotteryPrizeLv;
        /// <summary>
        /// Draw state from DrawHero; the value 3 sends all three reels to m_777Index.
        /// </summary>
        private int m_HeroDrawState;
        /// <summary>
        /// Per-reel values passed to StartRoll, so each of the three reels gets a different value.
        /// </summary>
        private float m_SlotMachineSpeed1 = 0.7f;
        private float m_SlotMachineSpeed2 = 1.0f;
        private float m_SlotMachineSpeed3 = 1.3f;
        /// <summary>
        /// False from the start of a spin until OnEndAllRoll; while false, HasCanClick and the spin
        /// and collect handlers do nothing.
        /// </summary>
        private bool m_IsEndRoll;
        /// <summary>
        /// Set by UpdaetSlotMachineItem to the reward count, which is the position of the extra
        /// slot appended once exchanged; it keeps its last value when not exchanged.
        /// </summary>
        private int m_777Index;
        /// <summary>
        /// Sprite name from general config, used for the extra slot at m_777Index.
        /// </summary>
        private string m_RobotLotteryIcon7;
        /// <summary>
        /// Built in OnSpinBtn after a successful draw, then handed to the reward window and set to
        /// null in OnCollectBtn, so each round's rewards are shown only once.
        /// </summary>
        private List<DYItemDTO> m_AllRewardItemDTO;

        /// <summary>
        /// The diamond value currently shown, which lags behind the manager's value while counting
        /// up.
        /// </summary>
        private double m_CurShowDiamondCount;
        /// <summary>
        /// Count-up rate in diamonds per second, set by CheckIsAddDiamondCount.
        /// </summary>
        private double m_CurAddDiamondCount;
        /// <summary>
        /// True while LateUpdate should keep stepping the shown diamond count.
        /// </summary>
        private bool m_IsAddDiamondCount;

        /// <summary>
        /// Last chip count shown. UpdateRobotVideoNode compares it with the real count to choose
        /// between setting the progress directly and animating it.
        /// </summary>
        private double m_CurChipCount;
        /// <summary>
        /// Animator on the diamond number text; enabled only while a count-up runs.
        /// </summary>
        private Animator m_DiamondNumAni;


        [SerializeField] private RectTransform_Button_Image_Container m_RuleBtn;
        [SerializeField] private RectTransform_Image_Container m_img_bg2;
        [SerializeField] private RectTransform_Toggle_Container m_skipAni;
        [SerializeField] private RectTransform_Image_Container m_checkMark;
        [SerializeField] private RectTransform_Image_Container m_ItemsIcon;
        [SerializeField] private RectTransform_Text_Container m_ItemsNum;
        [SerializeField] private RectTransform_Container m_RobotNode;
        [SerializeField] private RectTransform_Image_Container m_RobotVideo1;
        [SerializeField] private RectTransform_Image_Container m_RobotVideo2;
        [SerializeField] private RectTransform_Image_Container m_QualityIcon1;
        [SerializeField] private RectTransform_Image_Container m_QualityIcon2;
        [SerializeField] private RectTransform_Button_Image_Container m_RobotVideoOpen;
        [SerializeField] private RectTransform_Container m_ChipNode;
        [SerializeField] private RectTransform_Image_Container m_RobotProgressImg;
        [SerializeField] private RectTransform_Text_Container m_RobotScheduleTxt;
        [SerializeField] private RectTransform_Container m_texiao_bianyuanguang;
        [SerializeField] private RectTransform_Image_Container m_RobotChipIcon;
        [SerializeField] private RectTransform_Button_Image_Container m_ChipRuleBtn;
        [SerializeField] private RectTransform_Button_Image_Container m_RobotConvertBtn;
        [SerializeField] private RectTransform_Button_Image_Container m_RobotGrayBtn;
        [SerializeField] private RectTransform_Container m_DiamondNode;
        [SerializeField] private RectTransform_Text_Container m_DiamondNum;
        [SerializeField] private RectTransform_Image_Container m_SlotMachine1;
        [SerializeField] private RectTransform_Container m_SlotMachine1yaojiang1;
        [SerializeField] private RectTransform_Container m_SlotMachine1yaojiang2;
        [SerializeField] private RectTransform_Image_Container m_SlotMachine2;
        [SerializeField] private RectTransform_Container m_SlotMachine2yaojiang1;
        [SerializeField] private RectTransform_Container m_SlotMachine2yaojiang2;
        [SerializeField] private RectTransform_Image_Container m_SlotMachine3;
        [SerializeField] private RectTransform_Container m_SlotMachine3yaojiang1;
        [SerializeField] private RectTransform_Container m_SlotMachine3yaojiang2;
        [SerializeField] private RectTransform_Button_Image_Container m_SpinBtn;
        [SerializeField] private RectTransform_Image_Container m_SpinTicket;
        [SerializeField] private RectTransform_Text_Container m_SpinNum;
        [SerializeField] private RectTransform_Text_Container m_SpinNoTicket;
        [SerializeField] private RectTransform_Button_Image_Container m_CollectBtn;
        [SerializeField] private RectTransform_Button_Container m_LuckyBuff;
        [SerializeField] private RectTransform_Image_Container m_LuckyBuffTips;
        [SerializeField] private RectTransform_Text_Container m_LuckyBuffTxt;
        [SerializeField] private RectTransform_Container m_ConvertTips;
        [SerializeField] private RectTransform_Container m_ChipsNode;
        [SerializeField] private RectTransform_Image_Container m_ConvertTipsChipIcon;
        [SerializeField] private RectTransform_Text_Container m_ConvertTipsChipNum;
        [SerializeField] private RectTransform_Text_Container m_ConvertTipsMdtNum;
        [SerializeField] private RectTransform_Container m_TipsNode;
        [SerializeField] private RectTransform_Button_Image_Container m_ConvertTipsBtn;
        [SerializeField] private RectTransform_Container m_RuleUI;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_ruleMask;
        [SerializeField] private RectTransform_Button_Image_Container m_RobotLotteryRuleClose;
        [SerializeField] private RectTransform_Container m_ShopUI;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_mask;
        [SerializeField] private RectTransform_Button_Image_Container m_RobotLotteryShopClose;
        [SerializeField] private RectTransform_Button_Image_Container m_ShopBuy1Btn;
        [SerializeField] private RectTransform_Text_Container m_ShopPrice1;
        [SerializeField] private RectTransform_Button_Image_Container m_ShopBuy2Btn;
        [SerializeField] private RectTransform_Text_Container m_ShopPrice2;
        [SerializeField] private RectTransform_Container m_VideoUI1;
        [SerializeField] private RectTransform_Image_Container m_RobotVideo1Tips;
        [SerializeField] private RectTransform_Text_Container m_VideoUI1DescTxt;
        [SerializeField] private RectTransform_Button_Image_Container m_VideoUI1BtnClose;
        [SerializeField] private RectTransform_Image_Container m_bottom;
        [SerializeField] private RectTransform_Button_Image_Container m_BackBtn;
        [SerializeField] private RectTransform_Container m_RobotTab;
        [SerializeField] private RectTransform_Button_Image_Container m_RobotItemBtn1;
        [SerializeField] private RectTransform_Image_Container m_RobotItemBtn1Selected;
        [SerializeField] private RectTransform_Button_Image_Container m_ShopBtn;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_quests;
        [SerializeField] private RectTransform_Image_Container m_img_rp;
        [SerializeField] private RectTransform_Image_Container m_BigWin;
        [SerializeField] private RectTransform_Image_Container m_Win;



        /// <summary>
        /// Read-only accessors for the serialized references; the class itself always uses the m_
        /// fields directly.
        /// </summary>
        public RectTransform_Button_Image_Container RuleBtn { get { return m_RuleBtn; } }
        public RectTransform_Image_Container img_bg2 { get { return m_img_bg2; } }
        public RectTransform_Toggle_Container skipAni { get { return m_skipAni; } }
        public RectTransform_Image_Container checkMark { get { return m_checkMark; } }
        public RectTransform_Image_Container ItemsIcon { get { return m_ItemsIcon; } }
        public RectTransform_Text_Container ItemsNum { get { return m_ItemsNum; } }
        public RectTransform_Container RobotNode { get { return m_RobotNode; } }
        public RectTransform_Image_Container RobotVideo1 { get { return m_RobotVideo1; } }
        public RectTransform_Image_Container RobotVideo2 { get { return m_RobotVideo2; } }
        public RectTransform_Image_Container QualityIcon1 { get { return m_QualityIcon1; } }
        public RectTransform_Image_Container QualityIcon2 { get { return m_QualityIcon2; } }
        public RectTransform_Button_Image_Container RobotVideoOpen { get { return m_RobotVideoOpen; } }
        public RectTransform_Container ChipNode { get { return m_ChipNode; } }
        public RectTransform_Image_Container RobotProgressImg { get { return m_RobotProgressImg; } }
        public RectTransform_Text_Container RobotScheduleTxt { get { return m_RobotScheduleTxt; } }
        public RectTransform_Container texiao_bianyuanguang { get { return m_texiao_bianyuanguang; } }
        public RectTransform_Image_Container RobotChipIcon { get { return m_RobotChipIcon; } }
        public RectTransform_Button_Image_Container ChipRuleBtn { get { return m_ChipRuleBtn; } }
        public RectTransform_Button_Image_Container RobotConvertBtn { get { return m_RobotConvertBtn; } }
        public RectTransform_Button_Image_Container RobotGrayBtn { get { return m_RobotGrayBtn; } }
        public RectTransform_Container DiamondNode { get { return m_DiamondNode; } }
        public RectTransform_Text_Container DiamondNum { get { return m_DiamondNum; } }
        public RectTransform_Image_Container SlotMachine1 { get { return m_SlotMachine1; } }
        public RectTransform_Container SlotMachine1yaojiang1 { get { return m_SlotMachine1yaojiang1; } }
        public RectTransform_Container SlotMachine1yaojiang2 { get { return m_SlotMachine1yaojiang2; } }
        public RectTransform_Image_Container SlotMachine2 { get { return m_SlotMachine2; } }
        public RectTransform_Container SlotMachine2yaojiang1 { get { return m_SlotMachine2yaojiang1; } }
        public RectTransform_Container SlotMachine2yaojiang2 { get { return m_SlotMachine2yaojiang2; } }
        public RectTransform_Image_Container SlotMachine3 { get { return m_SlotMachine3; } }
        public RectTransform_Container SlotMachine3yaojiang1 { get { return m_SlotMachine3yaojiang1; } }
        public RectTransform_Container SlotMachine3yaojiang2 { get { return m_SlotMachine3yaojiang2; } }
        public RectTransform_Button_Image_Container SpinBtn { get { return m_SpinBtn; } }
        public RectTransform_Image_Container SpinTicket { get { return m_SpinTicket; } }
        public RectTransform_Text_Container SpinNum { get { return m_SpinNum; } }
        public RectTransform_Text_Container SpinNoTicket { get { return m_SpinNoTicket; } }
        public RectTransform_Button_Image_Container CollectBtn { get { return m_CollectBtn; } }
        public RectTransform_Button_Container LuckyBuff { get { return m_LuckyBuff; } }
        public RectTransform_Image_Container LuckyBuffTips { get { return m_LuckyBuffTips; } }
        public RectTransform_Text_Container LuckyBuffTxt { get { return m_LuckyBuffTxt; } }
        public RectTransform_Container ConvertTips { get { return m_ConvertTips; } }
        public RectTransform_Container ChipsNode { get { return m_ChipsNode; } }
        public RectTransform_Image_Container ConvertTipsChipIcon { get { return m_ConvertTipsChipIcon; } }
        public RectTransform_Text_Container ConvertTipsChipNum { get { return m_ConvertTipsChipNum; } }
        public RectTransform_Text_Container ConvertTipsMdtNum { get { return m_ConvertTipsMdtNum; } }
        public RectTransform_Container TipsNode { get { return m_TipsNode; } }
        public RectTransform_Button_Image_Container ConvertTipsBtn { get { return m_ConvertTipsBtn; } }
        public RectTransform_Container RuleUI { get { return m_RuleUI; } }
        public RectTransform_Button_Image_Container btn_ruleMask { get { return m_btn_ruleMask; } }
        public RectTransform_Button_Image_Container RobotLotteryRuleClose { get { return m_RobotLotteryRuleClose; } }
        public RectTransform_Container ShopUI { get { return m_ShopUI; } }
        public RectTransform_Button_Image_Container btn_mask { get { return m_btn_mask; } }
        public RectTransform_Button_Image_Container RobotLotteryShopClose { get { return m_RobotLotteryShopClose; } }
        public RectTransform_Button_Image_Container ShopBuy1Btn { get { return m_ShopBuy1Btn; } }
        public RectTransform_Text_Container ShopPrice1 { get { return m_ShopPrice1; } }
        public RectTransform_Button_Image_Container ShopBuy2Btn { get { return m_ShopBuy2Btn; } }
        public RectTransform_Text_Container ShopPrice2 { get { return m_ShopPrice2; } }
        public RectTransform_Container VideoUI1 { get { return m_VideoUI1; } }
        public RectTransform_Image_Container RobotVideo1Tips { get { return m_RobotVideo1Tips; } }
        public RectTransform_Text_Container VideoUI1DescTxt { get { return m_VideoUI1DescTxt; } }
        public RectTransform_Button_Image_Container VideoUI1BtnClose { get { return m_VideoUI1BtnClose; } }
        public RectTransform_Image_Container bottom { get { return m_bottom; } }
        public RectTransform_Button_Image_Container BackBtn { get { return m_BackBtn; } }
        public RectTransform_Container RobotTab { get { return m_RobotTab; } }
        public RectTransform_Button_Image_Container RobotItemBtn1 { get { return m_RobotItemBtn1; } }
        public RectTransform_Image_Container RobotItemBtn1Selected { get { return m_RobotItemBtn1Selected; } }
        public RectTransform_Button_Image_Container ShopBtn { get { return m_ShopBtn; } }
        public RectTransform_Button_Image_Container btn_quests { get { return m_btn_quests; } }
        public RectTransform_Image_Container img_rp { get { return m_img_rp; } }
        public RectTransform_Image_Container BigWin { get { return m_BigWin; } }
        public RectTransform_Image_Container Win { get { return m_Win; } }


        /// <summary>
        /// Init resets state and rebuilds the UI for the OneHero draw index. The calls below use
        /// the cached SlotMachine and Animator components, so InitOnceInfo must already have run.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            // Marks no roll in progress, so HasCanClick can pass as soon as the Collect button is
            // hidden.
            m_IsEndRoll = true;
            m_CurRobotIndex = 0;
            m_HeroDrawMgr = Global.gApp.gSystemMgr.gHeroDrawMgr;
            // Capacity three matches the three reels; DrawHero refills this dictionary on each
            // spin.
            m_LotteryData = new Dictionary<int, int>(3);
            m_RobotLotteryIcon7 = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWLOTTERYICON7).content;
            // Both shop prices come from the charge SDK by pay id, so they reflect whatever price
            // string that SDK returns.
            m_ShopPrice1.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(DataMgr.DYHeroDrawMgr.OneHeroDrawTicketsPayId);
            m_ShopPrice2.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(DataMgr.DYHeroDrawMgr.TenHeroDrawTicketsPayId);
            // Seeding m_CurChipCount with the real count makes the first UpdateRobotVideoNode call
            // set the progress bar directly instead of tweening from zero.
            int chipId = m_HeroDrawMgr.LotteryRewardChipItemIds[m_CurRobotIndex];
            double curCounut = Global.gApp.gGameItemFactory.GetItemCount(chipId);
            m_CurChipCount = curCounut;
            // Sets the index, rebuilds the reels, shows the ticket icon and count, and shows the
            // Spin button.
            UpdateRobotUi(DataMgr.HeroDrawIndex.OneHero);
            UpdateRobotVideoNode();
            UpdateSkipAni();
            RefreshQuestRed();
            m_HeroDrawMgr.FirstDay();
            // Spin clicks stay disabled for 0.9 s after opening, using a DelayCallBack component
            // added to this object.
            m_SpinBtn.button.enabled = false;

            var delayCb = this.gameObject.AddComponent<DelayCallBack>();
            delayCb.SetAction(() =>
            {
                m_SpinBtn.button.enabled = true;
            }, 0.9f, true);

            // Simulate(0) rewinds the particle system and Stop halts it, so the effect stays off
            // until a chip count change plays it in UpdateRobotVideoNode.
            m_texiao_bianyuanguang.gameObject.GetComponent<ParticleSystem>().Simulate(0);
            m_texiao_bianyuanguang.gameObject.GetComponent<ParticleSystem>().Stop();

            ChangeLanguage();
            // The background and bottom bar appear a little after the rest of the window.
            StartCoroutine(ShowBg());
        }

        /// <summary>
        /// Waits 0.1 s, then activates m_img_bg2 and m_bottom.
        /// </summary>
        private IEnumerator ShowBg()
        {
            yield return new WaitForSeconds(0.1f);
            m_img_bg2.gameObject.SetActive(true);
            m_bottom.gameObject.SetActive(true);
        }

        /// <summary>
        /// Registers the listeners once. Most buttons go through handlers that check HasCanClick,
        /// so they do nothing while a roll runs or rewards wait to be collected.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_BackBtn.button.onClick.AddListener(CloseUi);
            m_RuleBtn.button.onClick.AddListener(OnRuleBtn);
            m_RobotLotteryRuleClose.button.onClick.AddListener(OnRuleCloseBtn);
            m_ShopBtn.button.onClick.AddListener(OnShopBtn);
            m_RobotLotteryShopClose.button.onClick.AddListener(OnShopCloseBtn);
            m_ShopBuy1Btn.button.onClick.AddListener(OnShopBuy1Btn);
            m_ShopBuy2Btn.button.onClick.AddListener(OnShopBuy2Btn);
            m_SpinBtn.button.onClick.AddListener(OnSpinBtn);
            m_CollectBtn.button.onClick.AddListener(OnCollectBtn);
            m_RobotConvertBtn.button.onClick.AddListener(OnRobotConvertBtn);
            m_RobotGrayBtn.button.onClick.AddListener(OnRobotGrayBtn);
            m_RobotVideoOpen.button.onClick.AddListener(OnRobotVideoNode);
            m_VideoUI1BtnClose.button.onClick.AddListener(OnVideoUI1BtnClose);
            m_ConvertTipsBtn.button.onClick.AddListener(OnConvertTipsBtn);
            m_ChipRuleBtn.button.onClick.AddListener(OnChipRuleBtnBtn);
            m_btn_quests.button.onClick.AddListener(OnOpenHeroDrawQuestUI);

            // The shop mask closes the shop without the HasCanClick check, unlike OnShopCloseBtn.
            m_btn_mask.button.onClick.AddListener(() => m_ShopUI.gameObject.SetActive(false));

            // The toggle writes the skip choice to the manager for the current index; OnSpinBtn
            // and OnEndAllRoll read it back from there, not from the toggle.
            m_skipAni.toggle.onValueChanged.AddListener(skip => m_HeroDrawMgr.SetAniSkip(m_CurRobotIndex, skip));

            m_btn_ruleMask.button.onClick.AddListener(() => { m_RuleUI.SetActive(false); });

            // Caches the components that Init and every spin rely on.
            GetComponent();
        }

        /// <summary>
        /// Caches the diamond number Animator and the three SlotMachine components from their
        /// serialized objects.
        /// </summary>
        private void GetComponent()
        {
            m_DiamondNumAni = m_DiamondNum.gameObject.GetComponent<Animator>();
            m_SlotMachine1Script = m_SlotMachine1.gameObject.GetComponent<SlotMachine>();
            m_SlotMachine2Script = m_SlotMachine2.gameObject.GetComponent<SlotMachine>();
            m_SlotMachine3Script = m_SlotMachine3.gameObject.GetComponent<SlotMachine>();
        }

        /// <summary>
        /// The red dot follows the quest manager's CanGetReawrd; OnRegEvent also runs this on the
        /// HeroDrawRedState message.
        /// </summary>
        private void RefreshQuestRed()
        {
            m_img_rp.gameObject.SetActive(Global.gApp.gSystemMgr.gHeroDrawQuestMgr.CanGetReawrd());
        }

        /// <summary>
        /// Opens the quest window only when no round is open.
        /// </summary>
        private void OnOpenHeroDrawQuestUI()
        {
            if (HasCanClick())
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.HeroDrawQuestUI);
            }
        }

        /// <summary>
        /// Closes the window through TouchClose, but not during a roll or while rewards wait to be
        /// collected.
        /// </summary>
        private void CloseUi()
        {
            if (HasCanClick())
            {
                TouchClose();
            }
        }

        private void OnRuleBtn()
        {
            if (HasCanClick())
            {
                m_RuleUI.gameObject.SetActive(true);
            }
        }

        private void OnRuleCloseBtn()
        {
            if (HasCanClick())
            {
                m_RuleUI.gameObject.SetActive(false);
            }
        }

        private void OnShopBtn()
        {
            if (HasCanClick())
            {
                m_ShopUI.gameObject.SetActive(true);
            }
        }

        private void OnShopCloseBtn()
        {
            if (HasCanClick())
            {
                m_ShopUI.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Starts the purchase of the one-ticket product. The UI updates later, in
        /// OnBuyProductSucess, when the BuyHeroTicketsProductSucess message arrives.
        /// </summary>
        private void OnShopBuy1Btn()
        {
            if (HasCanClick())
            {
                Global.gApp.gSystemMgr.gHeroDrawMgr.BuyTickets(DataMgr.DYHeroDrawMgr.OneHeroDrawTicketsPayId);
            }
        }

        /// <summary>
        /// Same as OnShopBuy1Btn, but for the ten-ticket product id.
        /// </summary>
        private void OnShopBuy2Btn()
        {
            if (HasCanClick())
            {
                Global.gApp.gSystemMgr.gHeroDrawMgr.BuyTickets(DataMgr.DYHeroDrawMgr.TenHeroDrawTicketsPayId);
            }
        }

        /// <summary>
        /// Runs one spin: validate, draw, deduct, lay out the reels, then end the round at once or
        /// after a fixed delay. The order matters, because items are deducted only after DrawHero
        /// succeeds.
        /// </summary>
        private void OnSpinBtn()
        {
            // The same condition HasCanClick checks, written inline: no spin while reels roll or
            // the Collect button is showing.
            if (!m_IsEndRoll || m_CollectBtn.gameObject.activeInHierarchy)
            {
                return;
            }

            // When the manager reports the draw limit is reached, tip 5003 is broadcast and
            // nothing else happens.
            if (!m_HeroDrawMgr.HasCountLimit(m_CurRobotIndex))
            {
                Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 5003);
                return;
            }

            // Without enough tickets the spin is refused; only the OneHero index also opens the
            // shop.
            if (!m_HeroDrawMgr.HasReduceItemrawHero(m_CurRobotIndex))
            {
                if (m_CurRobotIndex == DataMgr.HeroDrawIndex.OneHero)
                {
                    m_ShopUI.gameObject.SetActive(true);
                }
                return;
            }

            // DrawHero writes the prize level and state and refills m_LotteryData. On false,
            // nothing is deducted and the reels stay idle.
            if (!m_HeroDrawMgr.DrawHero(out m_LotteryPrizeLv, out m_HeroDrawState, m_CurRobotIndex, m_LotteryData))
            {
                return;
            }

            m_HeroDrawMgr.ReduceItemrawHero(m_CurRobotIndex);
            // Converts the drawn entries into the item list that OnCollectBtn later shows.
            m_AllRewardItemDTO = m_HeroDrawMgr.LotteryDataToItem(m_CurRobotIndex, m_HeroDrawState, m_LotteryData);

            bool skip = m_HeroDrawMgr.IsAniSkip(m_CurRobotIndex);
            // Each reel is told the skip choice before rolling.
            m_SlotMachine1Script.Skip(skip);
            m_SlotMachine2Script.Skip(skip);
            m_SlotMachine3Script.Skip(skip);

            // State 3 sends all reels to the extra slot. For example, with 6 reward ids and
            // IsExchange true, the reels have 7 children and m_777Index is 6.
            if (m_HeroDrawState == 3)
            {
                m_SlotMachine1Script.StartRoll(m_777Index, m_SlotMachineSpeed1);
                m_SlotMachine2Script.StartRoll(m_777Index, m_SlotMachineSpeed2);
                m_SlotMachine3Script.StartRoll(m_777Index, m_SlotMachineSpeed3);
            }
            else if (m_LotteryPrizeLv == 1)
            {
                // Prize level 1 puts the same slot on all three reels. The loop keeps the index of
                // the last entry, so the data should hold a single entry here.
                int index = 0;
                foreach (KeyValuePair<int, int> kvp in m_LotteryData)
                {
                    index = m_HeroDrawMgr.GetLotteryRewardItemIndex(m_CurRobotIndex, kvp.Key);
                }

                m_SlotMachine1Script.StartRoll(index, m_SlotMachineSpeed1);
                m_SlotMachine2Script.StartRoll(index, m_SlotMachineSpeed2);
                m_SlotMachine3Script.StartRoll(index, m_SlotMachineSpeed3);
            }
            else if (m_LotteryPrizeLv == 2)
            {
                // Prize level 2: the entry whose value is 2 fills two reels, and the other entry
                // fills one reel picked at random.
                int index1 = 0;
                int index2 = 0;
                foreach (KeyValuePair<int, int> kvp in m_LotteryData)
                {
                    if (kvp.Value == 2)
                    {
                        index1 = m_HeroDrawMgr.GetLotteryRewardItemIndex(m_CurRobotIndex, kvp.Key);
                    }
                    else
                    {
                        index2 = m_HeroDrawMgr.GetLotteryRewardItemIndex(m_CurRobotIndex, kvp.Key);
                    }
                }

                // Random.Range with int bounds returns 1 to 3. For example, temp 2 gives reel 1
                // index1, reel 2 index2 and reel 3 index1.
                int temp = UnityEngine.Random.Range(1, 4);
                m_SlotMachine1Script.StartRoll((temp == 1) ? index2 : index1, m_SlotMachineSpeed1);
                m_SlotMachine2Script.StartRoll((temp == 2) ? index2 : index1, m_SlotMachineSpeed2);
                m_SlotMachine3Script.StartRoll((temp == 3) ? index2 : index1, m_SlotMachineSpeed3);
            }
            else if (m_LotteryPrizeLv == 3)
            {
                // Prize level 3 gives each reel one entry in dictionary order. The array holds
                // three, so more entries would overflow it, and fewer leave later reels at index
                // 0.
                int[] arr = new int[3];
                int index = 0;
                foreach (KeyValuePair<int, int> kvp in m_LotteryData)
                {
                    arr[index] = m_HeroDrawMgr.GetLotteryRewardItemIndex(m_CurRobotIndex, kvp.Key);
                    index++;
                }

                m_SlotMachine1Script.StartRoll(arr[0], m_SlotMachineSpeed1);
                m_SlotMachine2Script.StartRoll(arr[1], m_SlotMachineSpeed2);
                m_SlotMachine3Script.StartRoll(arr[2], m_SlotMachineSpeed3);
            }

            // Refreshes the ticket display after ReduceItemrawHero; any other prize level with a
            // state other than 3 starts no reel, and OnEndAllRoll then collects at once.
            UpdateSpinTicket();
            // Clearing m_IsEndRoll and hiding both buttons locks the window until OnEndAllRoll
            // runs.
            m_IsEndRoll = false;
            m_CollectBtn.gameObject.SetActive(false);
            m_SpinBtn.gameObject.SetActive(false);

            // With skip on, the round ends in the same frame, and OnEndAllRoll then collects
            // automatically.
            if (m_HeroDrawMgr.IsAniSkip(m_CurRobotIndex))
            {
                OnEndAllRoll();
                return;
            }

            // The 2 s wait is fixed and does not depend on the reel speeds.
            var delayCallback = this.gameObject.AddComponent<DelayCallBack>();
            delayCallback.SetAction(OnEndAllRoll, 2.0f, false);
        }

        /// <summary>
        /// Shows the round's rewards, then resets the reels and buttons for the next spin. It runs
        /// from the Collect button or directly from OnEndAllRoll.
        /// </summary>
        private void OnCollectBtn()
        {
            if (!m_IsEndRoll)
            {
                return;
            }

            // When called with no pending rewards, such as a repeated call, this block is skipped
            // and only the visual reset below runs.
            if (m_AllRewardItemDTO != null)
            {
                var commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;

                // UpdateChipAndCheckIsAddDiamondCount is passed as a callback, so chip progress
                // and the diamond count-up refresh when the reward window calls it.
                commonGetItemUI.ShowReward(m_AllRewardItemDTO, UpdateChipAndCheckIsAddDiamondCount, 2006);

                // For each entry whose value is 1 and whose config Tips is not zero, SetShowTips
                // is called; with several such entries, each is passed in turn.
                foreach (KeyValuePair<int, int> kvp in m_LotteryData)
                {
                    if (kvp.Value == 1)
                    {
                        var tips = Global.gApp.gGameData.HeroDraw_Rewards.Get(kvp.Key).Tips;
                        if (tips != 0)
                        {
                            commonGetItemUI.SetShowTips(tips);
                        }
                    }
                }

                // Clearing and nulling the list makes a second call skip the reward window.
                m_AllRewardItemDTO.Clear();
                m_AllRewardItemDTO = null;
            }

            // Stops the reel animators and hides every win effect started in OnEndAllRoll.
            m_SlotMachine1Script.StopAllAnimator();
            m_SlotMachine2Script.StopAllAnimator();
            m_SlotMachine3Script.StopAllAnimator();

            m_SlotMachine1yaojiang1.gameObject.SetActive(false);
            m_SlotMachine1yaojiang2.gameObject.SetActive(false);
            m_SlotMachine2yaojiang1.gameObject.SetActive(false);
            m_SlotMachine2yaojiang2.gameObject.SetActive(false);
            m_SlotMachine3yaojiang1.gameObject.SetActive(false);
            m_SlotMachine3yaojiang2.gameObject.SetActive(false);

            UpdateDiamondNode();
            UpdateSpinTicket();

            m_CollectBtn.gameObject.SetActive(false);
            m_SpinBtn.gameObject.SetActive(true);
            m_BigWin.gameObject.SetActive(false);
            m_Win.gameObject.SetActive(false);
        }

        /// <summary>
        /// Ends the roll. The effects shown depend only on m_LotteryPrizeLv, whatever
        /// m_HeroDrawState was.
        /// </summary>
        private void OnEndAllRoll()
        {
            // Set first, so the OnCollectBtn calls below get past their m_IsEndRoll guard.
            m_IsEndRoll = true;

            // With skip on, rewards are collected without showing win effects.
            if (m_HeroDrawMgr.IsAniSkip(m_CurRobotIndex))
            {
                OnCollectBtn();
                return;
            }

            // Level 1: all reels highlight, BigWin shows, and the Collect button appears.
            // OnHideWin removes the banner after 1 s but leaves Collect showing.
            if (m_LotteryPrizeLv == 1)
            {
                m_SlotMachine1Script.PlayAllAnimator();
                m_SlotMachine2Script.PlayAllAnimator();
                m_SlotMachine3Script.PlayAllAnimator();

                m_SlotMachine1yaojiang2.gameObject.SetActive(true);
                m_SlotMachine2yaojiang2.gameObject.SetActive(true);
                m_SlotMachine3yaojiang2.gameObject.SetActive(true);

                m_CollectBtn.gameObject.SetActive(true);

                m_BigWin.gameObject.SetActive(true);
                var delayCallback = this.gameObject.AddComponent<DelayCallBack>();
                delayCallback.SetAction(OnHideWin, 1.0f, false);
            }
            else if (m_LotteryPrizeLv == 2)
            {
                // Finds the matching pair by the reels' final indices. For example, temp 1 gives
                // reel 1 index2 and reels 2 and 3 index1, so the last branch lights reels 2 and 3.
                if (m_SlotMachine1Script.CurRollIndex() == m_SlotMachine2Script.CurRollIndex())
                {
                    m_SlotMachine1Script.PlayAllAnimator();
                    m_SlotMachine2Script.PlayAllAnimator();

                    m_SlotMachine1yaojiang1.gameObject.SetActive(true);
                    m_SlotMachine2yaojiang1.gameObject.SetActive(true);
                }
                else if (m_SlotMachine1Script.CurRollIndex() == m_SlotMachine3Script.CurRollIndex())
                {
                    m_SlotMachine1Script.PlayAllAnimator();
                    m_SlotMachine3Script.PlayAllAnimator();

                    m_SlotMachine1yaojiang1.gameObject.SetActive(true);
                    m_SlotMachine3yaojiang1.gameObject.SetActive(true);
                }
                else
                {
                    m_SlotMachine2Script.PlayAllAnimator();
                    m_SlotMachine3Script.PlayAllAnimator();

                    m_SlotMachine2yaojiang1.gameObject.SetActive(true);
                    m_SlotMachine3yaojiang1.gameObject.SetActive(true);
                }

                m_CollectBtn.gameObject.SetActive(true);
                var delayCallback = this.gameObject.AddComponent<DelayCallBack>();
                delayCallback.SetAction(OnHideWin, 1.0f, false);
                m_Win.gameObject.SetActive(true);
            }
            else
            {
                OnCollectBtn();
            }
        }

        /// <summary>
        /// Hides both win banners; the Collect button stays until clicked.
        /// </summary>
        private void OnHideWin()
        {
            m_BigWin.gameObject.SetActive(false);
            m_Win.gameObject.SetActive(false);
        }

        /// <summary>
        /// Cashes the collected chips for the current index, shows how many chips and diamonds that
        /// gave, then rebuilds the view. That rebuild picks up the exchanged state.
        /// </summary>
        private void OnRobotConvertBtn()
        {
            if (!HasCanClick())
            {
                return;
            }

            double num = 0;
            // CashLotteryReward returns the chip count through num; on false, nothing changes on
            // screen.
            if (!m_HeroDrawMgr.CashLotteryReward(m_CurRobotIndex, out num))
            {
                return;
            }

            m_ConvertTipsChipNum.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1167), num);
            // The diamond value is the per-index rate times the chip count; for example, a rate of
            // 5 and 10 chips give 50.
            double diamondCount = m_HeroDrawMgr.ChipToDiamondCount[m_CurRobotIndex] * num;
            m_ConvertTipsMdtNum.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), diamondCount);
            // With no diamonds, the chip row in the convert tips is hidden.
            if (diamondCount <= 0) { m_ChipsNode.SetActive(false); }


            int chipId = m_HeroDrawMgr.LotteryRewardChipItemIds[m_CurRobotIndex];
            var chipItem = Global.gApp.gGameData.ItemDataN.Get(chipId);
            m_ConvertTipsChipIcon.image.sprite = LoadSprite(chipItem.image_grow);


            // For OneHero, the new-hero window opens first, and the convert tips appear only from
            // its callback.
            if (m_CurRobotIndex == DataMgr.HeroDrawIndex.OneHero)
            {
                int heroId = m_HeroDrawMgr.LotteryRewardItemIds[m_CurRobotIndex];
                var heroItem = Global.gApp.gGameData.HeroDataN.Get(heroId);
                if (heroItem != null)
                {
                    var item = Global.gApp.gGameData.ItemDataN.Get(heroItem.sameItem);
                    if (heroItem != null)
                    {
                        var getNewHeroUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewHeroUI) as GetNewHeroUI;
                        getNewHeroUI.RefreshUI(item, () => { m_ConvertTips.gameObject.SetActive(true); });
                    }
                }
            }

            // These refreshes use the manager's state after cashing. If IsExchange is now true,
            // the chip node hides, the diamond node shows and the reels gain the extra slot.
            UpdateRobotVideoNode();
            UpdateDiamondNode();
            UpdateSpinTicket();
            UpdaetSlotMachineItem(m_SlotMachine1Script);
            UpdaetSlotMachineItem(m_SlotMachine2Script);
            UpdaetSlotMachineItem(m_SlotMachine3Script);

        }

        /// <summary>
        /// The grey button means too few chips; it only broadcasts tip 1166.
        /// </summary>
        private void OnRobotGrayBtn()
        {
            Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 1166);
        }

        /// <summary>
        /// The video panel exists only for OneHero; other indices do nothing here.
        /// </summary>
        private void OnRobotVideoNode()
        {
            if (m_CurRobotIndex == DataMgr.HeroDrawIndex.OneHero)
            {
                m_VideoUI1.gameObject.SetActive(true);
                m_RobotVideo1.gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().Play();
            }

        }

        /// <summary>
        /// Stops playback before hiding the panel.
        /// </summary>
        private void OnVideoUI1BtnClose()
        {
            m_RobotVideo1.gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().Stop();
            m_VideoUI1.gameObject.SetActive(false);
        }

        /// <summary>
        /// Closing the convert tips is what starts the diamond count-up toward the new total.
        /// </summary>
        private void OnConvertTipsBtn()
        {
            m_ConvertTips.gameObject.SetActive(false);
            CheckIsAddDiamondCount();
        }


        /// <summary>
        /// Opens hero details for the index's reward hero; nothing happens when HeroDataN has no
        /// entry for it.
        /// </summary>
        private void OnChipRuleBtnBtn()
        {
            int heroId = m_HeroDrawMgr.LotteryRewardItemIds[m_CurRobotIndex];
            var heroItem = Global.gApp.gGameData.HeroDataN.Get(heroId);
            if (heroItem != null)
            {
                var heroDetailUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.HeroDetailUI) as HeroDetailUI;
                heroDetailUI.OpenUi(heroItem);
            }
        }

        /// <summary>
        /// After an exchange, either starts a count-up of the shown diamonds or snaps them to the
        /// real value. Before an exchange it does nothing.
        /// </summary>
        private void CheckIsAddDiamondCount()
        {
            if (m_HeroDrawMgr.IsExchange(m_CurRobotIndex))
            {
                double curDiamondCount = m_HeroDrawMgr.GetDiamondCount(m_CurRobotIndex);
                if (m_CurShowDiamondCount < curDiamondCount)
                {
                    // The rate is chosen so the count-up takes about 0.6 s; shown 100 and actual
                    // 400 give 500 per second.
                    m_CurAddDiamondCount = (curDiamondCount - m_CurShowDiamondCount) / 0.6;
                    m_IsAddDiamondCount = true;
                    m_DiamondNumAni.enabled = true;
                    // Restarts the "m_DiamondNum" animation from its first frame on every layer.
                    m_DiamondNumAni.Play("m_DiamondNum", -1, 0f);
                }
                else if (m_CurShowDiamondCount >= curDiamondCount)
                {
                    m_CurShowDiamondCount = curDiamondCount;
                    m_DiamondNum.text.text = DiamondNumStr();
                }
            }
        }

        /// <summary>
        /// Runs from the reward window callback: chip progress first, then the diamond count-up,
        /// then skip toggle visibility.
        /// </summary>
        private void UpdateChipAndCheckIsAddDiamondCount()
        {
            UpdateRobotVideoNode();
            CheckIsAddDiamondCount();
            UpdateSkipAni();
        }

        /// <summary>
        /// The skip toggle appears only once the total draw count reaches the configured threshold.
        /// </summary>
        private void UpdateSkipAni()
        {
            int needCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWSKIPNEEDCOUNT).content);
            if (m_HeroDrawMgr.GetTotalLotteryCount(m_CurRobotIndex) >= needCount)
            {
                m_skipAni.gameObject.SetActive(true);
                // Assigning isOn calls the toggle listener when the value changes, which writes
                // the same value back to the manager.
                m_skipAni.toggle.isOn = m_HeroDrawMgr.IsAniSkip(m_CurRobotIndex);
            }
            else
            {
                m_skipAni.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called every LateUpdate; it advances only while a count-up is flagged, the index is
        /// exchanged, and the shown value is below the real one.
        /// </summary>
        private void UpdateAddDiamondCount()
        {
            double curDiamondCount = m_HeroDrawMgr.GetDiamondCount(m_CurRobotIndex);
            if (m_IsAddDiamondCount && m_HeroDrawMgr.IsExchange(m_CurRobotIndex) && m_CurShowDiamondCount < curDiamondCount)
            {
                // The increment is truncated to a whole number each frame, but is at least 1. At a
                // rate of 500, a GetDtTime value of 0.02 adds 10.
                m_CurShowDiamondCount += System.Math.Max(1, (int)(m_CurAddDiamondCount * BaseScene.GetDtTime()));
                // Clamps at the real value so the shown number never overshoots, and ends the
                // count-up.
                if (m_CurShowDiamondCount >= curDiamondCount)
                {
                    m_CurShowDiamondCount = curDiamondCount;
                    m_IsAddDiamondCount = false;
                    m_DiamondNumAni.enabled = false;
                }

                m_DiamondNum.text.text = DiamondNumStr();
            }
        }

        /// <summary>
        /// Formats the shown diamond value with the localized template for tip id 1067.
        /// </summary>
        private string DiamondNumStr()
        {
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), m_CurShowDiamondCount.ToString());
        }

        /// <summary>
        /// Switches the window to a draw index. The diamond display snaps to the manager's value
        /// with no count-up, and the reels rebuild for that index.
        /// </summary>
        private void UpdateRobotUi(int heroIndex)
        {
            m_CollectBtn.gameObject.SetActive(false);
            m_SpinBtn.gameObject.SetActive(true);

            m_CurRobotIndex = heroIndex;
            m_CurShowDiamondCount = m_HeroDrawMgr.GetDiamondCount(m_CurRobotIndex);

            UpdaetSlotMachineItem(m_SlotMachine1Script);
            UpdaetSlotMachineItem(m_SlotMachine2Script);
            UpdaetSlotMachineItem(m_SlotMachine3Script);

            // The video, quality icon and tab selection are shown only for OneHero, and the video
            // starts playing right away.
            m_RobotVideo1.gameObject.SetActive(m_CurRobotIndex == DataMgr.HeroDrawIndex.OneHero);
            if (m_CurRobotIndex == DataMgr.HeroDrawIndex.OneHero)
                m_RobotVideo1.gameObject.GetComponent<UnityEngine.Video.VideoPlayer>().Play();

            m_QualityIcon1.gameObject.SetActive(m_CurRobotIndex == DataMgr.HeroDrawIndex.OneHero);

            m_RobotItemBtn1Selected.gameObject.SetActive(m_CurRobotIndex == DataMgr.HeroDrawIndex.OneHero);

            UpdateDiamondNode();

            // RobotLotteryPrice[index][0] is the ticket item id, whose icon is used on both the
            // Spin button and the item counter.
            int ticketId = m_HeroDrawMgr.RobotLotteryPrice[m_CurRobotIndex][0];
            var ticketItem = Global.gApp.gGameData.ItemDataN.Get(ticketId);
            m_SpinTicket.image.sprite = LoadSprite(ticketItem.image_grow);
            m_ItemsIcon.image.sprite = LoadSprite(ticketItem.image_grow);

            UpdateSpinTicket();
        }

        /// <summary>
        /// Shows chip progress toward the exchange threshold until the index is exchanged, then
        /// hides the node. It animates only when the count changed since the last call.
        /// </summary>
        private void UpdateRobotVideoNode()
        {
            bool isExchange = m_HeroDrawMgr.IsExchange(m_CurRobotIndex);
            m_RobotNode.gameObject.SetActive(!isExchange);
            if (isExchange) { return; }

            int chipId = m_HeroDrawMgr.LotteryRewardChipItemIds[m_CurRobotIndex];
            double curCounut = Global.gApp.gGameItemFactory.GetItemCount(chipId);
            double maxNum = m_HeroDrawMgr.LotteryExchangeCount[m_CurRobotIndex];

            var chipItem = Global.gApp.gGameData.ItemDataN.Get(chipId);
            m_RobotChipIcon.image.sprite = LoadSprite(chipItem.image_grow);

            // When nothing changed, text and fill are set directly, for example 3/10 with fill
            // 0.3.
            if (m_CurChipCount == curCounut)
            {
                m_RobotScheduleTxt.text.text = ((int)curCounut).ToString() + "/" + ((int)maxNum).ToString();
                m_RobotProgressImg.image.fillAmount = (float)(curCounut / maxNum);
            }
            else
            {
                // On a change, the fill tweens over 0.5 s, the text pulses 0.8, 1.4, 1.0 over 0.9
                // s, and the number counts up over 1 s, for example from 3/10 to 5/10.
                m_RobotProgressImg.image.DOFillAmount((float)(curCounut / maxNum), 0.5f);

                m_RobotScheduleTxt.text.rectTransform.DOScale(0.8f, 0.5f).OnComplete(() =>
                {
                    m_RobotScheduleTxt.text.rectTransform.DOScale(1.4f, 0.3f).OnComplete(() =>
                    {
                        m_RobotScheduleTxt.text.rectTransform.DOScale(1.0f, 0.1f);
                    });
                });

                Text num = m_RobotScheduleTxt.text;
                // The old count goes into a local, so the tween's getter keeps the start value
                // even after m_CurChipCount is updated below.
                int count = (int)m_CurChipCount;
                DOTween.To(() => (int)(count), x => { num.text = x.ToString() + "/" + maxNum.ToString(); }, (int)curCounut, 1.0f);

                m_CurChipCount = curCounut;

                m_texiao_bianyuanguang.gameObject.GetComponent<ParticleSystem>().Simulate(0);
                m_texiao_bianyuanguang.gameObject.GetComponent<ParticleSystem>().Play();
            }

            // Exactly one of the two buttons shows: Convert once the count reaches the threshold,
            // and the grey button below it.
            m_RobotConvertBtn.gameObject.SetActive(curCounut >= maxNum);
            m_RobotGrayBtn.gameObject.SetActive(curCounut < maxNum);
        }

        /// <summary>
        /// The diamond node shows only after the exchange, the opposite of the chip node.
        /// </summary>
        private void UpdateDiamondNode()
        {
            bool isExchange = m_HeroDrawMgr.IsExchange(m_CurRobotIndex);
            m_DiamondNode.gameObject.SetActive(isExchange);
            if (!isExchange) { return; }
            m_DiamondNum.text.text = DiamondNumStr();
        }

        /// <summary>
        /// Handler for HeroDrawTicketsChanged; it ignores both arguments and refreshes the ticket
        /// display.
        /// </summary>
        void HeroDrawTicketsChanged(int item, double after)
        {
            UpdateSpinTicket();
        }

        /// <summary>
        /// RobotLotteryPrice[index] holds the ticket item id and the cost per spin. The cost shows
        /// in the normal or no-ticket text, depending on whether the owned count covers it.
        /// </summary>
        void UpdateSpinTicket()
        {
            double curCount = Global.gApp.gGameItemFactory.GetItemCount(m_HeroDrawMgr.RobotLotteryPrice[m_CurRobotIndex][0]);
            double usedCount = m_HeroDrawMgr.RobotLotteryPrice[m_CurRobotIndex][1];

            m_SpinNum.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), usedCount);
            m_SpinNum.gameObject.SetActive(curCount >= usedCount);
            m_SpinNoTicket.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), usedCount);
            m_SpinNoTicket.gameObject.SetActive(curCount < usedCount);
            // Diamonds as the ticket item are formatted with FormateMoney; other items show the
            // raw count.
            if (m_HeroDrawMgr.RobotLotteryPrice[m_CurRobotIndex][0] == DYSpecialItemIdConstVal.Diamond)
            {
                m_ItemsNum.text.text = UiTools.FormateMoney(curCount);
            }
            else
            {
                m_ItemsNum.text.text = curCount.ToString();
            }
        }

        /// <summary>
        /// Rebuilds a reel's children: one per reward id, plus the extra slot when exchanged. For
        /// example, 6 ids give 6 slots, or 7 with the extra at index 6.
        /// </summary>
        void UpdaetSlotMachineItem(SlotMachine slotMachine)
        {
            var lotteryRewardItemIndex = m_HeroDrawMgr.LotteryRewardItemIndex[m_CurRobotIndex];
            int count = lotteryRewardItemIndex.Count;

            if (m_HeroDrawMgr.IsExchange(m_CurRobotIndex))
            {
                ++count;
                m_777Index = lotteryRewardItemIndex.Count;
            }

            slotMachine.RemoveChild();
            slotMachine.InitChild(count);

            var tsfs = slotMachine.ChildTsfs();

            for (int i = 0; i < lotteryRewardItemIndex.Count; ++i)
            {
                int rewardId = lotteryRewardItemIndex[i];
                var lotteryRewardCfg = Global.gApp.gGameData.HeroDraw_Rewards.Get(rewardId);
                // Each slot shows the icon of the item in the first element of the reward's
                // prize3.
                var itemCfg = Global.gApp.gGameData.ItemDataN.Get(lotteryRewardCfg.prize3[0]);

                tsfs[i].GetComponent<Image>().sprite = LoadSprite(itemCfg.image_grow);
            }

            if (m_HeroDrawMgr.IsExchange(m_CurRobotIndex))
            {
                tsfs[m_777Index].GetComponent<Image>().sprite = LoadSprite(m_RobotLotteryIcon7);
            }
        }

        /// <summary>
        /// Shared click guard: false while reels roll or while the Collect button is active.
        /// </summary>
        bool HasCanClick()
        {
            if (!m_IsEndRoll || m_CollectBtn.gameObject.activeInHierarchy)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// After a ticket purchase, the count refreshes and the manager's Tickets list is shown
        /// when it is not empty; payId is not used.
        /// </summary>
        void OnBuyProductSucess(int payId)
        {
            UpdateSpinTicket();

            if (m_HeroDrawMgr.Tickets.Count > 0)
            {
                var commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                commonGetItemUI.ShowReward(m_HeroDrawMgr.Tickets, null, 2006);
            }
        }

        /// <summary>
        /// Passes isReg through to each RegEvent call, so the same method both adds and removes
        /// these three message handlers.
        /// </summary>
        protected override void OnRegEvent(bool isReg)
        {
            base.OnRegEvent(isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyHeroTicketsProductSucess, OnBuyProductSucess, isReg);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.HeroDrawRedState, RefreshQuestRed, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.HeroDrawTicketsChanged, HeroDrawTicketsChanged, isReg);
        }

        /// <summary>
        /// Drives the diamond count-up once per frame.
        /// </summary>
        void LateUpdate()
        {
            UpdateAddDiamondCount();
        }

        /// <summary>
        /// Empty override; the base release step is not called.
        /// </summary>
        protected override void OnReleaseList() { }
    }

}
