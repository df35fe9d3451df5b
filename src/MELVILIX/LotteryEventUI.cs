/*
 * Drives a lottery panel in which a highlight steps around a ring of reward slots, with one
 * LotteryReward_Logic per configured item, and then stops on the drawn item. Update is the clock:
 * each frame it skips slots the lottery data manager reports as already drawn, and it asks HasTime
 * whether the current step's interval has passed. HasTime also toggles the slot outline, advances
 * m_Index and commits the pending state. A draw starts from the draw button, either directly when
 * the pay id is 0 or through an SDK purchase whose success message reaches OnBuyProductSucess. It
 * then moves through StartDraw, BufferDraw and OverDraw with lengthening step intervals until the
 * highlight lands on the manager's current item, and the reward window's AllPause callback returns
 * the ring to the idle cycle. Draw counts, the random stop position and the current item live in
 * the data manager; this class queries and triggers it and keeps only timing and display state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
namespace MELVILIX
{
    public class LotteryEventUI : DYBaseUI
    {
        /// <summary>
        /// 抽奖相关 
        /// </summary>
        private List<LotteryReward_Logic> m_LotteryReward_Logics;
        /// <summary>
        /// 下一个状态改变状态的计时 Max = 5s
        /// </summary>
        private float m_ChangeBufferDrawStateDt = 0;
        /// <summary>
        /// The counter above only advances while it is 0 or more. DrawImp arms it at 0, and Update
        /// sets it to -1 once it reaches this maximum, so the automatic switch to BufferDraw fires
        /// at most once per draw.
        /// </summary>
        private float m_ChangeBufferDrawStateMax = 5f;
        /// <summary>
        /// 循环速度
        /// </summary>
        private float m_AroundSpeed = 0;
        /// <summary>
        /// Step interval for OverDraw. DrawImp starts it at m_BufferSpeedFloat, and OverDrawState
        /// adds m_TransitionSpeedFloat after each step finished before m_EndDt reaches m_EndFloat.
        /// For example, a step ending about 0.35s into OverDraw raises it from 0.35 to 0.45.
        /// </summary>
        private float m_OverSpeedFloat = 0f;//开始计时做减速计时
        /// <summary>
        /// Seconds per slot during StartDraw. It is also the value m_AroundSpeed starts from in
        /// each draw.
        /// </summary>
        private float m_StartSpeedFloat = 0.08f;//开始速度
        /// <summary>
        /// Interval that m_AroundSpeed grows toward in BufferDraw, and the starting interval for
        /// OverDraw.
        /// </summary>
        private float m_BufferSpeedFloat = 0.35f;//缓冲速度
        /// <summary>
        /// Seconds per slot for the idle cycle, while no draw is running.
        /// </summary>
        private float m_NormalSpeedFloat = 1f;//正常速度

        /// <summary>
        /// Added to m_OverSpeedFloat after each early OverDraw step, so the highlight slows toward
        /// the stop.
        /// </summary>
        private float m_TransitionSpeedFloat = 0.1f;//结束时过度速度
        /// <summary>
        /// Seconds of OverDraw, counted by m_EndDt, during which the interval keeps growing. After
        /// that the interval stays fixed.
        /// </summary>
        private float m_EndFloat = 0.8f;//快要结束的时长
        
        /// <summary>
        /// 当前抽奖计时
        /// </summary>
        private float m_Dt;
        /// <summary>
        /// 结束结束计时
        /// </summary>
        private float m_EndDt;
        /// <summary>
        /// 所有按钮是否停顿
        /// </summary>
        private bool m_IsAllPause;
        /// <summary>
        /// 当前首次抽奖状态
        /// </summary>
        private int m_LotteryDraw;
        /// <summary>
        /// 下一个状态首次抽奖状态 保证状态不回退
        /// </summary>
        private int m_NextLotteryDraw;
        /// <summary>
        /// 抽奖状态枚举
        /// </summary>
        private class LotteryDraw
        {
            /// <summary>
            /// Within a draw the state only moves forward, from 1 to 3. The pending value returns
            /// to 0 only in AllPause and in the no-draws-left branch of OnBuyProductSucess.
            /// </summary>
            public const int Null = 0;
            public const int StartDraw = 1;
            public const int BufferDraw = 2;
            public const int OverDraw = 3;
        }
        /// <summary>
        /// 当前首所在index
        /// </summary>
        private int m_Index;
        /// <summary>
        /// 是否开始计时
        /// </summary>
        private bool m_IsStart;
        /// <summary>
        /// 抽奖时转到当前选定选区 的次数
        /// </summary>
        private int m_Round;
        /// <summary>
        /// 抽奖时转圈数
        /// </summary>
        private int m_RandomRand;

        /// <summary>
        /// Animation on the draw button. RefreshBtn restarts and plays it while the button can be
        /// pressed, and restarts and pauses it while BufferDraw is pending.
        /// </summary>
        private DOTweenAnimation m_DoTween;

        /// <summary>
        /// 领取时闪烁时间
        /// </summary>
        private float m_RewardLightDt = RewardLightDt;
        /// <summary>
        /// Full period of the result blink. GetRewardUIBlink counts m_RewardLightDt down from this
        /// value and uses half of it as the switch point.
        /// </summary>
        private static float RewardLightDt = 0.2f;
        /// <summary>
        /// 按钮领取状态 点击中/不可点击中
        /// </summary>
        private bool m_GetReward = false;

        /// <summary>
        /// Added in Init to start the idle cycle after a delay. DrawImp destroys it, so the delayed
        /// action cannot set m_IsStart during a draw.
        /// </summary>
        private DelayCallBack m_DelayCallBack;
        /// <summary>
        /// 打开中奖面板 时间为2s
        /// </summary>
        private float m_WinningNodeOpenTime = 2f;
        /// <summary>
        /// 打开中奖面板计时
        /// </summary>
        private float m_WinningNodeOpenDt = -1;
        /// <summary>
        /// 停顿 1.5s
        /// </summary>
        private float m_AllPauseMax = 1.5f;
        /// <summary>
        /// 停顿计时
        /// </summary>
        private float m_AllPauseDt = -1f;
        /// <summary>
        /// 蒙版
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_light;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_rule;
        /// <summary>
        /// 说明刷新前
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_allTips;
        /// <summary>
        /// 抽奖节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_lotteryNode;
        /// <summary>
        /// 按钮 
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_draw;
        /// <summary>
        /// 文字
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_1st;
        /// <summary>
        /// 蒙版
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_price;
        /// <summary>
        /// 文本
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_ticket;
        /// <summary>
        /// 蒙版 
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_stop;
        /// <summary>
        /// 文本
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_stop;
        /// <summary>
        /// 文本
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_wait;
        /// <summary>
        /// 购买箱子界面
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_purchaseNode;
        /// <summary>
        /// 蒙版
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_purchaseMask;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_cancel;
        /// <summary>
        /// 文本 箱子数量
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_count;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_purchase;
        /// <summary>
        /// 文本
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_price;
        /// <summary>
        /// 中奖节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_winningNode;
        /// <summary>
        /// 节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_grandPrize;
        /// <summary>
        /// 节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_Prize1st;
        /// <summary>
        /// 节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_Prize2nd;
        /// <summary>
        /// 节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_Prize3rd;
        /// <summary>
        /// 节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_extraBonus;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_BG;
        /// <summary>
        /// 蒙版
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_box;
        /// <summary>
        /// 蒙版
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_boxOpen;
        /// <summary>
        /// 蒙版
        /// </summary>
        [SerializeField]
        private RectTransform_Image_Container m_img_diamonds;
        /// <summary>
        /// 节点
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_iconNode;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_open;
        /// <summary>
        /// 文本
        /// </summary>
        [SerializeField]
        private RectTransform_Text_Container m_txt_tips;
        /// <summary>
        /// 规则界面
        /// </summary>
        [SerializeField]
        private RectTransform_Container m_rateNode;
        /// <summary>
        /// 蒙版
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_rateMask;
        /// <summary>
        /// 按钮
        /// </summary>
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_cancelRata;

        /// <summary>
        /// m_DoTween must be fetched before InitUI, because InitUI calls RefreshBtn, which restarts
        /// that animation.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            m_LotteryDraw = LotteryDraw.Null;
            m_NextLotteryDraw = LotteryDraw.Null;
            m_DoTween = m_btn_draw.gameObject.GetComponent<DOTweenAnimation>();
            m_Index = 0;
            m_Dt = 0f;

            Global.gApp.gSystemMgr.gLotteryDataMgr.SetRed();
            m_DelayCallBack = gameObject.AddComponent<DelayCallBack>();
            // The delayed action only sets m_IsStart, which lets Update start stepping the idle
            // highlight. It is registered with 5.5 as its delay.
            m_DelayCallBack.SetAction(() =>
            {
                m_IsStart = true;
            }, 5.5f);
            InitUI();
            ChangeLanguage();
        }
        /// <summary>
        /// Button wiring runs once. The purchase button goes through StartDraw, both masks close
        /// their own panels, and the background button only hides the extra-bonus node.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_draw.button.onClick.AddListener(OnBtnDraw);
            m_btn_cancel.button.onClick.AddListener(() => OpenPurchasePanel(false));
            m_btn_close.button.onClick.AddListener(TouchClose);
            m_btn_purchase.button.onClick.AddListener(() => StartDraw());
            m_btn_rule.button.onClick.AddListener(() => OpenRateNode(true));
            m_btn_cancelRata.button.onClick.AddListener(() => OpenRateNode(false));
            m_btn_BG.button.onClick.AddListener(() => m_extraBonus.gameObject.SetActive(false));
            m_purchaseMask.button.onClick.AddListener(() => OpenPurchasePanel(false));
            m_rateMask.button.onClick.AddListener(() => OpenRateNode(false));
        }
        public override void Release()
        {
            base.Release();
        }

        #region 点击
        /// <summary>
        /// 初始化显示
        /// </summary>
        private void InitUI()
        {
            // RefreshBtn runs before the slot list exists; it reads only the data manager and
            // button widgets.
            RefreshBtn();
            DYLottery_contentItem[] configs = Global.gApp.gGameData.Lottery_content.items;
            // The list follows config order, and that order is the order in which the highlight
            // visits the slots, whatever the pos values are.
            m_LotteryReward_Logics = new List<LotteryReward_Logic>(configs.Length);
            for (int i = 0; i < configs.Length; i++)
            {
                // Each config's pos picks a child named "reward" plus that number; pos 3, for
                // instance, binds the child "reward3". If no child has that name, Find returns
                // null and the chained call throws.
                LotteryReward_Logic reward = m_lotteryNode.rectTransform.Find("reward" + configs[i].pos).gameObject.AddComponent<LotteryReward_Logic>();
                reward.Init(configs[i]);
                m_LotteryReward_Logics.Add(reward);
            }
        }
        /// <summary>
        /// 锁定按钮交互
        /// </summary>
        /// <param name="islock">true可点击 false不可点击</param>
        /// <param name="isAll">锁定 除不可点击按钮外所有按钮</param>
        private void LockBtn(bool islock, bool isAll)
        {
            // Passing true includes inactive children, so buttons on hidden panels and every slot
            // button are affected as well.
            var btns = this.gameObject.GetComponentsInChildren<Button>(true);
            for (int i = 0; i < btns.Length; i++)
            {
                // When isAll is false, any button whose GameObject name matches the draw button's
                // is left untouched. That keeps the draw button usable as a stop button during a
                // spin.
                if (!isAll && btns[i].gameObject.name.Equals(m_btn_draw.gameObject.name))
                {
                    continue;
                }
                // Disabling the Button component blocks clicks without changing its interactable
                // flag or its look.
                btns[i].enabled = islock;
            }
        }
        private void OpenRateNode(bool isOpen)
        {
            m_rateNode.gameObject.SetActive(isOpen);
        }
        /// <summary>
        /// 展示道具
        /// </summary>
        private void ShowSpecialAwards()
        {
            // The first entry of the config contents is parsed as an item id and the second as an
            // amount for the icon.
            ItemIconNode node = DYUIResCfg.GetItemIconNode(m_iconNode.rectTransform);
            var bag = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.LOTTERY_REWARD).contents;
            node.Init(Global.gApp.IntParse(bag[0]), Global.gApp.DoubleParse(bag[1]));
            m_img_box.gameObject.SetActive(false);
            m_img_boxOpen.gameObject.SetActive(true);
            m_img_diamonds.gameObject.SetActive(true);
            // A zero-length move with a 1s delay acts as a timer. It reveals the tip text one
            // second after the open box is shown.
            m_img_diamonds.rectTransform.DOLocalMoveX(0f, 0, false).SetDelay(1f).OnComplete(() =>
            {
                m_txt_tips.gameObject.SetActive(true);
            });
        }
        /// <summary>
        /// 重置抽奖状态
        /// </summary>
        /// <param name="Outline2Show">是否关闭外发光2</param>
        private void ResetCurLotteryLight(bool Outline2Show)
        {
            // Stops stepping and clears the timer. Only the outline chosen by the argument is
            // hidden, so the other outline keeps whatever state it had.
            m_IsStart = false;
            m_Dt = 0f;
            for (int i = 0; i < m_LotteryReward_Logics.Count; i++)
            {
                m_LotteryReward_Logics[i].ShowLight(false, Outline2Show);
            }
        }
        /// <summary>
        /// 刷新抽奖物品
        /// </summary>
        private void RefreshLotteryReward()
        {
            for (int i = 0; i < m_LotteryReward_Logics.Count; i++)
            {
                m_LotteryReward_Logics[i].RefreshUI();
            }
        }
        #endregion

        #region 按键
        /// <summary>
        /// 点击按钮 抽奖
        /// </summary>
        private void OnBtnDraw()
        {
            // A pending state of Null means no draw is in progress, so the press starts a draw.
            // Any other state makes the press a stop request.
            if (m_NextLotteryDraw == LotteryDraw.Null)
            {
                // A draw count of 0 skips the purchase panel. This matches RefreshBtn, which shows
                // m_txt_1st in that case.
                if (Global.gApp.gSystemMgr.gLotteryDataMgr.GetDrawCount() == 0)
                {
                    StartDraw();
                }
                else
                {
                    OpenPurchasePanel(true);
                }
            }
            else
            {
                // This handles a stop press during StartDraw. Once BufferDraw is pending,
                // RefreshBtn makes the button non-interactable, provided the draw count is not 0.
                ChangeBufferState();
            }
        }
        private void ChangeBufferState()
        {
            // Every button is disabled here, the draw button included, until AllPause re-enables
            // them.
            LockBtn(false, true);
            m_IsStart = false;
            ResetCurLotteryLight(true);
            // This runs before BufferDraw begins, because BufferDrawState and OverDrawState
            // compare each finished slot with the manager's RandomPos.
            Global.gApp.gSystemMgr.gLotteryDataMgr.StartRandomIndex();
            // The value is only pending. Update keeps stepping at StartDraw speed until the next
            // HasTime step commits it through ChangeState.
            m_NextLotteryDraw = LotteryDraw.BufferDraw;
            RefreshBtn();
            m_DoTween.DORestart();
            m_DoTween.DOPause();
            // ResetCurLotteryLight cleared m_IsStart, so it is set again to keep the highlight
            // moving.
            m_IsStart = true;
        }

        private void RefreshBtn()
        {
            // The animation is restarted and played before any check, even when the button is
            // about to be hidden.
            m_DoTween.DORestart();
            m_DoTween.DOPlay();
            // When the manager reports no draws left, the draw button is hidden and the other
            // state widgets are not updated.
            if (!Global.gApp.gSystemMgr.gLotteryDataMgr.CheckDrawCount())
            {
                m_btn_draw.gameObject.SetActive(false);
                m_txt_allTips.gameObject.SetActive(true);
                return;
            }
            if (Global.gApp.gSystemMgr.gLotteryDataMgr.GetDrawCount() == 0)
            {
                m_txt_1st.gameObject.SetActive(true);
            }
            else
            {
                m_txt_1st.gameObject.SetActive(false);
                // Exactly one of these three widgets matches the pending state: the price for
                // idle, stop for StartDraw and the wait text for BufferDraw.
                m_img_price.gameObject.SetActive(m_NextLotteryDraw == LotteryDraw.Null);
                m_img_stop.gameObject.SetActive(m_NextLotteryDraw == LotteryDraw.StartDraw);
                m_txt_wait.gameObject.SetActive(m_NextLotteryDraw == LotteryDraw.BufferDraw);
                m_btn_draw.button.interactable = m_NextLotteryDraw != LotteryDraw.BufferDraw;
                if (m_NextLotteryDraw == LotteryDraw.BufferDraw)
                {
                    m_btn_draw.image.SetGray();
                }
                else
                {
                    m_btn_draw.image.SetGray(false);
                }
                if (m_NextLotteryDraw != LotteryDraw.BufferDraw)
                {
                    m_DoTween.DORestart();
                    m_DoTween.DOPlay();
                }
                else
                {
                    m_DoTween.DORestart();
                    m_DoTween.DOPause();
                }
                // Text 1067 is filled with the constant 1.
                m_txt_ticket.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067), 1);
            }
        }


        /// <summary>
        /// 开始抽奖
        /// </summary>
        private void StartDraw()
        {
            // A pay id of 0 means no SDK purchase is made before the draw.
            var id = Global.gApp.gSystemMgr.gLotteryDataMgr.GetCurPayId();
            if (id != 0)
            {
                // The purchase completes asynchronously. The draw continues only when the
                // BuyLotteryEventProductSucess message, registered in RegEvent, calls
                // OnBuyProductSucess.
                Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(id);
                OpenPurchasePanel(false);
            }
            else
            {
                if (id == 0)
                {
                    // The manager's draw is started here directly, and then the same handler as a
                    // successful purchase runs, with id 0.
                    Global.gApp.gSystemMgr.gLotteryDataMgr.StartDrawImp(id);
                    OpenPurchasePanel(false);
                    OnBuyProductSucess(id);
                }
            }
        }
        /// <summary>
        /// 格挡app内购成功条件
        /// </summary>
        /// <param name="payId"></param>
        private void OnBuyProductSucess(int payId)
        {
            // Every button except the draw button is disabled, so the draw button can still be
            // pressed to stop the spin.
            LockBtn(false, false);
            // If the manager reports no draws left after this one, no spin runs. The winning panel
            // opens at once for the current item.
            if (!Global.gApp.gSystemMgr.gLotteryDataMgr.CheckDrawCount())
            {
                LockBtn(true, true);
                m_NextLotteryDraw = LotteryDraw.Null;
                OpenWinningPanel(true);
            }
            else
            {
                DrawImp();
            }
        }
        /// <summary>
        /// 抽奖实现
        /// </summary>
        private void DrawImp()
        {
            // The idle-start callback from Init is removed, so a late call cannot restart stepping
            // in the wrong state.
            if (m_DelayCallBack != null)
            {
                UnityEngine.Object.Destroy(m_DelayCallBack);
            }
            // This ends any blink still running from the previous result.
            m_GetReward = false;
            ResetLotteryAllLight();
            m_img_light.gameObject.GetComponent<DOTweenAnimation>().DORestart();
            m_img_light.gameObject.GetComponent<DOTweenAnimation>().DOPlay();
            m_NextLotteryDraw = LotteryDraw.StartDraw;
            m_Index = 0;
            m_Round = 0;
            // The integer overload of Random.Range excludes its upper bound, so this is always 1.
            // BufferDraw therefore ends after one pass over RandomPos, and m_AroundSpeed grows by
            // (0.35 - 0.08) / 1 = 0.27 on that pass.
            m_RandomRand = UnityEngine.Random.Range(1, 2);
            m_OverSpeedFloat = m_BufferSpeedFloat;
            m_AroundSpeed = m_StartSpeedFloat;
            m_IsStart = true;
            m_Dt = 0;
            m_EndDt = 0;
            // This arms the 5s automatic switch to BufferDraw, in case the player does not press
            // stop.
            m_ChangeBufferDrawStateDt = 0;
            RefreshBtn();
        }

        /// <summary>
        /// 领取后重置状态
        /// </summary>
        private void AllPause()
        {
            // Update returns early for m_AllPauseMax seconds, which freezes the ring before the
            // idle cycle resumes.
            m_IsAllPause = true;
            m_AllPauseDt = 0;

            m_GetReward = false;
            // The pending Null is committed at the next HasTime step. From then on the idle
            // highlight uses the first outline instead of outline2.
            m_NextLotteryDraw = LotteryDraw.Null;
            ResetLotteryAllLight();
            LockBtn(true, true);
            // The slot refresh runs before ResetCurLottery, so each slot's received mark reflects
            // the draw that just finished.
            RefreshLotteryReward();
            RefreshBtn();
            // The flag is set now, but stepping resumes only once the pause above has elapsed.
            m_IsStart = true;
            m_img_light.gameObject.GetComponent<DOTweenAnimation>().DORestart();
            m_img_light.gameObject.GetComponent<DOTweenAnimation>().DOPause();
            Global.gApp.gSystemMgr.gLotteryDataMgr.ResetCurLottery();
            // When the last draw has been used, the extra-bonus node opens with the special award.
            if (!Global.gApp.gSystemMgr.gLotteryDataMgr.CheckDrawCount())
            {
                m_extraBonus.gameObject.SetActive(true);
                ShowSpecialAwards();
            }
        }
        /// <summary>
        /// Unlike ResetCurLotteryLight, this hides both outlines on every slot.
        /// </summary>
        private void ResetLotteryAllLight()
        {
            m_IsStart = false;
            m_Dt = 0f;
            for (int i = 0; i < m_LotteryReward_Logics.Count; i++)
            {
                m_LotteryReward_Logics[i].HideAllLight();
            }
        }
        private void Update()
        {
            // While paused, nothing else in Update runs, including the blink and the winning-panel
            // timer.
            if (m_IsAllPause)
            {
                m_AllPauseDt += Time.deltaTime;
                if (m_AllPauseDt >= m_AllPauseMax)
                {
                    m_IsAllPause = false;
                }
                return;
            }
            if (m_IsStart)
            {
                // m_Index stays within 0 to Count - 1 because of the wrap below. An empty slot
                // list would throw here.
                LotteryReward_Logic lotteryReward_Logic = m_LotteryReward_Logics[m_Index];
                // A slot already drawn is skipped without spending any time, moving one index per
                // frame. If every slot has been drawn, the index keeps circling and no slot is
                // lit.
                if (Global.gApp.gSystemMgr.gLotteryDataMgr.HasCurDraw(lotteryReward_Logic.Lottery_ContentItem))
                {
                    if (m_Index == m_LotteryReward_Logics.Count - 1)
                    {
                        // Setting -1 before the increment wraps the last index back to 0.
                        m_Index = -1;
                    }
                    m_Index++;
                    return;
                }

                // Time accumulates only while the highlight sits on a slot that has not been
                // drawn.
                m_Dt += Time.deltaTime;
                switch (m_LotteryDraw)
                {
                    case LotteryDraw.Null:
                        // In the idle state a slot is passed every second.
                        if (!HasTime(m_NormalSpeedFloat, lotteryReward_Logic))
                        {
                            return;
                        }
                        break;
                    case LotteryDraw.StartDraw:
                        // The switch below fires after 5s of accumulated StartDraw time and then
                        // disarms itself by storing -1.
                        if (m_ChangeBufferDrawStateDt >= 0)
                        {
                            m_ChangeBufferDrawStateDt += Time.deltaTime;
                            if (m_ChangeBufferDrawStateDt >= m_ChangeBufferDrawStateMax)
                            {
                                m_ChangeBufferDrawStateDt = -1;
                                ChangeBufferState();
                            }
                        }
                        if (!HasTime(m_StartSpeedFloat, lotteryReward_Logic))
                        {
                            return;
                        }
                        break;
                    case LotteryDraw.BufferDraw:
                        BufferDrawState(lotteryReward_Logic);
                        break;
                    case LotteryDraw.OverDraw:
                        OverDrawState(lotteryReward_Logic);
                        break;
                }
            }
            // These timers run every frame while m_IsStart is false, which OpenWinningPanel sets.
            // While stepping, they are skipped on frames where the Null or StartDraw check returns
            // early.
            GetRewardUIBlink();
            OpenWinningNodeDt();
        }
        /// <summary>
        /// 按钮领取中的闪烁状态
        /// </summary>
        private void GetRewardUIBlink()
        {
            // The matching slot's outline2 stays lit while the countdown is above 0.1s. On the
            // frame it drops to 0.1s or below, the outline goes off and the countdown restarts
            // from 0.2s, which gives a short flicker about every 0.1s.
            if (m_GetReward)
            {
                for (int i = 0; i < m_LotteryReward_Logics.Count; i++)
                {
                    if (m_LotteryReward_Logics[i].Lottery_ContentItem == Global.gApp.gSystemMgr.gLotteryDataMgr.CurLottery_contentItem)
                    {
                        m_RewardLightDt -= Time.deltaTime;
                        if (m_RewardLightDt <= RewardLightDt / 2)
                        {
                            m_LotteryReward_Logics[i].ShowLight(false, true);
                            m_RewardLightDt = RewardLightDt;
                        }
                        else
                        {
                            m_LotteryReward_Logics[i].ShowLight(true, true);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 打开中奖面板 计时
        /// </summary>
        private void OpenWinningNodeDt()
        {
            // A value of -1 means the timer is idle. OpenWinningPanel(true) starts it at 0.
            if (m_WinningNodeOpenDt >= 0)
            {
                m_WinningNodeOpenDt += Time.deltaTime;
                // After 2s the panel closes through OpenWinningPanel(false), which then grants the
                // reward.
                if (m_WinningNodeOpenDt >= m_WinningNodeOpenTime)
                {
                    m_WinningNodeOpenDt = -1;
                    OpenWinningPanel(false);
                }
            }
        }
        /// <summary>
        /// 中间状态下
        /// </summary>
        /// <param name="lotteryReward_Logic"></param>
        private void BufferDrawState(LotteryReward_Logic lotteryReward_Logic)
        {
            // The slot passed in is the one whose step just finished; HasTime has already moved
            // m_Index past it.
            if (!HasTime(m_AroundSpeed, lotteryReward_Logic))
            {
                return;
            }
            if (Global.gApp.gSystemMgr.gLotteryDataMgr.RandomPos == lotteryReward_Logic.Lottery_ContentItem.pos)
            {
                // Each pass over RandomPos lengthens the interval by an equal share of the gap
                // between the buffer and start speeds. With m_RandomRand at 1, one pass takes it
                // from 0.08 to 0.35.
                m_AroundSpeed += (m_BufferSpeedFloat - m_StartSpeedFloat) / m_RandomRand;
                m_Round++;
                if (m_Round >= m_RandomRand)
                {
                    m_Round = 0;
                    // m_Round goes back to 0, so OverDrawState starts in its slowing phase. The
                    // new state takes effect at the next step.
                    m_NextLotteryDraw = LotteryDraw.OverDraw;
                }
            }
        }
        /// <summary>
        /// 结束状态下
        /// </summary>
        /// <param name="lotteryReward_Logic"></param>
        private void OverDrawState(LotteryReward_Logic lotteryReward_Logic)
        {
            // This counts time spent in OverDraw; DrawImp resets it for each draw.
            m_EndDt += Time.deltaTime;
            // The final phase starts only after the slowing phase has passed RandomPos once more,
            // which raises m_Round above 0, and only while the manager has a current item.
            if (m_Round > 0 && Global.gApp.gSystemMgr.gLotteryDataMgr.CurLottery_contentItem != null)
            {
                // The ring stops only when a finished step lands on the manager's current item.
                // Turning outline2 off there hands the slot over to the result blink.
                if (HasTime(m_OverSpeedFloat, lotteryReward_Logic) && lotteryReward_Logic.Lottery_ContentItem == Global.gApp.gSystemMgr.gLotteryDataMgr.CurLottery_contentItem)
                {
                    lotteryReward_Logic.ShowLight(false, true);
                    OpenWinningPanel(true);
                }
            }
            else//开始计时做过度
            {
                if (HasTime(m_OverSpeedFloat, lotteryReward_Logic))
                {
                    // The interval grows only during the first m_EndFloat seconds of OverDraw;
                    // after that it stays fixed until the stop.
                    if (m_EndDt < m_EndFloat)
                    {
                        m_OverSpeedFloat += m_TransitionSpeedFloat;
                    }
                    if (Global.gApp.gSystemMgr.gLotteryDataMgr.RandomPos == lotteryReward_Logic.Lottery_ContentItem.pos)
                    {
                        // Reaching RandomPos during the slowing phase switches the next steps to
                        // the stop-on-current-item check above.
                        m_Round++;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// 获取按钮1s闪烁动效结束后的奖励
        /// </summary>
        private void GetReward()
        {
            var sys = Global.gApp.gSystemMgr;

            DYLottery_contentItem item = sys.gLotteryDataMgr.CurLottery_contentItem;
            // Level 1 results open the new-weapon window with the first reward entry. All other
            // levels open the common item window. Both call AllPause when they finish.
            if (item.level == 1)
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewWPUI) as GetNewWPUI;
                ui.RefreshUI(item.reward[0], AllPause);
            }
            else
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                ui.ShowReward(sys.gLotteryDataMgr.CurLottery, AllPause, 2006);
            }
        }

        /// <summary>
        /// 判断下一个状态时间
        /// </summary>
        /// <param name="dt">比较时的时间</param>
        /// <param name="lotteryReward_Logic">当前抽奖物体</param>
        /// <returns>是否开始执行</returns>
        private bool HasTime(float dt, LotteryReward_Logic lotteryReward_Logic, bool openLight = false)
        {
            // The outline is picked by the pending state: outline while idle, outline2 during a
            // draw. With openLight false, the slot stays lit while its interval runs and goes dark
            // on the frame the interval elapses.
            if (m_Dt >= dt)
            {
                if (m_NextLotteryDraw == LotteryDraw.Null)
                {
                    lotteryReward_Logic.ShowLight(openLight, false);
                }
                else
                {
                    lotteryReward_Logic.ShowLight(openLight, true);
                }
                // State changes take effect only here, at a step boundary, so a new interval never
                // cuts into a step already in progress.
                ChangeState();
                // Resetting the timer right after a step means the next slot's interval starts
                // fresh. Any extra frame time beyond the interval is dropped.
                m_Dt = 0;
                if (m_Index == m_LotteryReward_Logics.Count - 1)
                {
                    m_Index = -1;
                }
                m_Index++;
                return true;
            }
            else
            {
                if (m_NextLotteryDraw == LotteryDraw.Null)
                {
                    lotteryReward_Logic.ShowLight(!openLight, false);
                }
                else
                {
                    lotteryReward_Logic.ShowLight(!openLight, true);
                }
            }
            return false;
        }
        /// <summary>
        /// 改变状态
        /// </summary>
        /// <returns>是否改变</returns>
        private bool ChangeState()
        {
            // This copies the pending state into the current one. It returns true only when they
            // differed.
            if (m_NextLotteryDraw != m_LotteryDraw)
            {
                m_LotteryDraw = m_NextLotteryDraw;
                m_NextLotteryDraw = m_LotteryDraw;
                return true;
            }
            return false;
        }

        #endregion
        #region 打开面板
        /// <summary>
        /// 打开购买面板
        /// </summary>
        private void OpenPurchasePanel(bool isOpen)
        {
            // Closing is always allowed. Opening is refused with tip 1097 when the manager reports
            // no draws left.
            if (isOpen && !Global.gApp.gSystemMgr.gLotteryDataMgr.CheckDrawCount())
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1097);//抽奖次数已用完
                return;
            }
            m_purchaseNode.gameObject.SetActive(isOpen);
            if (isOpen)
            {
                // A nonzero pay id shows the SDK price string and a count of 1. Otherwise text
                // 1096 is shown, and the count text is left as it was.
                if (Global.gApp.gSystemMgr.gLotteryDataMgr.GetCurPayId() != 0)
                {
                    m_txt_price.text.text = Global.gApp.gSdkMgr.ChargeSDKMgr.GetProductPriceStr(Global.gApp.gSystemMgr.gLotteryDataMgr.GetCurPayId());
                    m_txt_count.text.text = "1";
                }
                else
                {
                    m_txt_price.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(1096);
                }
            }
        }
        /// <summary>
        /// 打开中奖面板
        /// </summary>
        /// <param name="isOpen">false = 自动领取 true = 中奖面板</param>
        private void OpenWinningPanel(bool isOpen)
        {
            // m_GetReward starts the result blink in GetRewardUIBlink, and clearing m_IsStart
            // stops stepping so the highlight stays put.
            m_GetReward = true;
            m_IsStart = false;
            DYLottery_contentItem item = Global.gApp.gSystemMgr.gLotteryDataMgr.CurLottery_contentItem;
            // Level 5 results skip the winning panel and the 2s wait, and the reward is granted at
            // once.
            if (item.level == 5)
            {
                GetReward();
                return;
            }
            m_winningNode.gameObject.SetActive(isOpen);
            if (isOpen)
            {
                // This starts the 2s timer in OpenWinningNodeDt, which later calls this method
                // with false.
                m_WinningNodeOpenDt = 0;
                // Levels 1 to 4 each show one prize node, in order from the grand prize down to
                // third.
                m_grandPrize.gameObject.SetActive(item.level == 1);
                m_Prize1st.gameObject.SetActive(item.level == 2);
                m_Prize2nd.gameObject.SetActive(item.level == 3);
                m_Prize3rd.gameObject.SetActive(item.level == 4);
            }
            else
            {
                // The false path hides the winning panel and then opens the reward window.
                GetReward();
            }
        }
        #endregion

        protected override void RegEvent(bool addListener)
        {
            base.RegEvent(addListener);
            // The purchase-success message carries an int pay id that is passed to
            // OnBuyProductSucess. Passing false for addListener removes the handler.
            Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyLotteryEventProductSucess, OnBuyProductSucess, addListener);
        }

        #region 组件
        /// <summary>
        /// 获取控件 蒙版
        /// </summary>
        public RectTransform_Image_Container img_light
        {
            // This accessor, like the others in this region, returns the serialized reference
            // unchanged, with no lookup or check.
            get
            {
                return m_img_light;
            }
        }
        /// <summary>
        /// 获取控件 按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_rule
        {
            get
            {
                return m_btn_rule;
            }
        }
        /// <summary>
        /// 获取控件 说明刷新前
        /// </summary>
        public RectTransform_Text_Container txt_allTips
        {
            get
            {
                return m_txt_allTips;
            }
        }
        /// <summary>
        /// 获取控件 抽奖节点
        /// </summary>
        public RectTransform_Container lotteryNode
        {
            get
            {
                return m_lotteryNode;
            }
        }
        /// <summary>
        /// 获取控件 按钮 
        /// </summary>
        public RectTransform_Button_Image_Container btn_close
        {
            get
            {
                return m_btn_close;
            }
        }
        /// <summary>
        /// 获取控件 按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_draw
        {
            get
            {
                return m_btn_draw;
            }
        }
        /// <summary>
        /// 获取控件 文字
        /// </summary>
        public RectTransform_Text_Container txt_1st
        {
            get
            {
                return m_txt_1st;
            }
        }
        /// <summary>
        /// 获取控件 蒙版
        /// </summary>
        public RectTransform_Image_Container img_price
        {
            get
            {
                return m_img_price;
            }
        }
        /// <summary>
        /// 获取控件 文本
        /// </summary>
        public RectTransform_Text_Container txt_ticket
        {
            get
            {
                return m_txt_ticket;
            }
        }
        /// <summary>
        /// 获取控件 蒙版 
        /// </summary>
        public RectTransform_Image_Container img_stop
        {
            get
            {
                return m_img_stop;
            }
        }
        /// <summary>
        /// 获取控件 文本
        /// </summary>
        public RectTransform_Text_Container txt_stop
        {
            get
            {
                return m_txt_stop;
            }
        }
        /// <summary>
        /// 获取控件 文本
        /// </summary>
        public RectTransform_Text_Container txt_wait
        {
            get
            {
                return m_txt_wait;
            }
        }
        /// <summary>
        /// 获取控件 购买箱子界面
        /// </summary>
        public RectTransform_Container purchaseNode
        {
            get
            {
                return m_purchaseNode;
            }
        }
        /// <summary>
        /// 获取控件 蒙版
        /// </summary>
        public RectTransform_Button_Image_Container purchaseMask
        {
            get
            {
                return m_purchaseMask;
            }
        }
        /// <summary>
        /// 获取控件 按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_cancel
        {
            get
            {
                return m_btn_cancel;
            }
        }
        /// <summary>
        /// 获取控件 文本 箱子数量
        /// </summary>
        public RectTransform_Text_Container txt_count
        {
            get
            {
                return m_txt_count;
            }
        }
        /// <summary>
        /// 获取控件 按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_purchase
        {
            get
            {
                return m_btn_purchase;
            }
        }
        /// <summary>
        /// 获取控件 文本
        /// </summary>
        public RectTransform_Text_Container txt_price
        {
            get
            {
                return m_txt_price;
            }
        }
        /// <summary>
        /// 获取控件 中奖节点
        /// </summary>
        public RectTransform_Container winningNode
        {
            get
            {
                return m_winningNode;
            }
        }
        /// <summary>
        /// 获取控件 节点
        /// </summary>
        public RectTransform_Container grandPrize
        {
            get
            {
                return m_grandPrize;
            }
        }
        /// <summary>
        /// 获取控件 节点
        /// </summary>
        public RectTransform_Container Prize1st
        {
            get
            {
                return m_Prize1st;
            }
        }
        /// <summary>
        /// 获取控件 节点
        /// </summary>
        public RectTransform_Container Prize2nd
        {
            get
            {
                return m_Prize2nd;
            }
        }
        /// <summary>
        /// 获取控件 节点
        /// </summary>
        public RectTransform_Container Prize3rd
        {
            get
            {
                return m_Prize3rd;
            }
        }
        /// <summary>
        /// 获取控件 节点
        /// </summary>
        public RectTransform_Container extraBonus
        {
            get
            {
                return m_extraBonus;
            }
        }
        /// <summary>
        /// 获取控件 按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_BG
        {
            get
            {
                return m_btn_BG;
            }
        }
        /// <summary>
        /// 获取控件 蒙版
        /// </summary>
        public RectTransform_Image_Container img_box
        {
            get
            {
                return m_img_box;
            }
        }
        /// <summary>
        /// 获取控件 蒙版
        /// </summary>
        public RectTransform_Image_Container img_boxOpen
        {
            get
            {
                return m_img_boxOpen;
            }
        }
        /// <summary>
        /// 获取控件 蒙版
        /// </summary>
        public RectTransform_Image_Container img_diamonds
        {
            get
            {
                return m_img_diamonds;
            }
        }
        /// <summary>
        /// 获取控件 节点
        /// </summary>
        public RectTransform_Container iconNode
        {
            get
            {
                return m_iconNode;
            }
        }
        /// <summary>
        /// 获取控件 按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_open
        {
            get
            {
                return m_btn_open;
            }
        }
        /// <summary>
        /// 获取控件 文本
        /// </summary>
        public RectTransform_Text_Container txt_tips
        {
            get
            {
                return m_txt_tips;
            }
        }
        /// <summary>
        /// 获取控件 规则界面
        /// </summary>
        public RectTransform_Container rateNode
        {
            get
            {
                return m_rateNode;
            }
        }
        /// <summary>
        /// 获取控件 蒙版
        /// </summary>
        public RectTransform_Button_Image_Container rateMask
        {
            get
            {
                return m_rateMask;
            }
        }
        /// <summary>
        /// 获取控件 按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_cancelRata
        {
            get
            {
                return m_btn_cancelRata;
            }
        }
        #endregion
    }
}
