/*
 * Shows the player's rank icon and title for the current season, with a perk list that has one row
 * for each rank of that season whose first privilege exists. The nested container pools row
 * instances cloned from a template row. RefreshUi first returns the rows it built last time to
 * that pool, then builds new rows in rank-list order. Rows for ranks above the player's current
 * rank tag are greyed and masked.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// 这是一个自动产生的类,详见DYBaseUI
    /// </summary>
    public class TdDetailsUI : DYBaseUI
    {
        /// <summary>
        /// Pool of perk rows built around the serialized template m_perks, with a queue of hidden
        /// rows ready for reuse.
        /// </summary>
        [System.Serializable]
        public class RectTransform_TdDetailsUI_perks_Container
        {
            [SerializeField] GameObject m_GameObject;
            [SerializeField] RectTransform m_rectTransform;
            [SerializeField] TdDetailsUI_perks m_perks; 
            /// <summary>
            /// Stays null until the first CacheInstance call creates it.
            /// </summary>
            private Queue<TdDetailsUI_perks> mCachedInstances;
            
            public GameObject gameObject 
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform 
            {
                get { return m_rectTransform; }
            }
            
            public TdDetailsUI_perks perks
            {
                get { return m_perks;}
            }
            
            /// <summary>
            /// 获取一个可用实例
            /// </summary>
            /// <param name="ignoreSibling">是否忽略兄弟结点设定。True:忽略兄弟结点设定;False:设定显示在控件兄弟结点的下一级</param>
            /// <returns></returns>
            public TdDetailsUI_perks GetInstance(bool ignoreSibling = false)
            {
                TdDetailsUI_perks go = null;
                if (mCachedInstances != null)
                {
                    // Entries that compare equal to null, such as destroyed Unity objects, are
                    // dropped until a live row turns up or the queue is empty.
                    while (go == null && mCachedInstances.Count > 0)
                    {
                        go = mCachedInstances.Dequeue();
                    }
                }
                if (go == null)
                {
                    // Nothing reusable is left, so the template is cloned.
                    go = (TdDetailsUI_perks)Object.Instantiate(m_perks);
                }
 
                Transform tSrc = m_perks.transform;
                Transform tDest = go.transform;
                // Every row, new or reused, is re-parented beside the template and given its local
                // position, rotation and scale.
                tDest.SetParent(tSrc.parent);
                tDest.localPosition = tSrc.localPosition;
                tDest.localRotation = tSrc.localRotation;
                tDest.localScale = tSrc.localScale;
                // By default each row goes directly after the template, so a later row ends up
                // before an earlier one. With ignoreSibling it goes to the end.
                if (!ignoreSibling)
                {
                    tDest.SetSiblingIndex(tSrc.GetSiblingIndex() + 1);
                }
                else
                {
                    tDest.SetAsLastSibling();
                }
                return go;
            }
            
            /// <summary>
            /// 回收一个实例
            /// </summary>
            /// <param name="instance"></param>
            public bool CacheInstance(TdDetailsUI_perks instance)
            {
                // Null is rejected. The first call creates the queue, which has nothing to check
                // against. After that, a row already in the queue is rejected so it cannot be
                // handed out twice.
                if (instance == null)
                {
                    return false;
                }
                else if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<TdDetailsUI_perks>();
                }
                else if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                // Cached rows stay hidden; GetInstance does not show them again, so the caller
                // must activate them.
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }
            
            /// <summary>
            /// 批量缓存实例并清除列表(即入参会被清空)
            /// </summary>
            /// <param name="instanceList"></param>
            public void CacheInstanceList(List<TdDetailsUI_perks> instanceList)
            {
                // Hides the container's own object, pools every row and empties the caller's list,
                // so a row is never both pooled and tracked as shown.
                gameObject.SetActive(false);
                foreach (TdDetailsUI_perks instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }
        
        private DataMgr.DYTowerPvpSeasonMgr m_TowerPvpRankMgr;
        /// <summary>
        /// Rows shown by the last RefreshUi, kept so the next call can hand them back to the pool.
        /// </summary>
        private List<TdDetailsUI_perks> m_perkInstances = new List<TdDetailsUI_perks>();
        [SerializeField] private RectTransform_Button_Image_Container m_btn_close;
        [SerializeField] private RectTransform_Image_Container m_img_rankIcon;
        [SerializeField] private RectTransform_Text_Container m_txt_rankTitle;
        [SerializeField] private RectTransform_TdDetailsUI_perks_Container m_perks;
    
        public override void Init(string name, WndUICfg info)
        {
            m_TowerPvpRankMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            base.Init(name, info);
            ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_close.SetOnClick(TouchClose);
        }
    
        public void RefreshUi()
        {
            int season = m_TowerPvpRankMgr.GetSeason();
            // This rank tag is compared with each item.rank to decide which perks are locked.
            int curRankTag = m_TowerPvpRankMgr.GetLocalData().CurRankTag;
            
            DYTowerPvp_RankItem rankItem = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(season, curRankTag);
            m_img_rankIcon.SetSprite(LoadSprite(rankItem.icon, false));
            m_txt_rankTitle.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(rankItem.nameTips));
            
            var privilege = Global.gApp.gGameData.Privileges;
            // Rows from the previous refresh are recycled before new ones are taken, so repeated
            // refreshes reuse the same objects.
            perks.CacheInstanceList(m_perkInstances);
            perks.gameObject.SetActive(false);
            // A season with no rank list leaves the perk area empty after the recycle above.
            if (Global.gApp.gGameData.TowerPvpRankMap.TryGetValue(season, out var rankItemList))
            {
                for (int i = 0; i < rankItemList.Count; ++i)
                {
                    var item = rankItemList[i];
                    // Only the first privilege ID of a rank is shown. A rank with no privileges,
                    // or whose ID has no Privileges entry, gets no row.
                    if (item.privilege.Length > 0)
                    {
                        var singlePrivilege = privilege.Get(item.privilege[0]);
                        if (singlePrivilege != null)
                        {
                            var instance = perks.GetInstance();
                            m_perkInstances.Add(instance);
                            instance.gameObject.SetActive(true);
                            // Overrides GetInstance's after-template placement so rows follow list
                            // order. For example, row B would land before row A, and this moves it
                            // after A.
                            instance.transform.SetAsLastSibling();
                            instance.perkIcon.SetSprite(LoadSprite(DYUIResCfg.GetTDPerk(item.rank)));
                            instance.duanTitle.SetText(DataMgr.DYTowerPvpSeasonMgr.GetTowerPvpRankTagName(item.rank));
                            instance.perkDesc.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(singlePrivilege.tips));
                            // A rank above the current tag is locked. With curRankTag 3, rank 4
                            // gets grey text and the mask, while ranks 3 and below keep the
                            // default colour and no mask.
                            instance.perkDesc.SetTextColor(curRankTag < item.rank ? DYColorUtil.SimpleGreyColor : DYColorUtil.DefaultColor);
                            instance.img_duanMask.SetActive(curRankTag < item.rank);
                        }
                    }
                }
                
            }
        }

        public RectTransform_Button_Image_Container btn_close
        {
            get { return m_btn_close; }
        }

        public RectTransform_Image_Container img_rankIcon
        {
            get { return m_img_rankIcon; }
        }

        public RectTransform_Text_Container txt_rankTitle
        {
            get { return m_txt_rankTitle; }
        }

        public RectTransform_TdDetailsUI_perks_Container perks
        {
            get { return m_perks; }
        }
    }
}
