/*
 * Runs a window that lists season rewards for one rank tier at a time. Init takes the season
 * manager and builds one tab per tier config of the current season. Clicking a tab calls RefreshUi
 * with that tier's rank. RefreshUi updates every tab's highlight and returns the previous reward
 * rows to the pool. It then creates a row for each reward config whose type matches the settlement
 * type for the player's stage and whose rank matches the chosen tier. The two nested containers
 * each wrap a template object plus a queue of pooled clones: GetInstance reuses or clones one, and
 * CacheInstance hides one and queues it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace MELVILIX
{
    public class TDRankRewardsUI : DYBaseUI
    {
        /// <summary>
        /// Assigned in Init and read for the season id, the player's local data and the position
        /// passed to reward rows.
        /// </summary>
        private DataMgr.DYTowerPvpSeasonMgr m_TowerPvpRankMgr;
        /// <summary>
        /// The tier last passed to RefreshUi; each tab compares its own rank against it to decide
        /// its highlight.
        /// </summary>
        private int m_CurRankTag;
        /// <summary>
        /// Filled once by InitRankTab; RefreshUi walks this list to update every tab's selection
        /// state.
        /// </summary>
        private List<TDRankRewardsUI_rankTab> m_RankTabUi = new List<TDRankRewardsUI_rankTab>();
        /// <summary>
        /// Rows currently on screen. RefreshUi pools all of them before building the new set.
        /// </summary>
        private List<TDRankRewardsUI_rankRewards> m_AllRankRewardsUi = new List<TDRankRewardsUI_rankRewards>();
        /*RectTransform name:m_txt_title path:Content/txt_title*/
        [SerializeField]
        private RectTransform_Text_Container m_txt_title;
        /*RectTransform name:m_btn_close path:Content/btn_close*/
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;
        /*RectTransform name:m_rankRewards path:Content/rankRewards*/
        [SerializeField]
        private RectTransform_TDRankRewardsUI_rankRewards_Container m_rankRewards;
        /*RectTransform name:m_rankTab path:Content/RankTabNode/rankTab*/
        [SerializeField]
        private RectTransform_TDRankRewardsUI_rankTab_Container m_rankTab;

        /// <summary>
        /// The manager is assigned before base.Init and InitRankTab because InitRankTab looks up
        /// the tab configs by the manager's season.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            m_TowerPvpRankMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            base.Init(name, info);
            this.ChangeLanguage();
            InitRankTab();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            // The close button uses TouchClose.
            m_btn_close.SetOnClick(TouchClose);
        }

        /// <summary>
        /// Call after Init, since this uses the tabs and the manager set up there. Tab clicks call
        /// it with the tab's rank, and it can also be called directly to preselect a tier.
        /// </summary>
        public void RefreshUi(int rankTag)
        {
            m_CurRankTag = rankTag;
            
            for (int i = 0; i < m_RankTabUi.Count; i++)
            {
                m_RankTabUi[i].UpdateSelect(m_CurRankTag);
            }
            
            // Old rows return to the pool hidden, and the list is emptied so it only ever holds
            // this call's rows.
            rankRewards.CacheInstanceList(m_AllRankRewardsUi);
            m_AllRankRewardsUi.Clear();
            // The template row itself stays hidden; only clones are shown.
            rankRewards.gameObject.SetActive(false);
            
            var pvpLocalData = m_TowerPvpRankMgr.GetLocalData();
            var towerPvpGroup = Global.gApp.gGameData.TowerPvpGroup.Get(m_TowerPvpRankMgr.GetSeason());
            // Without a group config for the season, the method stops here with all rows cleared.
            if (towerPvpGroup == null)
            {
                return;
            }
            
            //当前层级
            if (pvpLocalData.Stage < 4)
            {
                m_txt_title.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(1324));
            }
            else
            {
                m_txt_title.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(1379));
            }
            // settlementType is indexed by Stage - 1, so stage 1 reads element 0. Stage must be
            // between 1 and the array length.
            var pvpLevelMode = towerPvpGroup.settlementType[pvpLocalData.Stage - 1];
            
            // Without a reward list for the season, the window stays empty.
            if (!Global.gApp.gGameData.TowerPvpRewardsMap.TryGetValue(m_TowerPvpRankMgr.GetSeason(),
                out var pvpRewardsList))
                return;

            // The player's position is passed only when the open tab is the player's own tier.
            // Otherwise -1 is passed, which falls in no range of positive ranks, so no row shows
            // the position marker.
            var noMaxRank = -1;
            if (pvpLocalData.CurRankTag == rankTag)
            {
                noMaxRank = m_TowerPvpRankMgr.GetRankNotMax();
            }
                
            //展示
            for (var index = 0; index < pvpRewardsList.Count; index++)
            {
                var pvpRewards = pvpRewardsList[index];
                // A row is shown only when its config matches both the settlement type and the
                // chosen tier.
                if (pvpRewards.type == pvpLevelMode && pvpRewards.rank == rankTag)
                {
                    var rankRewardsUi = rankRewards.GetInstance();
                    rankRewardsUi.RefreshUi(pvpRewards, noMaxRank);
                    m_AllRankRewardsUi.Add(rankRewardsUi);
                }
            }

            //排序
            m_AllRankRewardsUi.Sort((a, b) => { return a.Index < b.Index ? -1 : (a.Index > b.Index ? 1 : 0); });
        }

        /// <summary>
        /// Hides the template and creates one tab per rank config of the current season. When the
        /// season has no rank list, no tabs are created.
        /// </summary>
        private void InitRankTab()
        {
            rankTab.gameObject.SetActive(false);
            if (!Global.gApp.gGameData.TowerPvpRankMap.TryGetValue(m_TowerPvpRankMgr.GetSeason(), out var pvpRankList)) return;
            for (int index = 0; index < pvpRankList.Count; index++)
            {
                var pvpRank = pvpRankList[index];
                var rankTabUi = rankTab.GetInstance();
                // The tab keeps a reference to this window so its click can call RefreshUi.
                rankTabUi.InitTabUi(this, pvpRank);
                m_RankTabUi.Add(rankTabUi);
            }
        }
        
        /// <summary>
        /// 标题
        /// </summary>
        public RectTransform_Text_Container txt_title { get { return m_txt_title; } }
        /// <summary>
        /// 关闭按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_close { get { return m_btn_close; } }
        /// <summary>
        /// Template container from which reward rows are cloned and pooled.
        /// </summary>
        public RectTransform_TDRankRewardsUI_rankRewards_Container rankRewards { get { return m_rankRewards; } }
        /// <summary>
        /// Template container from which tier tabs are cloned and pooled.
        /// </summary>
        public RectTransform_TDRankRewardsUI_rankTab_Container rankTab { get { return m_rankTab; } }
        #region external container and components & methods

        /// <summary>
        /// Serializable wrapper around the reward-row template: its GameObject, RectTransform and
        /// component, plus a queue of pooled clones.
        /// </summary>
        [Serializable]
        public class RectTransform_TDRankRewardsUI_rankRewards_Container
        {
            /*GameObject path:.*/
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private TDRankRewardsUI_rankRewards m_rankRewards;
            /// <summary>
            /// Stays null until the first CacheInstance creates it.
            /// </summary>
            private Queue<TDRankRewardsUI_rankRewards> mCachedInstances;
            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }
            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }
            /*DYBaseResUI path:.*/
            public TDRankRewardsUI_rankRewards rankRewards
            {
                get
                {
                    return m_rankRewards;
                }
            }
            /// <summary>
            /// Dequeues pooled entries until it finds one that still exists, and clones the
            /// template when none is left. The result takes the template's parent and local
            /// transform. It is not activated here; the row's own RefreshUi does that. Unlike the
            /// tab container, it neither calls InternalInit nor records the instance in a list.
            /// </summary>
            public TDRankRewardsUI_rankRewards GetInstance(bool ignoreSibling = false)
            {
                TDRankRewardsUI_rankRewards mInst = null;
                if (mCachedInstances != null)
                {
                    // Unity objects report Equals(null) as true once destroyed, so destroyed
                    // clones in the queue are dequeued and dropped.
                    while ((mInst == null || mInst.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        mInst = mCachedInstances.Dequeue();
                    }
                }
                if (mInst == null || mInst.Equals(null))
                {
                    mInst = UnityEngine.Object.Instantiate(m_rankRewards);
                }
                Transform tF = m_rankRewards.transform;
                Transform instT = mInst.transform;
                instT.SetParent(tF.parent);
                instT.localPosition = tF.localPosition;
                instT.localRotation = tF.localRotation;
                instT.localScale = tF.localScale;
                if (!ignoreSibling)
                {
                    // By default each instance goes right after the template, so successive calls
                    // would stack in reverse order. Rows later call SetAsLastSibling, which
                    // restores call order.
                    instT.SetSiblingIndex(tF.GetSiblingIndex() + 1);
                }
                else
                {
                    instT.SetAsLastSibling();
                }
                return mInst;
            }
            /// <summary>
            /// Returns false for a null or destroyed instance, or for one already queued, so an
            /// instance is never pooled twice. Otherwise it hides the instance and enqueues it.
            /// </summary>
            public bool CacheInstance(TDRankRewardsUI_rankRewards instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<TDRankRewardsUI_rankRewards>();
                }
                // Contains is a linear scan over the queue.
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides this container's own GameObject, pools every instance in the list, then clears
            /// the caller's list.
            /// </summary>
            public void CacheInstanceList(List<TDRankRewardsUI_rankRewards> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }
        
        /// <summary>
        /// Same pooling as the reward-row container, with these differences: fresh clones get
        /// InternalInit, GetInstance activates every returned instance, and every returned instance
        /// is recorded in mCachedList for the parameterless CacheInstanceList and for ReleaseList.
        /// </summary>
        [Serializable]
        public class RectTransform_TDRankRewardsUI_rankTab_Container
        {
            /*GameObject path:.*/
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private TDRankRewardsUI_rankTab m_rankTab;
            private Queue<TDRankRewardsUI_rankTab> mCachedInstances;
            public GameObject gameObject
            {
                get
                {
                    return m_GameObject;
                }
            }
            public RectTransform rectTransform
            {
                get
                {
                    return m_rectTransform;
                }
            }
            /*DYBaseResUI path:.*/
            public TDRankRewardsUI_rankTab rankTab
            {
                get
                {
                    return m_rankTab;
                }
            }
            public TDRankRewardsUI_rankTab GetInstance(bool ignoreSibling = false)
            {
                TDRankRewardsUI_rankTab mInst = null;
                if (mCachedInstances != null)
                {
                    while ((mInst == null || mInst.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        mInst = mCachedInstances.Dequeue();
                    }
                }
                if (mInst == null || mInst.Equals(null))
                {
                    mInst = UnityEngine.Object.Instantiate(m_rankTab);
                    // InternalInit runs only on new clones, not on instances taken from the queue.
                    mInst.InternalInit();
                }
                Transform tF = m_rankTab.transform;
                Transform instT = mInst.transform;
                instT.SetParent(tF.parent);
                instT.localPosition = tF.localPosition;
                instT.localRotation = tF.localRotation;
                instT.localScale = tF.localScale;
                if (!ignoreSibling)
                {
                    instT.SetSiblingIndex(tF.GetSiblingIndex() + 1);
                }
                else
                {
                    instT.SetAsLastSibling();
                }
                mInst.gameObject.SetActive(true);
                // Both reused and new instances are added, so mCachedList holds everything handed
                // out since it was last cleared.
                mCachedList.Add(mInst);
                return mInst;
            }
            public bool CacheInstance(TDRankRewardsUI_rankTab instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<TDRankRewardsUI_rankTab>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            public void CacheInstanceList(List<TDRankRewardsUI_rankTab> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }

            /// <summary>
            /// Runtime-only list, excluded from Unity serialization.
            /// </summary>
            [NonSerialized]
            public List<TDRankRewardsUI_rankTab> mCachedList = new List<TDRankRewardsUI_rankTab>();
            /// <summary>
            /// Pools every instance tracked in mCachedList, then empties it.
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
            /// Runs InternalRelease on each tracked instance that still exists, then destroys its
            /// GameObject. GetInstance later skips destroyed entries left in the queue.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var instance in mCachedList)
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
        
        #endregion
    }
}
