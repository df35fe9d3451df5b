/*
 * Runs the panel for a robot draw-pool activity: the single-draw and ten-draw buttons, their
 * prices, and a progress bar with milestone reward boxes. InitOnce wires the click handlers.
 * InitUI builds the boxes and fills in costs, progress and activity art. InitReward must run
 * before any progress refresh, because it sets MaxCount, the count that fills the whole bar;
 * m_BoxWidth must be read before InitReward, because box positions scale by it. A draw goes
 * through the activity manager and updates the cost labels at once. Progress and box states are
 * refreshed when the draw-result window closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MELVILIX;
using MELVILIX.DataMgr;
using MELVILIX.Shop;
using System;
using DG.Tweening;


namespace MELVILIX
{
    public class RobotUpPoolNode : DYBaseResUI, IShop
    {
        /// <summary>
        /// Largest RewardInfo.Count among the boxes, found in InitReward; it is the count that maps
        /// to the full bar width and to full progress fill.
        /// </summary>
        private float MaxCount;
        /// <summary>
        /// Pixel width of the box row, captured in InitUI; a box with Count equal to MaxCount sits
        /// at this x offset.
        /// </summary>
        private float m_BoxWidth;
        /// <summary>
        /// Count last shown by RefreshProgress; a different count is what selects the animated
        /// path. It starts at 0, so a first count of 0 takes the unchanged path.
        /// </summary>
        private int m_Value;
        /// <summary>
        /// Boxes created by InitReward from the m_Box template, in the order the reward map
        /// enumerates its values.
        /// </summary>
        private List<RobotUpPoolNode_Box> Boxes;
        public void InitUI()
        {
            // Must be read before InitReward, whose SetPos multiplies by this width.
            m_BoxWidth = m_boxNode.rectTransform.sizeDelta.x;
            InitReward();
            ChangeLanguage();
            RefeshCost();
            RefreshUI();
            var activity = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.RobotUpPoolCycleItem;
            // Attaches the first entry of ActivityEffect under the effect node, so the activity
            // config needs at least one entry.
            UiTools.GetEffect(activity.ActivityEffect[0], m_effectNode.rectTransform);
            var imgPath = activity.ActivityBg;
            var spr = LoadSprite(imgPath, false);
            m_effectNode.SetSprite(spr, false);
            m_txt_title.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(activity.ActivityTip));
        }

        /// <summary>
        /// Registers handlers for draws, the rate rules, the robot preview and the ticket node.
        /// </summary>
        public void InitOnce()
        {
            m_Btn1.SetOnClick(() => OnSingleDraw());
            m_Btn10.SetOnClick(() => OnContinueDraw());
            m_btn_adRules.SetOnClick(() =>
            {
                var drawRateUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawRateUI) as DrawRateUI;
                drawRateUI.ShowActivityRobot();
            });

            m_btn_preview.SetOnClick(() =>
            {
                // The preview opens only when the robot manager resolves the exhibit item id to a
                // robot; otherwise the click does nothing.
                var robotID = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.RobotUpPoolCycleItem.ExhibitItme;
                var robot = Global.gApp.gSystemMgr.gRobotMgr.GetRobotPreviewByItemId(robotID);
                if (robot != null)
                {
                    var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.RobotDetailUIForPreview) as ItemRobotDetailUI;
                    ui.ShowRobot(robot);
                }
            });

            m_ticketNode.SetOnClick(() => PurchaseTips());
        }

        private void PurchaseTips()
        {
            // The gift purchase window opens only while the activity manager reports activity type
            // 2 as open.
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenByType(2, out var list))
            {
                Global.gApp.gUiMgr.OpenUI(DYUICfg.PurchaseGiftUI);
            }
        }

        /// <summary>
        /// Draws once if either the currency cost or the ticket cost can be paid for one draw;
        /// otherwise it opens the diamond purchase tips instead.
        /// </summary>
        private void OnSingleDraw()
        {
            if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.HasRobotCost(1) || Global.gApp.gSystemMgr.gActivityRobotPoolMgr.HasRobotTicket(1))
            {
                ShowDrawReward(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.DrawRobot(1), 1);
                return;
            }

            Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
        }
        
        /// <summary>
        /// Same as OnSingleDraw, but it checks and draws for a batch of 10.
        /// </summary>
        private void OnContinueDraw()
        {
            if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.HasRobotCost(10) || Global.gApp.gSystemMgr.gActivityRobotPoolMgr.HasRobotTicket(10))
            {
                ShowDrawReward(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.DrawRobot(10), 10);
                return;
            }
            Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI);
        }
        
        /// <summary>
        /// With a null or empty result it returns before opening any window and without refreshing
        /// the prices. Otherwise the close callback refreshes progress first, then plays the shop's
        /// fly effect from the single-draw button's position. Counts 1 and 10 make the same call;
        /// any other count plays no effect.
        /// </summary>
        private void ShowDrawReward(List<RobotDrawInfo> rewards, int count)
        {
            if (rewards == null || rewards.Count == 0)
            {
                return;
            }
            var drawRobotUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.DrawRobotUI) as DrawRobotUI;
            drawRobotUI.ShowReward(rewards);
            drawRobotUI.SetCloseCallback(() =>
            {
                RefreshProgress();
                var shopUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.ShopUI) as ShopUI;
                if (shopUI != null)
                {
                    var pos = m_Btn1.rectTransform.position;
                    switch (count)
                    {
                        case 1:
                            shopUI.FlyEfffectEquipUpPool(pos);
                            break;
                        case 10:
                            shopUI.FlyEfffectEquipUpPool(pos);
                            break;
                    }
                }
            });
            // Runs right away, not in the close callback, so the prices already reflect spent
            // resources while the result window is open.
            RefeshCost();
        }
        
        /// <summary>
        /// Refreshes both buttons; the type values 1 and 10 are the only ones the cost helpers
        /// handle.
        /// </summary>
        public void RefeshCost()
        {
            TryRefreshTickCost(1);
            TryRefreshTickCost(10);
        }

        /// <summary>
        /// Chooses what a button shows, in this order. If a ticket is configured and HasRobotTicket
        /// is true, it shows the ticket count over the cost with the marker on. If a ticket is
        /// configured but that check is false, it shows the item price if one is configured, and
        /// otherwise falls back to the ticket text. If no ticket is configured, it hides the ticket
        /// node and tries the item price; with neither configured the button is left as it was.
        /// </summary>
        private void TryRefreshTickCost(int activityRobotPoolType)
        {
            var activityRobotPoolMgr = Global.gApp.gSystemMgr.gActivityRobotPoolMgr;
            // Both entries are required: index 0 is the single-draw cost and index 1 the ten-draw
            // cost. An id of -1 means no ticket item.
            if (activityRobotPoolMgr.ActiveityTickCost.Length >= 2 && activityRobotPoolMgr.ActiveityTickCostID != -1)
            {
                m_ticketNode.SetActive(true);
                m_txt_ticketNum.SetText(Global.gApp.gGameItemFactory.GetItemCount(activityRobotPoolMgr.ActiveityTickCostID).ToString());
                DYItemItem itemItem = null;
                string priceTxt = string.Empty;
                bool isRed = false;
                int cost = 0;
                // A type other than 1 or 10 leaves cost at 0, and the final RefeshCost call then
                // changes nothing.
                switch (activityRobotPoolType)
                {
                    case 1:
                        cost = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ActiveityTickCost[0];
                        break;
                    case 10:
                        cost = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ActiveityTickCost[1];
                        break;
                }
                if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.HasRobotTicket(activityRobotPoolType))
                {
                    // Label format is owned/cost; for example, 3 tickets owned and a cost of 10
                    // gives "3/10".
                    priceTxt = Global.gApp.gGameItemFactory.GetItemCount(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ActiveityTickCostID).ToString() + "/" + cost.ToString();
                    itemItem = Global.gApp.gGameData.ItemDataN.Get(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ActiveityTickCostID);
                    isRed = true;
                }
                else
                {
                    if (TryRefreshItemCost(activityRobotPoolType))
                    {
                        return;
                    }
                    // Without a currency price, the ticket price is shown instead.
                    priceTxt = Global.gApp.gGameItemFactory.GetItemCount(activityRobotPoolMgr.ActiveityTickCostID).ToString() + "/" + cost.ToString();
                    itemItem = Global.gApp.gGameData.ItemDataN.Get(activityRobotPoolMgr.ActiveityTickCostID);
                }
                RefeshCost(itemItem, priceTxt, activityRobotPoolType, isRed);
            }
            else
            {
                m_ticketNode.SetActive(false);
                TryRefreshItemCost(activityRobotPoolType);
            }
        }

        /// <summary>
        /// Returns true only when an item price is configured and the button was updated. The label
        /// is the bare price number, and isRed stays false, so the marker is hidden.
        /// </summary>
        private bool TryRefreshItemCost(int activityRobotPoolType)
        {
            var activityRobotPoolMgr = Global.gApp.gSystemMgr.gActivityRobotPoolMgr;
            if (activityRobotPoolMgr.ActiveityItemCost.Length >= 2 && activityRobotPoolMgr.ActiveityItemCostID != -1)
            {
                DYItemItem itemItem = null;
                string priceTxt = string.Empty;
                bool isRed = false;
                switch (activityRobotPoolType)
                {
                    case 1:
                        priceTxt = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ActiveityItemCost[0].ToString();
                        break;
                    case 10:
                        priceTxt = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ActiveityItemCost[1].ToString();
                        break;
                }
                
                itemItem = Global.gApp.gGameData.ItemDataN.Get(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.ActiveityItemCostID);
                RefeshCost(itemItem, priceTxt, activityRobotPoolType, isRed);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Writes the price, the currency icon and the marker for button 1 or button 10; other
        /// types are ignored. itemItem must be non-null because its image_grow sprite path is
        /// loaded.
        /// </summary>
        private void RefeshCost(DYItemItem itemItem, string priceTxt, int activityRobotPoolType, bool isRed)
        {
            switch (activityRobotPoolType)
            {
                case 1:
                    m_OverPrice1.SetText(priceTxt);
                    m_imgMoney1.SetSprite(LoadSprite(itemItem.image_grow, false), false);
                    m_img_1xRP.SetActive(isRed);
                    break;
                case 10:
                    m_OverPrice10.SetText(priceTxt);
                    m_imgMoney10.SetSprite(LoadSprite(itemItem.image_grow, false), false);
                    m_img_10xRP.SetActive(isRed);
                    break;
            }
        }

        /// <summary>
        /// Creates one box per reward entry from the pooled template and records the largest Count
        /// in MaxCount before positioning. A null reward map hides this whole panel, leaving Boxes
        /// empty.
        /// </summary>
        private void InitReward()
        {
            Boxes = new List<RobotUpPoolNode_Box>();
            if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.RewardInfoMap == null)
            {
                gameObject.SetActive(false);
                return;
            }
            foreach (var info in Global.gApp.gSystemMgr.gActivityRobotPoolMgr.RewardInfoMap.Values)
            {
                MaxCount = Mathf.Max(info.Count, MaxCount);
                var box = Box.GetInstance();
                box.Init(info);
                // GetInstance places each clone right after the template, so without this each new
                // box would come before the earlier ones; moving each one last keeps them in
                // enumeration order.
                box.transform.SetAsLastSibling();
                Boxes.Add(box);
            }
            SetPos();
        }

        private void SetPos()
        {
            foreach (var box in Boxes)
            {
                var localPos = box.rectTransform().localPosition;
                // Places the box at Count / MaxCount of the width, rounded up to two decimals. For
                // example, Count 1, MaxCount 3 and width 100 give 33.333…, then 3333.33… after the
                // ×100, Ceil gives 3334, and /100 gives 33.34.
                float xPos = Mathf.Ceil(box.RewardInfo.Count / MaxCount * m_BoxWidth * 100) / 100;
                    
                // Only x changes; the box keeps its y, and z is reset to 0.
                box.rectTransform().localPosition = new Vector3(xPos, localPos.y, 0);
            }
        }
        
        /// <summary>
        /// Restarting before playing makes the tween start over from its beginning on every call; a
        /// missing component is skipped.
        /// </summary>
        private void PlayAni(DOTweenAnimation animation)
        {
            if (animation != null)
            {
                animation.DORestart();
                animation.DOPlay();
            }
        }

        private void RefreshBoxState()
        {
            foreach (var box in Boxes)
            {
                box.RefreshState();
            }
        }

        /// <summary>
        /// When the count has changed and animation is on, it re-triggers the number effect, plays
        /// the text tween, and tweens the fill over 0.5s after a 0.4s delay. The boxes refresh only
        /// on completion, so they light up after the bar arrives. Without animation, or when the
        /// count is unchanged, the text, the fill (duration 0) and the box states are set at once.
        /// </summary>
        public void RefreshProgress(bool playAnimation = true)
        {
            var count = Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetCount();
            if (m_Value != count)
            {
                m_Value = count;
                m_valueTxt.SetText(count);
                if (playAnimation)
                {
                    // Turning the effect node off and back on re-enables it, so the effect plays
                    // again on each change.
                    m_texiao_shuzi.SetActive(false);
                    m_texiao_shuzi.SetActive(true);
                    PlayAni(m_valueTxt.gameObject.GetComponent<DOTweenAnimation>());
                    m_progress.image.DOFillAmount((Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetProgress(MaxCount)), 0.5f).SetDelay(0.4f).OnComplete(() =>
                    {
                        RefreshBoxState();
                    });
                }
                else
                {
                    m_progress.image.DOFillAmount((Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetProgress(MaxCount)), 0f);
                    RefreshBoxState();
                }
            }
            else
            {
                m_valueTxt.SetText(count);
                m_progress.image.DOFillAmount((Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetProgress(MaxCount)), 0f);
                RefreshBoxState();
            }
        }

        /// <summary>
        /// Sets the current state with no animation, as used during InitUI.
        /// </summary>
        public void RefreshUI()
        {
            RefreshProgress(false);
        }
		
        #region  倒计时

        public RectTransform_Text_Container txt_timeLeft => m_txt_timeLeft;
        public RectTransform_Text_Container timeLeft => m_timeLeft;
        public RectTransform_Container tenDrawNode => m_tenDrawNode;
        public RectTransform_Image_Container effectNode => m_effectNode;
        public RectTransform_Button_Image_Container btn_adRules => m_btn_adRules;
        public RectTransform_Text_Container txt_title => m_txt_title;
        public RectTransform_Button_Container ticketNode => m_ticketNode;
        public RectTransform_Text_Container txt_ticketNum => m_txt_ticketNum;
        public RectTransform_Button_Image_Container btn_preview => m_btn_preview;
        public RectTransform_Text_Container valueTxt => m_valueTxt;
        public RectTransform_Container texiao_shuzi => m_texiao_shuzi;
        public RectTransform_Image_Container progress => m_progress;
        public RectTransform_Container boxNode => m_boxNode;
        public RectTransform_RobotUpPoolNode_Box_Container Box => m_Box;
        public RectTransform_Button_Image_Container Btn1 => m_Btn1;
        public RectTransform_Text_Container OverPrice1 => m_OverPrice1;
        public RectTransform_Image_Container imgMoney1 => m_imgMoney1;
        public RectTransform_Image_Container img_1xRP => m_img_1xRP;
        public RectTransform_Button_Image_Container Btn10 => m_Btn10;
        public RectTransform_Text_Container OverPrice10 => m_OverPrice10;
        public RectTransform_Image_Container imgMoney10 => m_imgMoney10;
        public RectTransform_Image_Container img_10xRP => m_img_10xRP;
        /// <summary>
        /// Rewrites the remaining-time text every frame from the manager's GetDt.
        /// </summary>
        private void Update()
        {
            m_timeLeft.SetText(Global.gApp.gSystemMgr.gActivityRobotPoolMgr.GetDt());
        }

        #region  Header Begin
        #region  Footer Begin
        [SerializeField]
        private RectTransform_Text_Container m_txt_timeLeft;
        [SerializeField]
        private RectTransform_Text_Container m_timeLeft;
        [SerializeField]
        private RectTransform_Container m_tenDrawNode;
        [SerializeField]
        private RectTransform_Image_Container m_effectNode;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_adRules;
        [SerializeField]
        private RectTransform_Text_Container m_txt_title;
        [SerializeField]
        private RectTransform_Button_Container m_ticketNode;
        [SerializeField]
        private RectTransform_Text_Container m_txt_ticketNum;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_preview;
        [SerializeField]
        private RectTransform_Text_Container m_valueTxt;
        [SerializeField]
        private RectTransform_Container m_texiao_shuzi;
        [SerializeField]
        private RectTransform_Image_Container m_progress;
        [SerializeField]
        private RectTransform_Container m_boxNode;
        [SerializeField]
        private RectTransform_RobotUpPoolNode_Box_Container m_Box;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn1;
        [SerializeField]
        private RectTransform_Text_Container m_OverPrice1;
        [SerializeField]
        private RectTransform_Image_Container m_imgMoney1;
        [SerializeField]
        private RectTransform_Image_Container m_img_1xRP;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn10;
        [SerializeField]
        private RectTransform_Text_Container m_OverPrice10;
        [SerializeField]
        private RectTransform_Image_Container m_imgMoney10;
        [SerializeField]
        private RectTransform_Image_Container m_img_10xRP;

        /// <summary>
        /// Pools clones of the m_Box template. mCachedList tracks the instances handed out, and
        /// mCachedInstances queues the hidden ones for reuse.
        /// </summary>
        [Serializable]
        public class RectTransform_RobotUpPoolNode_Box_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject => m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform => m_rectTransform;
            [SerializeField]
            private RobotUpPoolNode_Box m_Box;
            public RobotUpPoolNode_Box Box => m_Box;
            [NonSerialized]
            public List<RobotUpPoolNode_Box> mCachedList = new List<RobotUpPoolNode_Box>();
            private Queue<RobotUpPoolNode_Box> mCachedInstances;
            /// <summary>
            /// Reuses a queued instance if one is still alive, otherwise clones the template and
            /// runs InternalInit. It then copies the template's parent and local transform,
            /// activates the instance and records it in mCachedList.
            /// </summary>
            public RobotUpPoolNode_Box GetInstance(bool ignoreSibling = false)
            {
                RobotUpPoolNode_Box instance = null;
                if (mCachedInstances != null)
                {
                    // Equals(null) also catches queued instances whose Unity objects were
                    // destroyed; they are dropped from the queue.
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                        instance = mCachedInstances.Dequeue();
                }

                if (instance == null || instance.Equals(null))
                {
                    instance = GameObject.Instantiate(m_Box) as RobotUpPoolNode_Box;
                    instance.InternalInit();
                }
                Transform transform = m_Box.transform;
                Transform transform2 = instance.transform;
                transform2.SetParent(transform.parent);
                transform2.localPosition = transform.localPosition;
                transform2.localRotation = transform.localRotation;
                transform2.localScale = transform.localScale;
                if (!ignoreSibling)
                {
                    // Puts the instance right after the template; ignoreSibling puts it last under
                    // the parent instead.
                    transform2.SetSiblingIndex(transform.GetSiblingIndex() + 1);
                }
                else
                {
                    transform2.SetAsLastSibling();
                }
                instance.gameObject.SetActive(true);
                mCachedList.Add(instance);
                return instance;
            }
            /// <summary>
            /// Hides the instance and queues it for reuse. It returns false for a null or destroyed
            /// instance, or for one already queued.
            /// </summary>
            public bool CacheInstance(RobotUpPoolNode_Box instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<RobotUpPoolNode_Box>();
                }

                // Contains scans the whole queue, which keeps duplicates out, since a duplicate
                // could otherwise be handed out twice.
                if (mCachedInstances.Contains(instance))
                    return false;
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }
            /// <summary>
            /// Also hides the container's own gameObject, then pools every instance in the given
            /// list and empties that list.
            /// </summary>
            public void CacheInstanceList(List<RobotUpPoolNode_Box> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
            /// <summary>
            /// Like the overload above, but it pools the instances recorded in mCachedList.
            /// </summary>
            public void CacheInstanceList()
            {
                gameObject.SetActive(false);
                foreach (var instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }
            /// <summary>
            /// Destroys every non-null instance recorded in mCachedList after calling
            /// InternalRelease, then clears the list; queued instances are left alone.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        GameObject.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
        #endregion  Footer End
        #endregion  Header End
        #endregion
    }
}
