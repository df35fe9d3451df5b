/*
 * Builds one row of a ranked leaderboard from a rank position and a DYTowerPvpRankItem. RefreshUi
 * stores both, then switches between dedicated medal backgrounds and icons for ranks 1 to 3 and
 * generic ones for higher ranks. It also marks the row that belongs to the logged-in account and
 * fills the avatar, name, score and power. The serialized containers are bound to children under
 * Content, and the read-only properties hand them to other code. Each refresh activates the row
 * and moves it to the last sibling, so rows appear on screen in the order RefreshUi is called on
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class TDPvpRankUI_rankItem : DYBaseUI
    {
        //所在排行名次
        private int m_RankNum;
        private DYTowerPvpRankItem m_RankItemData;
        /*RectTransform name:m_rank1BgImg path:Content/rank1Bg*/
        [SerializeField]
        private RectTransform_Image_Container m_rank1BgImg;
        /*RectTransform name:m_rank2BgImg path:Content/rank2Bg*/
        [SerializeField]
        private RectTransform_Image_Container m_rank2BgImg;
        /*RectTransform name:m_rank3BgImg path:Content/rank3Bg*/
        [SerializeField]
        private RectTransform_Image_Container m_rank3BgImg;
        /*RectTransform name:m_rankBgImg path:Content/rankBg*/
        [SerializeField]
        private RectTransform_Image_Container m_rankBgImg;
        /*RectTransform name:m_rankSelfBg path:Content/rankSelfBg*/
        [SerializeField]
        private RectTransform_Image_Container m_rankSelfBg;
        /*RectTransform name:m_rank1Img path:Content/rank1*/
        [SerializeField]
        private RectTransform_Image_Container m_rank1Img;
        /*RectTransform name:m_rank2Img path:Content/rank2*/
        [SerializeField]
        private RectTransform_Image_Container m_rank2Img;
        /*RectTransform name:m_rank3Img path:Content/rank3*/
        [SerializeField]
        private RectTransform_Image_Container m_rank3Img;
        /*RectTransform name:m_rankCommon path:Content/rankCommon*/
        [SerializeField]
        private RectTransform_Image_Container m_rankCommon;
        /*RectTransform name:m_rankTxt path:Content/rankCommon/rankTxt*/
        [SerializeField]
        private RectTransform_Text_Container m_rankTxt;
        /*RectTransform name:m_img_avatar path:Content/avatarMask/avatar*/
        [SerializeField]
        private RectTransform_Image_Container m_img_avatar;
        /*RectTransform name:m_playnameTxt path:Content/avatarMask/avatar/playname*/
        [SerializeField]
        private RectTransform_Text_Container m_playnameTxt;
        /*RectTransform name:m_powerNode path:Content/avatarMask/avatar/powerNode*/
        [SerializeField]
        private RectTransform_Container m_powerNode;
        /*RectTransform name:m_powerTxt path:Content/avatarMask/avatar/powerNode/powerTxt*/
        [SerializeField]
        private RectTransform_Text_Container m_powerTxt;
        /*RectTransform name:m_scoreTxt path:Content/scoreTxt*/
        [SerializeField]
        private RectTransform_Text_Container m_scoreTxt;
        /*RectTransform name:m_ownNode path:Content/ownNode*/
        [SerializeField]
        private RectTransform_Container m_ownNode;
                
        /// <summary>
        /// rankNum is used as a 1-based position. For rankNum 2, only the rank-2 background and
        /// rank-2 icon are shown. For rankNum 7, the generic background and rankCommon are shown,
        /// with rankTxt reading 7. For 0 or a negative value, none of the four backgrounds and none
        /// of the four rank markers is shown.
        /// </summary>
        public void RefreshUi(int rankNum, DYTowerPvpRankItem rankItemData)
        {
            m_RankNum = rankNum;
            m_RankItemData = rankItemData;
            
            m_rank1BgImg.SetActive(m_RankNum == 1);
            m_rank2BgImg.SetActive(m_RankNum == 2);
            m_rank3BgImg.SetActive(m_RankNum == 3);
            m_rankBgImg.SetActive(m_RankNum > 3);

            var curUid = Global.gApp.gSystemMgr.gAccountMgr.GetDataUID();
            // The entry's uid is compared with the UID the account manager reports for the current
            // player. The result drives both the self background and ownNode, so the two always
            // agree.
            var isSelf = m_RankItemData.uid.Equals(curUid);
            m_rankSelfBg.SetActive(isSelf);
            
            // The avatar comes from the hero config row keyed by the entry's roleId. When no row
            // exists, the avatar keeps whatever sprite it already had, which on a reused row is
            // the previous entry's avatar.
            var heroItem = Global.gApp.gGameData.HeroDataN.Get(m_RankItemData.roleId);
            if (heroItem != null)
            {
                m_img_avatar.SetSprite(LoadSprite(heroItem.icon));
            }

            m_rank1Img.SetActive(m_RankNum == 1);
            m_rank2Img.SetActive(m_RankNum == 2);
            m_rank3Img.SetActive(m_RankNum == 3);
            m_rankCommon.SetActive(m_RankNum > 3);
            // The text is written even for ranks 1 to 3, but its parent rankCommon is hidden for
            // them, so it only shows from rank 4 on.
            m_rankTxt.SetText(rankNum);
            // An empty name is replaced by localized tip 1375. Any non-empty name is shown as is.
            m_playnameTxt.SetText(m_RankItemData.name.Equals(string.Empty) ? Global.gApp.gGameData.GetTipsInCurLanguage(1375) : m_RankItemData.name);
            
            m_scoreTxt.SetText(m_RankItemData.score);
            // Score is passed to SetText directly, while power is converted to a string first.
            m_powerTxt.SetText(m_RankItemData.power.ToString());
            
            m_ownNode.SetActive(isSelf);
            
            // Activating and then moving to the last sibling means the caller's loop order decides
            // the on-screen order of rows.
            this.gameObject.SetActive(true);
            this.transform.SetAsLastSibling();
            // The power node's layout is rebuilt immediately so its size follows the new power
            // text in this frame, instead of waiting for the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(m_powerNode.rectTransform);
        }
        
        /// <summary>
        /// 名次 1 背景
        /// </summary>
        public RectTransform_Image_Container rank1BgImg { get { return m_rank1BgImg; } }
        /// <summary>
        /// 名次 2 背景
        /// </summary>
        public RectTransform_Image_Container rank2BgImg { get { return m_rank2BgImg; } }
        /// <summary>
        /// 名次 3 背景
        /// </summary>
        public RectTransform_Image_Container rank3BgImg { get { return m_rank3BgImg; } }
        /// <summary>
        /// 名次 >3 背景
        /// </summary>
        public RectTransform_Image_Container rankBgImg { get { return m_rankBgImg; } }
        /// <summary>
        /// 名次 自己 背景
        /// </summary>
        public RectTransform_Image_Container rankSelfBg { get { return m_rankSelfBg; } }
        /// <summary>
        /// 名次 1
        /// </summary>
        public RectTransform_Image_Container rank1Img { get { return m_rank1Img; } }
        /// <summary>
        /// 名次 2
        /// </summary>
        public RectTransform_Image_Container rank2Img { get { return m_rank2Img; } }
        /// <summary>
        /// 名次 3
        /// </summary>
        public RectTransform_Image_Container rank3Img { get { return m_rank3Img; } }
        /// <summary>
        /// 名次容器
        /// </summary>
        public RectTransform_Image_Container rankCommon { get { return m_rankCommon; } }
        /// <summary>
        /// 名次
        /// </summary>
        public RectTransform_Text_Container rankTxt { get { return m_rankTxt; } }
        /// <summary>
        /// 头像
        /// </summary>
        public RectTransform_Image_Container img_avatar { get { return m_img_avatar; } }
        /// <summary>
        /// 名称
        /// </summary>
        public RectTransform_Text_Container playnameTxt { get { return m_playnameTxt; } }
        /// <summary>
        /// 战力
        /// </summary>
        public RectTransform_Container powerNode { get { return m_powerNode; } }
        /// <summary>
        /// The text inside powerNode. Changes to its length are the reason RefreshUi forces a
        /// layout rebuild of powerNode.
        /// </summary>
        public RectTransform_Text_Container powerTxt { get { return m_powerTxt; } }
        /// <summary>
        /// 得分
        /// </summary>
        public RectTransform_Text_Container scoreTxt { get { return m_scoreTxt; } }
        /// <summary>
        /// 是自己排名
        /// </summary>
        public RectTransform_Container ownNode { get { return m_ownNode; } }

        #region DYBaseResUI Release

        /// <summary>
        /// Left empty because the row creates no child instances of its own, so there is nothing to
        /// release here.
        /// </summary>
        protected override void OnReleaseList()
        {
        }

        #endregion
    }
}
