/*
 * Robot detail window with two tabs, level-up and rank-up, each backed by a view created on demand
 * under PanelRoot. ShowTab builds the chosen tab's view, destroys the other, then calls
 * UpdateView. UpdateView refreshes the remaining view, the command buttons and the pooled tab
 * strip, then rebuilds the layout. Button handlers hand the actual work to DYRobotMgr, and the
 * OnRegEvent subscriptions re-run UpdateView on robot, diamond, item and level-up messages.
 * ShowRobot sets mRobot, which every refresh reads.
 */
using MELVILIX.DataMgr;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class RobotDetailUI : DYBaseUI
    {
        /// <summary>
        /// Tab ids used by ShowTab, CloseTab, UpdateCommands and RobotDetailUI_tab_node; mTabs
        /// holds the same values, 1 and 2.
        /// </summary>
        public static class Tab
        {
            public const int LevelUp = 1;
            public const int RankUp = 2;
        }

        private RobotInfo mRobot;
        /// <summary>
        /// Tab ids in display order; UpdateTabs builds one tab node per entry.
        /// </summary>
        private readonly List<int> mTabs = new List<int>();
        /// <summary>
        /// When false, fight_Node stays hidden, and ShowRobot also hides the tab strip.
        /// </summary>
        private bool mShowOperate = true;
        
        private RobotLevelUp mViewLevelUp;
        private RobotRankUp mViewRankUp;

        /// <summary>
        /// Currently selected tab id; set at the start of ShowTab and read by UpdateCommands and
        /// passed to the tab nodes.
        /// </summary>
        private int mTabNow;

        private DataMgr.DYRobotMgr mRobotMgr
        {
            // Read from Global on every access rather than cached.
            get { return Global.gApp.gSystemMgr.gRobotMgr; }
        }

        [SerializeField]
        private RectTransform_Button_Image_Container m_MaskBg;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_rankup;
        [SerializeField]
        private RectTransform_Container m_fight_Node;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_fight;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_takedown;
        [SerializeField]
        private RectTransform_Container m_fight_lvupNode;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_lvup;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_lvupFast;
        [SerializeField]
        private RectTransform_Container m_PanelRoot;
        [SerializeField]
        private RectTransform_Container m_tab;
        [SerializeField]
        private RectTransform_RobotDetailUI_tab_node_Container m_tab_node;

        protected override void OnInit()
        {
            // The literals 1 and 2 match Tab.LevelUp and Tab.RankUp, and their order here is the
            // order in which the tabs appear.
            mTabs.Add(1);
            mTabs.Add(2);

            m_btn_close.SetOnClick(ClickClose);
            m_btn_fight.SetOnClick(ClickInstallRobot);
            m_btn_takedown.SetOnClick(ClickUninstallRobot);
            m_btn_lvup.SetOnClick(OnClickLevelUp);
            m_btn_lvupFast.SetOnClick(OnClickQuickLevelUp);
            m_btn_rankup.SetOnClick(OnClickRankUp);
        }

        public void ShowRobot(RobotInfo robot, bool isShowButton = true)
        {
            mShowOperate = isShowButton;
            mRobot = robot;
            // The return value of IsFirstOpen is not used here.
            mRobotMgr.IsFirstOpen(mRobot);
            // Every ShowRobot starts on the level-up tab, whichever tab was open before.
            ShowTab(Tab.LevelUp);
            m_tab.SetActive(isShowButton);
            // The guide step is decided later, inside AddGuid's delayed callback, after
            // UpdateCommands has already set the fight button's visibility.
            AddGuid();
        }

        private void ShowTab(int tabId)
        {
            // mTabNow is set first so UpdateView and UpdateCommands see the new tab. An id other
            // than 1 or 2 matches neither branch and only re-runs UpdateView with the existing
            // views.
            mTabNow = tabId;
            if (mTabNow == Tab.LevelUp)
            {
                // The view is built and initialized once while it exists; CloseTab nulls the
                // field, so returning to this tab later builds a fresh one.
                if(mViewLevelUp == null)
                {
                    mViewLevelUp = MELVILIX.ResId.GetRobotLevelUp(m_PanelRoot.rectTransform);
                    mViewLevelUp.OnNodeInit();
                }
                // Destroying the other view keeps at most one view alive. For example, switching
                // from level-up to rank-up creates the rank-up view, then releases, destroys and
                // nulls the level-up view.
                CloseTab(Tab.RankUp);
            }
            else if (mTabNow == Tab.RankUp)
            {
                if (mViewRankUp == null)
                {
                    mViewRankUp = MELVILIX.ResId.GetRobotRankUp(m_PanelRoot.rectTransform);
                    mViewRankUp.OnNodeInit();
                }
                CloseTab(Tab.LevelUp);
            }
            UpdateView();
        }

        private void CloseTab(int tabId)
        {
            switch(tabId)
            {
                case Tab.LevelUp:
                    {
                        // Closing a tab that has no view does nothing.
                        if(mViewLevelUp == null)
                        {
                            return;
                        }

                        // Release runs while the object still exists. The field is then nulled so
                        // ShowTab's null check recreates the view next time.
                        mViewLevelUp.OnNodeRelease();
                        Destroy(mViewLevelUp.gameObject);
                        mViewLevelUp = null;
                    }
                    break;
                case Tab.RankUp:
                    {
                        if (mViewRankUp == null)
                        {
                            return;
                        }

                        mViewRankUp.OnNodeRelease();
                        Destroy(mViewRankUp.gameObject);
                        mViewRankUp = null;
                    }
                    break;
            }
        }

        protected override void OnRegEvent(bool addListener)
        {
            // The same call both registers and unregisters: addListener true adds these handlers
            // and false removes them.
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.RobotInfoChange, OnRobotInfoChangeMsg, addListener);
            Global.gApp.gMsgDispatcher.RegEvent(MsgIds.RobotBuy, OnRobotBuy, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.DiamondChanged, OnDiamondChanged, addListener);
            Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, OnItemChanged, addListener);

            // RobotLevelUp goes through RegUIEvent instead of the global dispatcher, with the same
            // add/remove flag.
            RegUIEvent(MsgIds.RobotLevelUp, OnRobotLevelUp, addListener);
        }

        private void UpdateView()
        {
            // Unity's bool conversion is false for null and destroyed objects, so only a live view
            // is refreshed.
            if (mViewLevelUp)
            {
                mViewLevelUp.OnNodeShow(mRobot);
            }

            if (mViewRankUp)
            {
                mViewRankUp.OnNodeShow(mRobot);
            }

            UpdateCommands();

            UpdateTabs();

            // Layout is rebuilt last so it reflects the buttons and tabs toggled just above.
            LayoutRebuild();
        }

        private void OnClickLevelUp()
        {
            // The sound plays only when the manager reports success; a failed attempt is silent.
            if (mRobotMgr.HandleLevelUp(mRobot))
            {
                Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.RobotUp_Click, DYAudioType.DYUIAudio);
            }
        }

        private void OnClickQuickLevelUp()
        {
            if (mRobotMgr.HandleQuickLevelUp(mRobot))
            {
                Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.RobotUp_Click, DYAudioType.DYUIAudio);
            }
        }

        private void OnClickRankUp()
        {
            // On success the result window is opened by name. The as cast yields null if opening
            // fails or returns another type, and ShowRobot is then skipped.
            if (mRobotMgr.HandleRankUp(mRobot))
            {
                Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.RobotAdvance_Click, DYAudioType.DYUIAudio);
                var ui = Global.gApp.gUiMgr.OpenUI("RobotRankUpResult") as RobotRankUpResultUI;
                if (ui != null)
                {
                    ui.ShowRobot(mRobot);
                }
            }
        }

        /// <summary>
        /// Releases both views, removes robot guide step 3 and broadcasts RolePowerChangeNotice, all before the base
        /// close.
        /// </summary>
        protected override void CloseUI()
        {
            // ShowTab leaves at most one view non-null, so normally only one of these branches
            // runs.
            if (mViewLevelUp != null)
            {
                mViewLevelUp.OnNodeRelease();
            }
            if (mViewRankUp != null)
            {
                mViewRankUp.OnNodeRelease();
            }
            TryAddEquipGuid();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RolePowerChangeNotice);
            base.CloseUI();
        }

        private void TryAddEquipGuid()
        {
            // Removes robot guide step 3, the step AddGuid may attach to the fight button.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.Robot, 3);
        }

        private void AddGuid()
        {
            // Step 2 is removed at once, while the step-3 decision waits for the DelayCallBack so
            // it reads the fight button's state at that later moment.
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.Robot, 2);
            gameObject.AddComponent<DelayCallBack>().SetAction(() => 
            {
                // A fight button that is not active in the hierarchy (a locked or equipped robot,
                // or fight_Node hidden) ends the robot guide instead of adding step 3.
                if (m_btn_fight.gameObject.activeInHierarchy)
                    Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.Robot, m_btn_fight.rectTransform, 3);
                else
                    Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.Robot);
            }, 0.3f, true);
        }

        private void ClickInstallRobot()
        {
            var type = mRobot.GetCombatType();
            // With no unlocked slot for this combat type, shows tip 3186 for type 1 or 3187 for
            // any other type, and returns before the sound.
            if (mRobotMgr.GetUnlockSlotCount(type) == 0)
            {
                UiTools.Tips(type == 1 ? 3186 : 3187);
                return;
            }
            // Equips directly when a slot is free or exactly one slot is unlocked. Otherwise, for
            // example with two unlocked slots both occupied, the replace window opens for this
            // robot.
            if (mRobotMgr.HasFreeSlot(type) || mRobotMgr.GetUnlockSlotCount(type) == 1)
            {
                if (mRobotMgr.HandleRobotCombat(mRobot))
                {
                    // The window closes only if HandleRobotCombat reports success.
                    Global.gApp.gUiMgr.CloseUI(DYUICfg.RobotDetailUI);
                }
            }
            else
            {
                var ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.RobotReplaceUI) as RobotReplaceUI;
                if (ui != null)
                {
                    ui.ShowReplaceRobot(mRobot);
                }
            }

            // Reached on both the direct and the replace paths, even when HandleRobotCombat
            // returns false.
            Global.gApp.gAudioSource.ZMWave_PlayOneShot(AudioConfig.Robot_Equip_Click, DYAudioType.DYUIAudio);
        }

        private void ClickUninstallRobot()
        {
            // The window closes whatever UninstallRobot did.
            mRobotMgr.UninstallRobot(mRobot);
            Global.gApp.gUiMgr.CloseUI(DYUICfg.RobotDetailUI);
        }

        private void ClickUnlockRobot()
        {
            mRobotMgr.HandleUnlockByDiamond(mRobot);
        }

        /// <summary>
        /// 道具变化时，在这儿添加具体的刷新代码
        /// </summary>
        public void OnItemChanged(int itemId, double oriVal, double curValue)
        {
            // Any item change refreshes the whole view; itemId and the values are not inspected.
            this.UpdateView();
        }

        private void OnDiamondChanged(int type, double c)
        {
            this.UpdateView();
        }

        private void OnRobotLevelUp()
        {
            // The view is refreshed first, so OnLevelUp is called on a view already showing the
            // new data.
            UpdateView();
            if (mViewLevelUp)
            {
                mViewLevelUp.OnLevelUp();
            }
        }

        private void OnRobotBuy()
        {
            // A purchase closes this window outright rather than refreshing it.
            Global.gApp.gUiMgr.CloseUI(DYUICfg.RobotDetailUI);
        }

        private void OnRobotInfoChangeMsg()
        {
            this.UpdateView();
        }

        private void ClickClose()
        {
            Global.gApp.gUiMgr.CloseUI(DYUICfg.RobotDetailUI);
        }

        private void UpdateCommands()
        {
            // Level-up buttons appear only on the level-up tab for unlocked robots, and lvup is
            // grayed, not hidden, at max level. Example: an equipped max-level robot on that tab
            // shows gray lvup, lvupFast and takedown, and hides fight, fight_lvupNode and rankup.
            m_btn_lvup.SetActive(mTabNow == Tab.LevelUp && !mRobot.IsLocked());
            m_btn_lvupFast.SetActive(mTabNow == Tab.LevelUp && !mRobot.IsLocked());
            m_btn_lvup.image.SetGray(mRobot.IsLevelMax());

            // Because fight requires the robot to be unequipped and takedown requires it to be
            // equipped, an unlocked robot shows exactly one of them.
            m_btn_fight.SetActive(!mRobot.IsLocked() && !mRobot.IsEquipped());
            m_btn_takedown.SetActive(mRobot.IsEquipped());

            m_btn_rankup.SetActive(mTabNow == Tab.RankUp && !mRobot.IsRankMax());

            m_fight_lvupNode.SetActive(mTabNow == Tab.LevelUp && !mRobot.IsLevelMax());

            // mShowOperate overrides the other conditions: a window opened with isShowButton false
            // never shows fight_Node.
            if (mShowOperate)
            {
                m_fight_Node.SetActive(!mRobot.IsLocked() && mTabNow == Tab.LevelUp);
            }
            else
            {
                m_fight_Node.SetActive(false);
            }
        }

        private void UpdateTabs()
        {
            // Every tab node handed out earlier goes back to the pool first, and the template is
            // hidden, so a locked robot ends up with no tabs.
            m_tab_node.CacheInstanceList();
            if (mRobot.IsLocked())
            {
                return;
            }
            foreach (var tabId in mTabs)
            {
                // Passing true appends each node as the last sibling, so tabs follow mTabs order.
                // A node comes from the pool when one is available, otherwise it is a new copy of
                // the template.
                var ins = m_tab_node.GetInstance(true);
                ins.OnShow(tabId, mTabNow, mRobot, OnTabClick);
            }
        }

        private void OnTabClick(int tabId)
        {
            // Tab clicks go straight to ShowTab, which rebuilds the views and redraws the tabs.
            ShowTab(tabId);
        }

        public RectTransform_Button_Image_Container MaskBg { get { return m_MaskBg; } }

        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }

        public RectTransform_Button_Image_Container btn_rankup { get { return m_btn_rankup; } }

        public RectTransform_Container fight_Node { get { return m_fight_Node; } }

        public RectTransform_Button_Image_Container btn_fight { get { return m_btn_fight; } }

        public RectTransform_Button_Image_Container btn_takedown { get { return m_btn_takedown; } }

        public RectTransform_Container fight_lvupNode { get { return m_fight_lvupNode; } }

        public RectTransform_Button_Image_Container btn_lvup { get { return m_btn_lvup; } }

        public RectTransform_Button_Image_Container btn_lvupFast { get { return m_btn_lvupFast; } }

        public RectTransform_Container PanelRoot { get { return m_PanelRoot; } }

        public RectTransform_Container tab { get { return m_tab; } }

        public RectTransform_RobotDetailUI_tab_node_Container tab_node { get { return m_tab_node; } }

        /// <summary>
        /// Pool for tab nodes: the serialized tab_node is the template, mCachedInstances holds
        /// hidden reusable nodes, and mCachedList tracks the nodes currently handed out.
        /// </summary>
        [Serializable]
        public class RectTransform_RobotDetailUI_tab_node_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private RobotDetailUI_tab_node m_tab_node;

            /// <summary>
            /// Created lazily by CacheInstance; it stays null until the first node is returned.
            /// </summary>
            private Queue<RobotDetailUI_tab_node> mCachedInstances;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public RobotDetailUI_tab_node tab_node { get { return m_tab_node; } }

            /// <summary>
            /// Marked NonSerialized so Unity does not persist the handed-out nodes.
            /// </summary>
            [NonSerialized]
            public List<RobotDetailUI_tab_node> mCachedList = new List<RobotDetailUI_tab_node>();

            public RobotDetailUI_tab_node GetInstance(bool ignoreSibling = false)
            {
                RobotDetailUI_tab_node ins = null;
                if (mCachedInstances != null)
                {
                    // Pooled entries whose object was destroyed compare equal to null through
                    // Unity's Equals override and are skipped.
                    while ((ins == null || ins.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        ins = mCachedInstances.Dequeue();
                    }
                }
                if (ins == null || ins.Equals(null))
                {
                    // When the pool is empty or holds only destroyed entries, a fresh copy of the
                    // template is made and initialized once through InternalInit; reused nodes
                    // skip this.
                    ins = UnityEngine.Object.Instantiate(m_tab_node);
                    ins.InternalInit();
                }
                var parentTf = m_tab_node.transform;
                var ft = ins.transform;
                // The node takes the template's parent and its local position, rotation and scale,
                // so it sits where the template sits.
                ft.SetParent(parentTf.parent);
                ft.localPosition = parentTf.localPosition;
                ft.localRotation = parentTf.localRotation;
                ft.localScale = parentTf.localScale;
                // By default a node goes right after the template, while ignoreSibling true sends
                // it to the end of its parent.
                if (!ignoreSibling)
                {
                    ft.SetSiblingIndex(parentTf.GetSiblingIndex() + 1);
                }
                else
                {
                    ft.SetAsLastSibling();
                }
                ins.gameObject.SetActive(true);
                // Recorded so CacheInstanceList or ReleaseList can find it later.
                mCachedList.Add(ins);
                return ins;
            }

            public bool CacheInstance(RobotDetailUI_tab_node instance)
            {
                // Returns false for null or destroyed nodes and for nodes already queued, so a
                // node is never pooled twice.
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<RobotDetailUI_tab_node>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<RobotDetailUI_tab_node> instanceList)
            {
                // Hides the container's own GameObject, then pools each listed node and empties
                // the caller's list.
                gameObject.SetActive(false);
                foreach (RobotDetailUI_tab_node instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                // Works like the overload but over mCachedList, returning every node handed out
                // since the last call.
                gameObject.SetActive(false);
                foreach (RobotDetailUI_tab_node instance in mCachedList)
                {
                    CacheInstance(instance);
                }
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                // Destroys only the nodes currently handed out; nodes already sitting in the queue
                // are not touched here.
                foreach (RobotDetailUI_tab_node instance in mCachedList)
                {
                    if (instance != null)
                    {
                        instance.InternalRelease();
                        UnityEngine.Object.Destroy(instance.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }

        protected override void OnReleaseList()
        {
            // Destroys the tab nodes still out of the pool.
            tab_node.ReleaseList();
        }
    }
}
