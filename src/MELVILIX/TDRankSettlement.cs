/*
 * Shows the result window for a finished season rank settlement. RefreshUi reads PvpSettlement
 * from the manager's local data and shows the old tier's icon, name, rank and score, a promotion
 * or demotion label, and the first animation. On promotion it also fills the new tier and a list
 * of perks per tier. m_UiStage makes the confirm button act twice on promotion: the first press
 * plays the second animation and lights the new tier's perk, and the second press closes the
 * window. RefreshUi reads the manager set in InitOnceInfo, and it ends by calling the manager's
 * ChangeRankSettlementState.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class TDRankSettlement : DYBaseUI
    {
        //ui 状态 1.普通结算 2.晋升
        private int m_UiStage;

        private DYTowerPvpSeasonMgr m_TowerPvpRankMgr;
        
        /// <summary>
        /// The perk row whose rank equals the new tier. It stays null when no perk row matches, and
        /// then the second stage lights no effects.
        /// </summary>
        private TDRankSettlement_perks m_PerksUi;
        /*RectTransform name:m_BgAni path:BgAni*/
        [SerializeField]
        private RectTransform_Container m_BgAni;
        /*RectTransform name:m_oldRankNode path:BgAni/oldRankNode*/
        [SerializeField]
        private RectTransform_Image_Container m_oldRankNode;
        /*RectTransform name:m_img_rankIcon path:BgAni/oldRankNode/img_rankIcon*/
        [SerializeField]
        private RectTransform_Image_Container m_img_rankIcon;
        /*RectTransform name:m_txt_rankName path:BgAni/oldRankNode/img_rankIcon/txt_rankName*/
        [SerializeField]
        private RectTransform_Text_Container m_txt_rankName;
        /*RectTransform name:m_txt_rankTxt path:BgAni/oldRankNode/txt_rankTxt*/
        [SerializeField]
        private RectTransform_Text_Container m_txt_rankTxt;
        /*RectTransform name:m_txt_scoreTxt path:BgAni/oldRankNode/txt_scoreTxt*/
        [SerializeField]
        private RectTransform_Text_Container m_txt_scoreTxt;
        /*RectTransform name:m_img_promotion path:BgAni/img_promotion*/
        [SerializeField]
        private RectTransform_Image_Container m_img_promotion;
        /*RectTransform name:m_img_demote path:BgAni/img_demote*/
        [SerializeField]
        private RectTransform_Image_Container m_img_demote;
        /*RectTransform name:m_newRankNode path:BgAni/newRankNode*/
        [SerializeField]
        private RectTransform_Container m_newRankNode;
        /*RectTransform name:m_img_newRank path:BgAni/newRankNode/img_newRank*/
        [SerializeField]
        private RectTransform_Image_Container m_img_newRank;
        /*RectTransform name:m_txt_newRank path:BgAni/newRankNode/img_newRank/txt_newRank*/
        [SerializeField]
        private RectTransform_Text_Container m_txt_newRank;
        /*RectTransform name:m_perks path:BgAni/perks*/
        [SerializeField]
        private RectTransform_TDRankSettlement_perks_Container m_perks;
        /*RectTransform name:m_btn_confirm path:Content/btn_confirm*/
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_confirm;

        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            this.ChangeLanguage();

            // Stage is reset before RefreshUi so the first confirm press is judged from stage 1.
            m_UiStage = 1;
            RefreshUi();
        }

        protected override void InitOnceInfo()
        {
            m_TowerPvpRankMgr = Global.gApp.gSystemMgr.gTowerPvpSeasonMgr;
            base.InitOnceInfo();
            // The confirm button calls the overridden TouchClose, which gives the two-step close.
            m_btn_confirm.SetOnClick(TouchClose);
        }
        
        public void RefreshUi()
        {
            m_oldRankNode.SetActive(true);
            m_newRankNode.SetActive(false);
            //结算原名次信息
            var rankSettlement = m_TowerPvpRankMgr.GetLocalData().PvpSettlement;
            var oldRankItemCfg = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(rankSettlement.SeasonId, rankSettlement.OldRankTag);
            //星星特效
            if (rankSettlement.OldRankTag > 1)
            {
                var effect = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetTDPerkEffect(rankSettlement.OldRankTag));
                effect.transform.SetParent(m_img_rankIcon.rectTransform, false);
                effect.SetActive(true);
                UiTools.AdaptParticlesLayer(effect, 82, true);
            }
            
            m_img_rankIcon.SetSprite(LoadSprite(oldRankItemCfg.icon));
            m_txt_rankName.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(oldRankItemCfg.nameTips));
            m_txt_rankTxt.SetText(rankSettlement.RankNum);
            // The score is shown with an m suffix, so 1500 reads 1500m.
            m_txt_scoreTxt.SetText(rankSettlement.Score + "m");
            
            // At most one label shows. Equal old and new tiers show neither.
            m_img_promotion.SetActive(rankSettlement.NewRankTag > rankSettlement.OldRankTag);
            m_img_demote.SetActive(rankSettlement. NewRankTag < rankSettlement.OldRankTag);
            
            //动画
            m_BgAni.gameObject.GetComponent<Animator>()?.Play("TDRankSettlement");

            // The new tier and the perk list are filled only on promotion.
            if (rankSettlement.NewRankTag > rankSettlement.OldRankTag)
            {
                //新名次信息
                var newRankItemCfg = m_TowerPvpRankMgr.GetRankItemBySeasonIdAndRankTag(rankSettlement.SeasonId, rankSettlement.NewRankTag);
                m_img_newRank.SetSprite(LoadSprite(newRankItemCfg.icon));
                m_txt_newRank.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(newRankItemCfg.nameTips));
                //星星特效
                if (rankSettlement.NewRankTag > 1)
                {
                    var effect = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetTDPerkEffect(rankSettlement.NewRankTag));
                    effect.transform.SetParent(m_img_newRank.rectTransform, false);
                    effect.SetActive(true);
                    UiTools.AdaptParticlesLayer(effect, 82, true);
                }
                //列出达到对应排名的权限
                var allPrivilege = Global.gApp.gGameData.Privileges;
                // The template stays hidden; only its clones show.
                perks.gameObject.SetActive(false);
                // Every rank config of the season whose first privilege id resolves gets a row,
                // not only the new tier. Tiers above the new tier are greyed and masked. For
                // example, with new tier 3, rows for ranks up to 3 use the default color and a row
                // for rank 4 is greyed.
                if (Global.gApp.gGameData.TowerPvpRankMap.TryGetValue(rankSettlement.SeasonId,
                    out var pvpRankList))
                {
                    for (int index = 0; index < pvpRankList.Count; index++)
                    {
                        var pvpRank = pvpRankList[index];
                        // Only the first privilege of each rank is shown.
                        if (pvpRank.privilege.Length == 0)
                            continue;
                        var curPrivilege = allPrivilege.Get(pvpRank.privilege[0]);
                        if (curPrivilege == null)
                            continue;
                        var perkUi = perks.GetInstance();
                        perkUi.gameObject.SetActive(true);
                        perkUi.transform.SetAsLastSibling();
                        perkUi.perkIcon.SetSprite(LoadSprite(DYUIResCfg.GetTDPerk(pvpRank.rank)));
                        perkUi.duanTitle.SetText(DYTowerPvpSeasonMgr.GetTowerPvpRankTagName(pvpRank.rank));
                        perkUi.perkDesc.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(curPrivilege.tips));
                        perkUi.perkDesc.SetTextColor(
                            rankSettlement.NewRankTag < pvpRank.rank ? DYColorUtil.SimpleGreyColor : DYColorUtil.DefaultColor);
                        perkUi.img_duanMask.SetActive(rankSettlement.NewRankTag < pvpRank.rank);
                        if (pvpRank.rank == rankSettlement.NewRankTag)
                        {
                            m_PerksUi = perkUi;
                        }
                    }
                }
            }
            
            //重置结算状态
            m_TowerPvpRankMgr.ChangeRankSettlementState();
        }

        /// <summary>
        /// Example: with old tier 2 and new tier 3, the first press switches to stage 2 and plays
        /// the second clip, and the next press closes. With no promotion, the first press closes.
        /// </summary>
        public override void TouchClose()
        {
            var rankSettlement = m_TowerPvpRankMgr.GetLocalData().PvpSettlement;
            if (m_UiStage == 1 && rankSettlement.NewRankTag > rankSettlement.OldRankTag)
            {
                m_UiStage = 2;
                m_BgAni.gameObject.GetComponent<Animator>()?.Play("TDRankSettlement_1");
                if (m_PerksUi != null)
                {
                    // Lights the glow effects on the perk row of the newly reached tier.
                    m_PerksUi.texiao_guangyun1.SetActive(true);
                    m_PerksUi.texiao_saoguang2.SetActive(true);
                }
            }
            else
            {
                base.TouchClose();
            }
        }
        /// <summary>
        /// 动画层级
        /// </summary>
        public RectTransform_Container BgAni { get { return m_BgAni; } }
        /// <summary>
        /// Old-tier block; RefreshUi always activates it.
        /// </summary>
        public RectTransform_Image_Container oldRankNode { get { return m_oldRankNode; } }
        /// <summary>
        /// 名次图标
        /// </summary>
        public RectTransform_Image_Container img_rankIcon { get { return m_img_rankIcon; } }
        /// <summary>
        /// 名次名字
        /// </summary>
        public RectTransform_Text_Container txt_rankName { get { return m_txt_rankName; } }
        /// <summary>
        /// 名次数
        /// </summary>
        public RectTransform_Text_Container txt_rankTxt { get { return m_txt_rankTxt; } }
        /// <summary>
        /// 分数
        /// </summary>
        public RectTransform_Text_Container txt_scoreTxt { get { return m_txt_scoreTxt; } }
        /// <summary>
        /// 晋升的文字
        /// </summary>
        public RectTransform_Image_Container img_promotion { get { return m_img_promotion; } }
        /// <summary>
        /// 降级的文字
        /// </summary>
        public RectTransform_Image_Container img_demote { get { return m_img_demote; } }
        /// <summary>
        /// 晋升名次节点
        /// </summary>
        public RectTransform_Container newRankNode { get { return m_newRankNode; } }
        /// <summary>
        /// 晋升名次图标
        /// </summary>
        public RectTransform_Image_Container img_newRank { get { return m_img_newRank; } }
        /// <summary>
        /// 晋升名次名字
        /// </summary>
        public RectTransform_Text_Container txt_newRank { get { return m_txt_newRank; } }
        /// <summary>
        /// 展示的权限
        /// </summary>
        public RectTransform_TDRankSettlement_perks_Container perks { get { return m_perks; } }
        /// <summary>
        /// 确认按钮
        /// </summary>
        public RectTransform_Button_Image_Container btn_confirm { get { return m_btn_confirm; } }
        #region external container and components & methods

        /// <summary>
        /// Same pooling pattern as the reward rows: GetInstance neither activates nor tracks
        /// instances, so RefreshUi activates each perk row and sets it as last sibling itself.
        /// </summary>
        [Serializable]
        public class RectTransform_TDRankSettlement_perks_Container
        {
            /*GameObject path:.*/
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private TDRankSettlement_perks m_perks;
            private Queue<TDRankSettlement_perks> mCachedInstances;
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
            public TDRankSettlement_perks perks
            {
                get
                {
                    return m_perks;
                }
            }
            /// <summary>
            /// Reuses the first queued perk row that still exists, or clones the template, then
            /// copies the template's parent and local transform.
            /// </summary>
            public TDRankSettlement_perks GetInstance(bool ignoreSibling = false)
            {
                TDRankSettlement_perks mInst = null;
                if (mCachedInstances != null)
                {
                    while ((mInst == null || mInst.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        mInst = mCachedInstances.Dequeue();
                    }
                }
                if (mInst == null || mInst.Equals(null))
                {
                    mInst = UnityEngine.Object.Instantiate(m_perks);
                }
                Transform tF = m_perks.transform;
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
                return mInst;
            }
            /// <summary>
            /// Rejects null, destroyed or already queued rows; otherwise hides the row and enqueues
            /// it.
            /// </summary>
            public bool CacheInstance(TDRankSettlement_perks instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<TDRankSettlement_perks>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);
                return true;
            }

            /// <summary>
            /// Hides this container's GameObject, pools the given rows, and clears the list.
            /// </summary>
            public void CacheInstanceList(List<TDRankSettlement_perks> instanceList)
            {
                gameObject.SetActive(false);
                foreach (var instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }
        #endregion
    }
}
