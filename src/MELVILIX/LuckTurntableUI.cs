/*
 * Runs a lucky-wheel screen. It lays out sectors, separator lines and prize items from the
 * turntable manager's currently eligible entries, charges the cost of a one- or ten-draw, and
 * spins the wheel and pointer with DOTween once for each drawn entry. gTurntableMgr.StartDraw
 * returns the drawn entries in spin order, along with reward and residue item lists. Turn and
 * CheckContinueTrun chain the spins through DelayCallBack timers, and SkipAniTurn jumps straight
 * to the result. IsTurn blocks every button through TryOnClick while a round is running. Closing a
 * reward popup leads on to new-unlock screens, the residue popup, a wheel rebuild or the finished
 * state.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public partial class LuckTurntableUI : DYBaseUI
    {
        /// <summary>
        /// m_Sectors, m_Items and m_Lines are rebuilt together by RefreshAll. SetProgress indexes
        /// all three by the same position, so index i in each list belongs to
        /// m_NowTurntableItemItems[i].
        /// </summary>
        private List<LuckTurntableUI_sector> m_Sectors;
        private List<LuckTurntableUI_Line> m_Lines;
        private List<LuckTurntableUI_item> m_Items;
        /// <summary>
        /// Draw size of the current round, 1 or 10, passed to the manager's StartDraw.
        /// </summary>
        private int m_TurntableCountType;
        /// <summary>
        /// Index of the next entry to spin in m_RewardTurntableItemItems. StartDraw resets it to 0
        /// and each finished spin increments it, so during CheckContinueTrun the entry just shown
        /// is at m_TurntableCount - 1.
        /// </summary>
        private int m_TurntableCount;
        /// <summary>
        /// Both lists are filled as out parameters by the manager's StartDraw. m_RewardItems goes
        /// to the win popup and m_ResidueRewardItemDtos goes to the AllNode popup.
        /// </summary>
        private List<DYItemDTO> m_RewardItems;
        private List<DYItemDTO> m_ResidueRewardItemDtos;
        /// <summary>
        /// Entries drawn this round, in the order they are spun.
        /// </summary>
        private List<DYEvent_TurntableItemItem> m_RewardTurntableItemItems;
        /// <summary>
        /// Entries currently laid out on the wheel. CheckRefreshAll compares this list's count
        /// against a fresh GetSectorData to decide whether the wheel must be rebuilt.
        /// </summary>
        private List<DYEvent_TurntableItemItem> m_NowTurntableItemItems;
        /// <summary>
        /// While true, Update recomputes the highlighted sector every frame. Turn sets it and
        /// ShowReward clears it; the skip path never sets it.
        /// </summary>
        private bool m_UpdateLight;
        private bool m_IsTurn;
        /// <summary>
        /// The setter pushes the new state to every prize item as Click(!value), so items stop
        /// responding while a spin runs. When m_Items is still null, as on the first call from
        /// InitUI, only the flag changes.
        /// </summary>
        private bool IsTurn { get => m_IsTurn; 
            set 
            { 
                m_IsTurn = value;
                if (m_Items != null)
                {
                    foreach (var luckTurntableUI_item in m_Items)
                    {
                        luckTurntableUI_item.Click(!m_IsTurn);
                    }
                }
            }
        }
        private bool m_SkipAni;
        /// <summary>
        /// Cached total of RewardNum over all manager entries, summed lazily by CanDrawReward. A
        /// value of 0 means not summed yet, so a true total of 0 is re-summed on each call.
        /// </summary>
        private int m_AllRewardCountSum;
        [SerializeField]
        public AnimationCurve m_Curve;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
            // The layout rebuild runs 0.1s after Init. The touch mask blocks input and is removed
            // after 1s.
            gameObject.AddComponent<DelayCallBack>().SetAction(DelayLayoutImmediate, 0.1f);
            AddTouchMask();
            gameObject.AddComponent<DelayCallBack>().SetAction(RemoveTouchMask, 1f);
        }

        private void DelayLayoutImmediate()
        {
            foreach (var item in gameObject.GetComponentsInChildren<LayoutGroup>(true))
            {
                // Forces every LayoutGroup under the screen, including inactive ones, to
                // recalculate immediately.
                LayoutRebuilder.ForceRebuildLayoutImmediate(item.transform.rectTransform());
            }
        }

        protected override void InitOnceInfo()
        {
            // InitUI runs before the buttons are wired, and both run before the base class's
            // one-time setup.
            InitUI();
            BtnOnClick();
            base.InitOnceInfo();
        }

        private void BtnOnClick()
        {
            m_close.SetOnClick(TouchClose);
            m_Onelottery.SetOnClick(StartOneDraw);
            m_Tenlottery.SetOnClick(StartTenDraw);
            m_CloseBtn.SetOnClick(DelAllReward);
            // The toggle starts from the current m_SkipAni, which is false on the first open
            // because the field has no initializer.
            m_Toggel.toggle.isOn = m_SkipAni;
            // The toggle only writes the flag. StartDraw reads it when the next round begins.
            m_Toggel.toggle.onValueChanged.AddListener(ison => { m_SkipAni = ison; });
            m_captionIcon.SetOnClick(() =>
            {
                if (TryOnClick())
                    UiTools.ShowTipNode(m_captionBubble.gameObject, false);//关闭tips
            });
            m_btnTask.SetOnClick(OnOpenTask);
            // Each popup's close button clears its own content node through the shared
            // DelAwardItem.
            m_winBig.SetOnClick(() =>
            {
                DelAwardItem(m_winContent.rectTransform, m_winBig.rectTransform);
            });
            m_commonRewards.SetOnClick(() =>
            {
                DelAwardItem(m_commonContent.rectTransform, m_commonRewards.rectTransform);
            });
            m_EventItem.SetOnClick(PurchaseTips);
        }

        private void InitUI()
        {
            var gTurntableMgr = Global.gApp.gSystemMgr.gTurntableMgr;
            if (!gTurntableMgr.CheckOpen())
            {
                // Closes the screen when the activity is not open. The rest of the setup below
                // still runs after this call.
                TouchClose();
            }

            var buttons = gameObject.GetComponentsInChildren<ActivityButton>(true);
            foreach (var btn in buttons)
            {
                btn.InitListener(gTurntableMgr.NowActiveId);
            }
            // Runs before any items exist, so only the flag is reset here.
            IsTurn = false;
            gTurntableMgr.SetRed(0);
            // Gives the wheel a random starting rotation between 0 and 180 degrees.
            Vector3 showAngle = Vector3.forward * UnityEngine.Random.Range(0f, 180f);
            m_TurntableNode.rectTransform.Rotate(showAngle);
            // Consumeitme is read positionally. [0] and [2] are passed to ItemDataN.Get as item
            // ids for the single and ten draw, and [1] and [3] are formatted into the cost texts.
            var costItems = gTurntableMgr.InvalidTurntableCycleItem.Consumeitme;
            var itemDataN = Global.gApp.gGameData.ItemDataN;
            m_Oneitemicon.SetSprite(LoadSprite(itemDataN.Get(costItems[0]).image_grow));
            m_Tenitemicon.SetSprite(LoadSprite(itemDataN.Get(costItems[2]).image_grow));
            string tipLang = Global.gApp.gGameData.GetTipsInCurLanguage(1067);
            m_txtone.SetText(string.Format(tipLang, costItems[1]));
            m_txtten.SetText(string.Format(tipLang, costItems[3]));
            // The event item button shows the single-draw cost item.
            m_EventItemicon.SetSprite(LoadSprite(itemDataN.Get(costItems[0]).image_grow));
            m_Bg_Image.SetSprite(LoadSprite(gTurntableMgr.InvalidTurntableCycleItem.UIBg[0]));
            m_TurnBg.SetSprite(LoadSprite(gTurntableMgr.InvalidTurntableCycleItem.TurntableBg[0]));
            CheckTask();
            RefreshBtn();
            InitAll();
        }

        private void InitAll()
        {
            RefreshSkipAm();
            // The arguments are ignored by RefreshCost; this call only colours the cost texts and
            // shows the owned count.
            RefreshCost(0, 0d, 0d);
            UpdateActiveQuestRed();
            m_NowTurntableItemItems = GetSectorData();
            // When the big-prize check reports zero, the wheel is closed without animation instead
            // of being built.
            if (!Global.gApp.gSystemMgr.gTurntableMgr.CheckBigPrizeNumIsZero())
                RefreshAll(false);
            else
                CloseTurn(false);
        }

        private void CheckTask()
        {
            var gActivityQuestMgr = Global.gApp.gSystemMgr.gActivityQuestMgr;
            if (gActivityQuestMgr.CheckOpen(out DYEvent_EventListItem _data)
                && Global.gApp.gSystemMgr.gActivityMgr.WhetherActivitEntranceInUIShow(_data.id, GetName()))
            {
                string icon = Global.gApp.gSystemMgr.gActivityMgr.GetEntranceIconByActID(_data.id);
                // An empty icon string keeps the button's existing sprite.
                if (!icon.Equals(string.Empty))
                {
                    m_btnTask.SetSprite(LoadSprite(icon));
                }
                m_btnTask.SetActive(true);
                // UpdateActiveQuestRed is also called from InitAll, so the red dot is set twice
                // when the task button is shown.
                UpdateActiveQuestRed();
            }
            else
            {
                m_btnTask.SetActive(false);
            }
        }

        private void OnOpenTask()
        {
            if (TryOnClick() 
                && Global.gApp.gSystemMgr.gActivityQuestMgr.CheckOpen(out _))
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.QuestChangeUI);
            }
        }

        public override void TouchClose()
        {
            if (TryOnClick())
                base.TouchClose();
        }

        private bool TryOnClick()
        {
            // While a round is running, every guarded action shows a tip and is refused.
            if (IsTurn)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3615);
                return false;
            }
            return true;
        }

        private void StartOneDraw()
        {
            if (TryOnClick())
            {
                var gTurntableMgr = Global.gApp.gSystemMgr.gTurntableMgr;
                // ReduceCost both checks and spends. When it fails, a tip is shown and the
                // purchase screen is offered.
                if (gTurntableMgr.ReduceCost(1))
                {
                    m_TurntableCountType = 1;
                    StartDraw();
                }
                else
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3626);
                    PurchaseTips();
                }
            }
        }
        private void StartTenDraw()
        {
            if (TryOnClick())
            {
                // Remaining stock is checked before spending, so the ten-draw cost is never taken
                // when fewer than 10 rewards are left.
                if (CanDrawReward(10))
                {
                    if (Global.gApp.gSystemMgr.gTurntableMgr.ReduceCost(10))
                    {
                        m_TurntableCountType = 10;
                        StartDraw();
                        // Greys the ten-draw button if the draw just taken leaves fewer than 10
                        // rewards.
                        RefreshBtn();
                    }
                    else
                    {
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3626);
                        PurchaseTips();
                    }
                }
                else
                {
                    Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 3627);
                }
            }
        }

        private void RefreshBtn()
        {
            // RefreshBtn only ever turns the grey state on and never restores it.
            if (!CanDrawReward(10))
            {
                m_tenbtn_bg.image.SetGray(true);
            }
        }

        private bool CanDrawReward(int num)
        {
            if (m_AllRewardCountSum == 0)
            {
                foreach (var item in Global.gApp.gSystemMgr.gTurntableMgr.InvalidTurntableItemItems)
                {
                    m_AllRewardCountSum += item.RewardNum;
                }
            }

            // Remaining stock is the total RewardNum minus the manager's drawn count. For example,
            // a total of 50 with 43 drawn leaves 7, so CanDrawReward(10) returns false.
            return m_AllRewardCountSum - Global.gApp.gSystemMgr.gTurntableMgr.GetCountSum() >= num;
        }

        //打开购买礼包界面
        private void PurchaseTips() 
        {
            if (TryOnClick()
                && Global.gApp.gSystemMgr.gActivityMgr.CheckOpenByType(DataMgr.ActivityType.Purchase,out _))
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.PurchaseGiftUI);
            }
        }

        #region Turn

        private void StartDraw()
        {
            m_TurntableCount = 0;
            // The manager decides the results up front. The animation only replays the returned
            // entries.
            m_RewardTurntableItemItems
                = Global.gApp.gSystemMgr.gTurntableMgr.StartDraw(m_TurntableCountType,
                out m_RewardItems, out m_ResidueRewardItemDtos);
            if (!m_SkipAni)
            {
                ContinueTrun();
            }
            else
            {
                SkipAniTurn();
            }
        }

        /// <summary>
        /// 连续转动
        /// </summary>
        private void ContinueTrun()
        {
            // Turn only starts tweens and returns at once, so IsTurn is raised right after it. The
            // chain then runs through the tweens' completion callbacks.
            Turn(m_RewardTurntableItemItems[m_TurntableCount]);
            IsTurn = true;
        }

        /// <summary>
        /// 转动
        /// </summary>
        /// <param name="turntableItemItem"></param>
        private void Turn(DYEvent_TurntableItemItem turntableItemItem)
        {
            // Both transforms are zeroed first, so the tween targets below are absolute angles
            // measured from 0.
            ResetAngle();
            if (turntableItemItem != null)
            {
                // Only a sector matching the entry's id starts the tweens and the completion
                // callback that continues the round.
                LuckTurntableUI_sector sector = m_Sectors.Find(x => x.TurntableItemItem.id == turntableItemItem.id);
                if (sector != null)
                {
                    m_UpdateLight = true;
                    // The random offset r is added to both targets. The wheel ends at 720+r
                    // degrees and the pointer at -1080+r-a, where a is the sector's random angle.
                    // The pointer therefore lands a degrees clockwise within the wheel's frame.
                    // For example, r=100 and a=45 leave the wheel at 100 degrees and the pointer
                    // at 55 degrees, which is 45 behind.
                    Vector3 showAngle = Vector3.forward * UnityEngine.Random.Range(0f, 180f);
                    var awardAngle = Vector3.back * sector.GetRandomAngle();

                    // Passes each item the negated final wheel offset, matching the rotation the
                    // wheel will end on.
                    SetItemRewardAngle(-showAngle.z);
                    m_texiao_huoxing.gameObject.SetActive(true);
                    gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                    {
                        m_texiao_huoxing.gameObject.SetActive(false);
                    }, 3.5f);
                    // The wheel runs for 3s with OutQuint, and the pointer runs for 4s with
                    // m_Curve, so the pointer settles after the wheel stops.
                    m_TurntableNode.rectTransform
                    .DORotate(Vector3.forward * 360 * 2 + showAngle, 3f, RotateMode.FastBeyond360)
                    .SetEase(Ease.OutQuint);
                    m_pointer.rectTransform.DORotate(Vector3.back * 360 * 2 + Vector3.back * 360
                    + showAngle + awardAngle, 4f, RotateMode.FastBeyond360)
                    .SetEase(m_Curve)
                    .OnComplete(() =>
                    {
                        // The order matters. The displayed count drops first so CheckContinueTrun
                        // can see it reach zero, and the index advances before RefreshSkipAm and
                        // the continue check read it.
                        RefreshItemNumAndShowEffect(turntableItemItem);
                        m_TurntableCount++;
                        RefreshSkipAm();
                        if (!CheckContinueTrun())
                        {
                            gameObject.AddComponent<DelayCallBack>()
                            .SetAction(ShowReward, m_ShowRewardDelay);
                        }
                    });
                }
            }
        }

        /// <summary>
        /// 检查连续转动是否结束
        /// </summary>
        /// <returns></returns>
        private bool CheckContinueTrun()
        {
            if (m_TurntableCount < m_RewardTurntableItemItems.Count)
            {
                // The entry just shown is at m_TurntableCount - 1. If its displayed count has
                // reached 0, the wheel is rebuilt without it before the next spin.
                if (CheckRefreshAll(m_RewardTurntableItemItems[m_TurntableCount - 1]))
                {
                    m_NowTurntableItemItems.Remove(m_RewardTurntableItemItems[m_TurntableCount - 1]);
                    // Counts are snapshotted by id before RefreshAll destroys the items. The new
                    // items then show the counts already animated down instead of fresh manager
                    // values.
                    var dic = RecordItemCount();
                    RefreshAll();
                    if (dic.Count > 0)
                    {
                        foreach (var item in m_Items)
                        {
                            if (dic.ContainsKey(item.TurntableItemItem.id))
                                item.RefreshNum(dic[item.TurntableItemItem.id]);
                        }
                    }
                    // Re-highlights the entries spun earlier in this round. The entry just spun
                    // was removed from the wheel, so its Find returns null.
                    for (int i = 0; i < m_TurntableCount - 1; i++)
                    {
                        var id = m_RewardTurntableItemItems[i].id;
                        var item = m_Items.Find(x => x.TurntableItemItem.id == id);
                        if (item != null)
                            item.ShowEffect(true);
                    }

                    // A rebuild waits m_RefreshAllDelay (1.5s) before the next spin, and a plain
                    // continue waits m_ShowRewardDelay (0.5s).
                    gameObject.AddComponent<DelayCallBack>()
                        .SetAction(ContinueTrun, m_RefreshAllDelay);
                }
                else
                {
                    gameObject.AddComponent<DelayCallBack>()
                        .SetAction(ContinueTrun, m_ShowRewardDelay);
                }
                return true;
            }
            // Returning false on the last entry makes the caller schedule ShowReward.
            return false;
        }

        private void SetItemRewardAngle(float angleZ)
        {
            foreach (var luckTurntableUI_item in m_Items)
            {
                luckTurntableUI_item.SetItemRotate(angleZ);
            }
        }

        /// <summary>
        /// 转动后刷新剩余数量以及显示特效
        /// </summary>
        /// <param name="turntableItemItem"></param>
        private void RefreshItemNumAndShowEffect(DYEvent_TurntableItemItem turntableItemItem)
        {
            foreach (var luckTurntableUI_item in m_Items)
            {
                if (luckTurntableUI_item.TurntableItemItem.id == turntableItemItem.id)
                {
                    // Every item whose id matches is updated, so duplicate ids on the wheel would
                    // all drop together.
                    luckTurntableUI_item.DynamicRefreshNum();
                    luckTurntableUI_item.ShowEffect(true);
                }
            }
        }

        private void CloseAllLight()
        {
            for (int i = m_Sectors.Count - 1; i >= 0; i--)
            {
                m_Sectors[i].Light.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 重置旋转角度
        /// </summary>
        private void ResetAngle()
        {
            // Lets the next Turn start both tweens from a zero rotation.
            m_pointer.rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
            m_TurntableNode.rectTransform.localRotation = Quaternion.Euler(Vector3.zero);
        }

        private void SkipAniTurn()
        {
            // No tweens run on this path and m_UpdateLight stays false, so Update never moves the
            // highlight.
            IsTurn = true;
            FindRewardRotate();
        }

        private void FindRewardRotate()
        {
            int index = m_RewardTurntableItemItems.Count - 1;
            foreach (var item in m_Items)
            {
                // Without animation, counts are taken straight from the manager (RewardNum -
                // GetCount). No mid-round wheel rebuild happens; the change is picked up later in
                // ShowAllKindsTips.
                item.RefreshNum(item.TurntableItemItem.RewardNum - Global.gApp.gSystemMgr.gTurntableMgr.GetCount(item.TurntableItemItem.id));
            }
            foreach (var rewardItem in m_RewardTurntableItemItems)
            {
                var item = m_Items.Find(x => x.TurntableItemItem.id == rewardItem.id);
                if (item != null)
                    item.ShowEffect(true);
            }

            // Only the round's last entry positions the pointer, and ShowReward is scheduled only
            // when that entry has an item on the wheel.
            if (m_Items.Find(x => x.TurntableItemItem.id == m_RewardTurntableItemItems[index].id) != null)
            {
                //分析一下是通过指针角度来记算，如果是一次多选，应该会计算错误。当时就没考虑了。
                m_pointer.rectTransform.rotation = m_Items.Find(x => x.TurntableItemItem.id == m_RewardTurntableItemItems[index].id).transform.rotation;
                gameObject.AddComponent<DelayCallBack>()
                .SetAction(ShowReward, m_ShowRewardDelay);
            }
        }

        /// <summary>
        /// 配合等待UI广播的动画播放
        /// </summary>
        private void ShowReward()
        {
            // The last lit sector stays lit after m_UpdateLight is cleared, until DelAwardItem
            // calls CloseAllLight.
            IsTurn = false;
            foreach (var item in m_Items)
            {
                item.ShowEffect(false);
            }
            m_UpdateLight = false;
            RectTransform parentNode = null;
            RectTransform tipsUI = null;
            // Any entry that is not General selects the big-win popup and stops the search.
            // Otherwise the common-rewards popup is used.
            foreach (var item in m_RewardTurntableItemItems)
            {
                if (item.Type != (int)EReward.General)
                {
                    tipsUI = m_winBig.rectTransform;
                    parentNode = m_winContent.rectTransform;
                    break;
                }
                else
                {
                    tipsUI = m_commonRewards.rectTransform;
                    parentNode = m_commonContent.rectTransform;
                }
            }
            // Each reward item gets a pooled AwardItem parented under the chosen content node with
            // a zero position and unit scale.
            foreach (var itemDto in m_RewardItems)
            {
                var item = m_AwardItem.GetInstance();
                item.transform.SetParent(parentNode, false);
                item.transform.localPosition = Vector3.zero;
                item.transform.localScale = Vector3.one;
                DYUIResCfg.GetItemIconNode(item.transform).Init(itemDto.itemId, itemDto.num);
            }
            tipsUI.gameObject.SetActive(true);
        }

        /// <summary>
        /// 关闭奖励Tips
        /// </summary>
        private void DelAwardItem(Transform rewardParentNode, Transform tipsUI)
        {
            CloseAllLight();
            tipsUI.gameObject.SetActive(false);
            // Children are destroyed outright rather than returned to the AwardItem pool.
            // ReleaseList later skips those references because Unity reports destroyed objects as
            // null.
            for (int i = rewardParentNode.childCount - 1; i >= 0; i--)
            {
                GameObject.Destroy(rewardParentNode.GetChild(i).gameObject);
            }
            // When an unlock screen opened, ShowAllKindsTips runs later as that screen's callback.
            if (!CheckShowRewardSingle())
                ShowAllKindsTips();
        }

        /// <summary>
        /// 展示五种奖励提示
        /// </summary>
        private void ShowAllKindsTips()
        {
            // The residue popup takes priority. Its close button leads to DelAllReward, which
            // closes the wheel without the rebuild check below.
            if (!ShowResidueReward())
            {
                if (CheckRefreshAll())
                {
                    // The eligible set changed, so the laid-out list is replaced before it is
                    // rebuilt or closed.
                    m_NowTurntableItemItems = GetSectorData();

                    if (!Global.gApp.gSystemMgr.gTurntableMgr.CheckBigPrizeNumIsZero())
                        RefreshAll();
                    else
                        CloseTurn();
                }
            }
        }

        /// <summary>
        /// 展示三种News奖励
        /// </summary>
        private bool CheckShowRewardSingle()
        {
            // Returns true at the first ItemRewards result whose showtype is one of the three
            // listed below; other showtypes are skipped. Only the three
            // listed showtypes open an unlock screen that later calls back. Reward[0] is read as
            // an item id.
            foreach (var item in m_RewardTurntableItemItems)
            {
                if (item.Type == (int)EReward.ItemRewards)
                {
                    var itemdata = Global.gApp.gGameData.ItemDataN.Get(item.Reward[0]);
                    switch (itemdata.showtype)
                    {
                        case (int)EReward.NewHero:
                            (Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewHeroUI) as GetNewHeroUI)
                                .RefreshUI(itemdata, ShowAllKindsTips);
                            break;
                        case (int)EReward.NewWP:
                            (Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewWPUI) as GetNewWPUI)
                                .RefreshUI(itemdata, ShowAllKindsTips);
                            break;
                        case (int)EReward.NewRobot:
                            (Global.gApp.gUiMgr.OpenUI(DYUICfg.GetNewRobotUI) as GetNewRobotUI)
                                .RefreshUI(itemdata, ShowAllKindsTips);
                            break;
                        default:
                            continue;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查展示日志或其他资源
        /// </summary>
        /// <returns></returns>
        private bool ShowResidueReward()
        {
            if (m_ResidueRewardItemDtos != null
              && m_ResidueRewardItemDtos.Count > 0)
            {
                // Each residue DTO becomes a pooled AwardItem under m_AllContent, placed the same
                // way as in ShowReward.
                m_AllNode.gameObject.SetActive(true);
                foreach (var itemDto in m_ResidueRewardItemDtos)
                {
                    var item = m_AwardItem.GetInstance();
                    item.transform.SetParent(m_AllContent.rectTransform, false);
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    DYUIResCfg.GetItemIconNode(item.transform).Init(itemDto.itemId, itemDto.num);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// 关闭转盘
        /// </summary>
        private void CloseTurn(bool isAni = true)
        {
            if (isAni)
            {
                // With isAni set, both nodes' DOTweenAnimations restart and the refresh effect
                // flashes for 0.5s. The nodes are still deactivated in this same call.
                var pointDOTween = m_TurntableNode.gameObject.GetComponent<DOTweenAnimation>();
                pointDOTween.DORestart();
                pointDOTween.DOPlay();
                var turntableDOTween = m_pointerNode.gameObject.GetComponent<DOTweenAnimation>();
                turntableDOTween.DORestart();
                turntableDOTween.DOPlay();
                m_texiao_shuaxin.gameObject.SetActive(true);
                gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                {
                    m_texiao_shuaxin.gameObject.SetActive(false);
                }, 0.5f);
            }
            m_TurntableNode.gameObject.SetActive(false);
            m_pointerNode.gameObject.SetActive(false);
            // The finished state hides both draw buttons and the skip toggle, so no further draws
            // can start from this screen.
            m_Finish.gameObject.SetActive(true);
            m_Finishtips.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(3620));
            m_Onelottery.gameObject.SetActive(false);
            m_Tenlottery.gameObject.SetActive(false);
            m_Toggel.gameObject.SetActive(false);
        }

        /// <summary>
        /// 关闭奖励日志或其他资源
        /// </summary>
        private void DelAllReward()
        {
            m_AllNode.SetActive(false);
            CloseTurn();
        }

        /// <summary>
        /// 每抽一轮奖励检查是否重新刷新
        /// </summary>
        /// <param name="turntableItemItem"></param>
        /// <returns></returns>
        private bool CheckRefreshAll(DYEvent_TurntableItemItem turntableItemItem)
        {
            foreach (var item in m_Items)
            {
                if (item.TurntableItemItem.id == turntableItemItem.id)
                {
                    // Uses the item's displayed NowNum, not the manager's count. For example, an
                    // item showing 1 that has just been animated to 0 returns true. An entry with
                    // no item on the wheel returns false.
                    return item.NowNum == 0;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查已刷新的扇形数和当前扇形是否同数
        /// </summary>
        private bool CheckRefreshAll()
        {
            // Compares only the counts, so the check reports a change only when the number of
            // eligible entries differs.
            if (GetSectorData().Count != m_NowTurntableItemItems.Count)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 重置刷新所有
        /// </summary>
        private void RefreshAll(bool isAni = true)
        {
            if (isAni)
            {
                m_texiao_shuaxin.gameObject.SetActive(true);
                gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                {
                    m_texiao_shuaxin.gameObject.SetActive(false);
                }, 0.5f);
            }
            // Items and lines are rebuilt after the sectors. SetProgress requires all three lists
            // to match m_NowTurntableItemItems in length and order.
            RefreshSector(m_NowTurntableItemItems);
            RefreshItem(m_NowTurntableItemItems);
            RefreshLine(m_NowTurntableItemItems);
            int partSum = 0;
            foreach (var item in m_NowTurntableItemItems)
            {
                // The Rate values are summed to normalise each entry's share of the circle.
                partSum += item.Rate;
            }

            SetProgress(m_NowTurntableItemItems, partSum);
        }

        /// <summary>
        /// 记录对应物品N的数量 
        /// (解决用于新随机出来的扇形刷新奖励物N的数量无法同步最新的奖励剩余数量,检查旧的UI的数量)
        /// (而旧的UI数量通过判断上一次扣除的扇形数据、以及list于UI是否顺序保持一致情况下，性能更佳。)
        /// </summary>
        /// <returns></returns>
        private Dictionary<int, int> RecordItemCount()
        {
            var dic = new Dictionary<int, int>();
            if (m_Items != null)
            {
                for (int i = m_Items.Count - 1; i >= 0; i--)
                {
                    // Dictionary.Add throws on a repeated key, so ids on the wheel must be unique
                    // here.
                    dic.Add(m_Items[i].TurntableItemItem.id, m_Items[i].NowNum);
                }
            }
            return dic;
        }

        private void RefreshItem(List<DYEvent_TurntableItemItem> turntableItemItems)
        {
            if (m_Items != null)
            {
                for (int i = m_Items.Count - 1; i >= 0; i--)
                {
                    // Old items are destroyed rather than cached. New ones always come from the
                    // pool's template, or from its queue if the queue holds anything.
                    Destroy(m_Items[i].gameObject);
                }
                m_Items.Clear();
            }
            m_Items = new List<LuckTurntableUI_item>();
            foreach (var tii in turntableItemItems)
            {
                var t = m_item.GetInstance();
                t.Init(tii);
                // The initial count is the configured number minus the manager's drawn count. For
                // example, RewardNum 5 with 2 drawn shows 3.
                t.RefreshNum(tii.RewardNum - Global.gApp.gSystemMgr.gTurntableMgr.GetCount(tii.id));
                t.transform.SetAsLastSibling();
                m_Items.Add(t);
            }
        }

        private void RefreshSector(List<DYEvent_TurntableItemItem> turntableItemItems)
        {
            if (m_Sectors != null)
            {
                for (int i = m_Sectors.Count - 1; i >= 0; i--)
                {
                    Destroy(m_Sectors[i].gameObject);
                }
                m_Sectors.Clear();
            }
            m_Sectors = new List<LuckTurntableUI_sector>();

            int count = 0;
            foreach (var item in turntableItemItems)
            {
                // Each sector is moved to the end of its siblings, so sibling order follows the
                // list order.
                var t = m_sector.GetInstance();
                t.transform.SetAsLastSibling();
                t.Init(item);
                m_Sectors.Add(t);
                count++;
            }
        }

        private void RefreshLine(List<DYEvent_TurntableItemItem> turntableItemItems)
        {
            if (m_Lines != null)
            {
                for (int i = m_Lines.Count - 1; i >= 0; i--)
                {
                    Destroy(m_Lines[i].gameObject);
                }
                m_Lines.Clear();
            }
            m_Lines = new List<LuckTurntableUI_Line>();
            foreach (var item in turntableItemItems)
            {
                // Lines are only created and ordered here; their angles are set in SetProgress.
                var t = m_Line.GetInstance();
                t.transform.SetAsLastSibling();
                m_Lines.Add(t);
            }
        }

        private void SetProgress(List<DYEvent_TurntableItemItem> turntableItemItems, float partSum)
        {
            var progress = 0f;
            var lastPogress = 0f;
            int count = 0;
            foreach (var item in turntableItemItems)
            {
                // Fractions are cumulative. Rates of 10, 30 and 60 give partSum 100, so the
                // progress values are 0.1, 0.4 and 1.0. Each sector and item receives the span
                // from the previous value to the new one.
                var rate = item.Rate / partSum;
                progress += rate;

                m_Sectors[count].Progress(progress, lastPogress);
                // Items also receive the wheel's current z angle, negated.
                m_Items[count].Progress(progress, lastPogress, -m_TurntableNode.rectTransform.rotation.eulerAngles.z);

                // The clamp holds a float sum that drifts past 1 at a full turn. In the example
                // above, the lines rotate by -36, -144 and -360 degrees.
                var angle = Vector3.back * MathF.Min(progress, 1) * 360;
                // Rotate is relative, applied on top of the template rotation each new line copies
                // from the pool.
                m_Lines[count].transform.Rotate(angle);

                lastPogress = progress;
                count++;
            }
        }

        /// <summary>
        /// 刷新跳过动画按钮
        /// </summary>
        private void RefreshSkipAm()
        {
            int skipTimes = Global.gApp.gSystemMgr.gTurntableMgr.InvalidTurntableCycleItem.SkipAm;
            // The skip toggle appears only once the total number of draws reaches the configured
            // SkipAm.
            if (Global.gApp.gSystemMgr.gTurntableMgr.GetCountSum() >= skipTimes)
            {
                m_Toggel.gameObject.SetActive(true);
                LayoutRebuilder.ForceRebuildLayoutImmediate(m_Toggel.rectTransform);
            }
            else
            {
                m_Toggel.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 获取扇形表数据
        /// </summary>
        /// <returns></returns>
        private List<DYEvent_TurntableItemItem> GetSectorData()
        {
            var ls = new List<DYEvent_TurntableItemItem>();
            var gTurntableMgr= Global.gApp.gSystemMgr.gTurntableMgr;
            foreach (var item in gTurntableMgr.InvalidTurntableItemItems)
            {
                // Only entries passing the manager's rate check become sectors, so this list can
                // shrink between rounds.
                if (gTurntableMgr.CheckInvalidTurntableItemItemRate(item))
                {
                    ls.Add(item);
                }
            }
            return ls;
        }

        #endregion

        protected override void OnRegEvent(bool isReg)
        {
            base.OnRegEvent(isReg);
            // The same method registers or unregisters both handlers depending on isReg.
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ActivityQuest, UpdateActiveQuestRed, isReg);
            Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, RefreshCost, isReg);
        }

        private void RefreshCost(int arg1, double arg2, double arg3)
        {
            // Each cost text turns white when affordable and red when not. The balance shown is
            // the owned count of the single-draw cost item.
            if (Global.gApp.gSystemMgr.gTurntableMgr.CanReduceCost(1))
            {
                m_txtone.SetTextColor(Color.white);
            }
            else
            {
                m_txtone.SetTextColor(DYColorUtil.RedColor);
            }
            if (Global.gApp.gSystemMgr.gTurntableMgr.CanReduceCost(10))
            {
                m_txtten.SetTextColor(Color.white);
            }
            else
            {
                m_txtten.SetTextColor(DYColorUtil.RedColor);
            }
            var costItems = Global.gApp.gSystemMgr.gTurntableMgr.InvalidTurntableCycleItem.Consumeitme;
            m_value.SetText(Global.gApp.gGameItemFactory.GetItemCount(costItems[0]).ToString());
        }

        /// <summary>
        /// Delays, in seconds, for the DelayCallBack timers in Turn, CheckContinueTrun,
        /// FindRewardRotate and ShowReward.
        /// </summary>
        private float m_RefreshAllDelay = 1.5f;
        private float m_ShowRewardDelay = 0.5f;

        private void UpdateActiveQuestRed()
        {
            m_taskRed.SetActive(Global.gApp.gSystemMgr.gActivityQuestMgr.IsRed());
        }

        private void Dt()
        {
            // Rewrites the activity time text every frame from the manager's string.
            m_ActivityTime.SetText(Global.gApp.gSystemMgr.gTurntableMgr.GetDt());
        }

        private void Update()
        {
            Dt();
            if (m_UpdateLight)//光源是根据指针角度和转盘角度和转盘位置实时变化。
            {
                // Converts the pointer to a clockwise angle and adds the wheel angle. The sum
                // stays below 720, so one subtraction wraps it into [0, 360). For example, a
                // pointer at 300 degrees gives 60, and 60 plus a wheel at 330 is 390, which wraps
                // to 30.
                float pointerAngle = 360 - m_pointer.rectTransform.rotation.eulerAngles.z;
                float turntableAngle = m_TurntableNode.rectTransform.rotation.eulerAngles.z;
                float totalAngle = pointerAngle + turntableAngle;
                totalAngle = totalAngle >= 360 ? totalAngle - 360 : totalAngle;
                CloseAllLight();
                // Scans from the last sector down and lights the first whose start angle is at
                // most the total. This relies on sector start angles ascending in list order.
                for (int i = m_Sectors.Count - 1; i >= 0; i--)
                {
                    var sector = m_Sectors[i];
                    if (totalAngle >= sector.GetLastGetAngle())
                    {
                        sector.Light.gameObject.SetActive(true);
                        break;
                    }
                }
            }
        }

        protected override void OnReleaseList()
        {
            // Destroys the instances each pool has handed out; see ReleaseList.
            AwardItem.ReleaseList();
            item.ReleaseList();
            Line.ReleaseList();
            sector.ReleaseList();
        }
    }
}
