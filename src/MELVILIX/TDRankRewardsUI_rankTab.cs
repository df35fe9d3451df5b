/*
 * Supplies the two parts of the reward window. A tier tab, when clicked, asks its owning window to
 * refresh for its tier and greys itself whenever another tier is selected. A reward row shows one
 * rank range, marks it when the player's position falls inside, and rebuilds its item icons on
 * every refresh.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class TDRankRewardsUI_rankTab : DYBaseResUI
    {
        private TDRankRewardsUI m_RewardsUI;
        private DYTowerPvp_RankItem m_RankItemCfg;
        /*RectTransform name:m_rankIcon path:Unselected/rankIcon*/
        [SerializeField]
        private RectTransform_Image_Container m_rankIcon;
        /*RectTransform name:m_rankName path:Unselected/rankName*/
        [SerializeField]
        private RectTransform_Text_Container m_rankName;
        /*RectTransform name:m_Unselected path:.*/
        [SerializeField]
        private RectTransform_Image_Container m_Unselected;
                
        /// <summary>
        /// Listeners are removed before adding so a reused tab never runs OnTabBtn twice per click.
        /// This requires a Button on the tab's own GameObject.
        /// </summary>
        public void InitTabUi(TDRankRewardsUI rewardsUI, DYTowerPvp_RankItem rankItemCfg)
        {
            m_RewardsUI = rewardsUI;
            m_RankItemCfg = rankItemCfg;
            
            m_rankIcon.SetSprite(LoadSprite(rankItemCfg.icon));
            m_rankName.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(rankItemCfg.nameTips));
            
            gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
            gameObject.GetComponent<Button>().onClick.AddListener(OnTabBtn);

            this.gameObject.SetActive(true);
            this.transform.SetAsLastSibling();
        }

        void OnTabBtn()
        {
            // The window's RefreshUi then calls UpdateSelect on every tab, including this one.
            m_RewardsUI.RefreshUi(m_RankItemCfg.rank);
        }

        /// <summary>
        /// For example, with curRank 2, the tab for rank 2 hides its grey overlay and all other
        /// tabs show it.
        /// </summary>
        public void UpdateSelect(int curRank)
        {
            m_Unselected.SetActive(m_RankItemCfg.rank != curRank);
        }
        
        /// <summary>
        /// 图标
        /// </summary>
        public RectTransform_Image_Container rankIcon { get { return m_rankIcon; } }
        /// <summary>
        /// 图标下描述
        /// </summary>
        public RectTransform_Text_Container rankName { get { return m_rankName; } }
        /// <summary>
        /// 未选时灰色
        /// </summary>
        public RectTransform_Image_Container Unselected { get { return m_Unselected; } }
    }

    public class TDRankRewardsUI_rankRewards : DYBaseUI
    {
        /// <summary>
        /// The first rank of the row's range, used by the window to sort its rows.
        /// </summary>
        public int Index;
        /*RectTransform name:m_txt_rankNum path:Content/txt_rankNum*/
        [SerializeField]
        private RectTransform_Text_Container m_txt_rankNum;
        /*RectTransform name:m_rewardsNode path:Content/rewardsNode*/
        [SerializeField]
        private RectTransform_Container m_rewardsNode;
        /*RectTransform name:m_img_you path:Content/txt_rankNum/img_you*/
        [SerializeField]
        private RectTransform_Image_Container m_img_you;
        private List<ItemIconNode> m_AllItemIcon = new List<ItemIconNode>();

        /// <summary>
        /// range holds either one rank or a first and last rank. rewards is a flat list of item id
        /// and amount pairs. curRank is -1 when the player is not in this tier.
        /// </summary>
        public void RefreshUi(DYTowerPvp_rewardsItem itemCfg, int curRank)
        {
            Index = itemCfg.range[0];
            
            // Rows are reused from a pool, so icons from the previous fill are destroyed first.
            for (var i0 = 0; i0 < m_AllItemIcon.Count; i0++)
            {
                Destroy(m_AllItemIcon[i0].gameObject);
            }
            m_AllItemIcon.Clear();

            // For example, range [4,10] with curRank 7 gives the text 4-10 and shows the marker.
            // Range [1] with curRank 1 gives 1 and also shows the marker.
            if (itemCfg.range.Length > 1)
            {
                m_img_you.SetActive(curRank >= itemCfg.range[0] && curRank <= itemCfg.range[1]);
                m_txt_rankNum.SetText($"{itemCfg.range[0]}-{itemCfg.range[1]}");
            }
            else
            {
                m_img_you.SetActive(curRank == itemCfg.range[0]);
                m_txt_rankNum.SetText(itemCfg.range[0]);
            }
            
            // Reads the pairs two at a time, so an even length is expected. For [id0, amt0, id1,
            // amt1], two icons are created. Each id goes through IDDoubleToInt, and each count
            // through DropGoldCount with its amount.
            for (var iIndex = 0; iIndex < itemCfg.rewards.Length; iIndex += 2)
            {
                var id = EZMath.IDDoubleToInt(itemCfg.rewards[iIndex]);
                var cnt =  DataMgr.DYDropMgr.DropGoldCount(id, itemCfg.rewards[iIndex + 1]);
                var item = DYUIResCfg.GetItemIconNode(m_rewardsNode.rectTransform);
                item.transform.SetAsLastSibling();
                item.Init(id, cnt);
                item.SetShowDetails(true);
                m_AllItemIcon.Add(item);
            }
                
            // Activating and moving to the last sibling puts rows on screen in the order they are
            // refreshed.
            this.gameObject.SetActive(true);
            this.transform.SetAsLastSibling();
        }
      
        /// <summary>
        /// 名次
        /// </summary>
        public RectTransform_Text_Container txt_rankNum { get { return m_txt_rankNum; } }
        /// <summary>
        /// 奖励节点
        /// </summary>
        public RectTransform_Container rewardsNode { get { return m_rewardsNode; } }
        /// <summary>
        /// 当前位置标识
        /// </summary>
        public RectTransform_Image_Container img_you { get { return m_img_you; } }

        #region DYBaseResUI Release

        protected override void OnReleaseList()
        {
        }

        #endregion
    }
}
