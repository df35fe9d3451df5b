/*
 * Tip panel with two exclusive modes, each switching on one node and off the other.
 * InitWeaponChipUI shows the equipped weapon and, for each item its next rank costs, a progress
 * bar. The bar animates from the count held before the items passed in to the count held after.
 * The rank-up button is shown only when every cost is met. InitEquipUI instead puts an icon for
 * each item passed in under the group matching its equipment position. Bars come from a pool that
 * works like the pass-gift reward pool, the rank-up button and equipment icons open other windows,
 * and Release asks an open common UI to try two guide steps.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// 炼金界面中的炼金提示界面，展示武器进阶、中间次中需要的碎片信息，以及装备碎片信息
    /// </summary>
    public class ShopDrawTips : DYBaseUI
    {
        /// <summary>
        /// Holds the rank-up window opened last by the button.
        /// </summary>
        private WeaponRankUPUI m_WeaponRankUPUI;
        [SerializeField]
        private RectTransform_Container m_chipsNode;
        [SerializeField]
        private RectTransform_Image_Container m_rankbotton;
        [SerializeField]
        private RectTransform_Button_Image_Container m_weaponIcon;
        [SerializeField]
        private RectTransform_Text_Container m_weaponName;
        [SerializeField]
        private RectTransform_Text_Container m_txt_chipTips;
        [SerializeField]
        private RectTransform_ShopDrawTips_chipsPro_Container m_chipsPro;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_RankUp;
        [SerializeField]
        private RectTransform_Container m_equipNode;
        [SerializeField]
        private RectTransform_Container m_equipGroup;
        [SerializeField]
        private RectTransform_Container m_helmNode;
        [SerializeField]
        private RectTransform_Container m_helmGroup;
        [SerializeField]
        private RectTransform_Container m_armorNode;
        [SerializeField]
        private RectTransform_Container m_armorGroup;
        [SerializeField]
        private RectTransform_Container m_legNode;
        [SerializeField]
        private RectTransform_Container m_legGroup;
        [SerializeField]
        private RectTransform_Container m_bootsNode;
        [SerializeField]
        private RectTransform_Container m_bootsGroup;
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            ChangeLanguage();
        }

        /// <summary>
        /// The click handler is registered here rather than in the two Init methods, which only
        /// show or hide the button.
        /// </summary>
        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_RankUp.button.onClick.AddListener(OnBtnWeaponQualityLvUp);
        }

        /// <summary>
        /// The equipped weapon is fetched and the rank-up window opened and refreshed only when
        /// DirectTo returns true.
        /// </summary>
        private void OnBtnWeaponQualityLvUp()
        {
            if (Global.gApp.gSystemMgr.DirectTo(10002))
            {
                DYWeaponItemDTO weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
                m_WeaponRankUPUI  = Global.gApp.gUiMgr.OpenUI(DYUICfg.WeaponRankUPUI, null) as WeaponRankUPUI;
                m_WeaponRankUPUI.FreshUi(weapon);
            }
        }
        
        #region 武器碎片部分
        /// <summary>
        /// canRank starts true and is cleared by any cost that the held count does not meet, or by
        /// White quality.
        /// </summary>
        public void InitWeaponChipUI(List<DYItemDTO> itemDTOs)
        {
            m_chipsNode.gameObject.SetActive(true);
            m_equipNode.gameObject.SetActive(false);
            bool canRank = true;
            DYWeaponItemDTO weapon = Global.gApp.gSystemMgr.gWeaponMgr.GetEquipWeapon();
            // Row looked up by the weapon's current quality; its cost arrays are read as the cost
            // of moving up from it.
            DYWeaponRankItem nextRankItem = Global.gApp.gGameData.WeaponRank.Get(weapon.GetQuality());
            #region 装备武器或者武器不是最高品质
            // At max quality no bars are built and the weapon texts and icon are left as they
            // were.
            if (weapon.GetQuality()<DYWeaponMgr.WeaponMaxQualityLv)
            {
                DYWeaponCfgItem currWeaponCfgItem = Global.gApp.gGameData.WeaponData.Get(weapon.Id);
                string weaponName = weapon.GetStarName();
                weaponName = DYColorUtil.GetQualityColorRichText(weapon.GetUIShowQuality(0), weaponName);
                m_weaponName.text.text = weaponName;
                m_txt_chipTips.SetText(DYColorUtil.GetQualityColorRichText(weapon.GetUIShowQuality(1), Global.gApp.gGameData.GetTipsInCurLanguage(1195)));
                m_weaponIcon.image.sprite = LoadSprite(currWeaponCfgItem.icon, false);
                // The quality effect goes under the rank bottom with an order one above this
                // window's order.
                UiTools.GetEffect(DYUIResCfg.GetQualityEffect(weapon.GetUIShowQuality(0)), m_rankbotton.rectTransform, m_UiInfo.Order + 1);
                m_rankbotton.image.sprite = LoadSprite(DYUIResCfg.GetWeaponRankBottom(weapon.GetUIShowQuality(0)), false);
                // Starts empty, so an item rank other than 1 or 2 builds no bars and leaves
                // canRank unchanged.
                double[] needInfo = new double[0];
                DYItemItem itemDyItemItem= Global.gApp.gGameData.ItemDataN.Get(currWeaponCfgItem.sameItem);
                if (itemDyItemItem.rank == 1)
                    needInfo = nextRankItem.itemCost;
                else if (itemDyItemItem.rank == 2)
                    needInfo = nextRankItem.sQuaItemCost;
                // Costs are pairs, id then count. Example: cost {2001, 30}, 25 held, 10 of them in
                // itemDTOs. Since 25 < 30, canRank becomes false. The pre-draw count is 25 − 10 =
                // 15, so the label counts 15/30 up to 25/30 and the fill tweens from 0.5 to about
                // 0.83.
                for (int i = 0; i < needInfo.Length; i += 2)
                {
                    // Ids are stored as doubles in the cost arrays and converted through
                    // EZMath.IDDoubleToInt.
                    int itemId = EZMath.IDDoubleToInt(needInfo[i]);
                    DYItemDTO inBoxTempDTO = itemDTOs.Find(x => x.itemId == itemId);
                    double needCount = needInfo[i + 1];
                    double cunzaiNum = Global.gApp.gGameItemFactory.GetItemCount(itemId);
                    // The check uses the full held count, including the items passed in.
                    if (cunzaiNum < needCount)
                    {
                        canRank = false;
                    }
                    // An item not in the list gets drawCount 0 and no animation, so its bar sits
                    // still at held/need.
                    if (inBoxTempDTO == null)
                    {
                        InstanceChipsPro(itemId, 0, cunzaiNum, needCount, false, false);
                    }
                    else
                    {
                        cunzaiNum = cunzaiNum - inBoxTempDTO.num;
                        // Whether the fill animates depends on the pre-draw count. If enough was
                        // already held before, the fill is set directly, while the label still
                        // counts up because that flag defaults to true.
                        InstanceChipsPro(itemId, inBoxTempDTO.num, cunzaiNum, needCount, cunzaiNum < needCount);
                    }
                }
            }
            #endregion
            // White quality hides the button no matter what the costs show.
            if (weapon.GetQuality() == RankId.White)
            {
                canRank = false;
            }
            m_btn_RankUp.gameObject.SetActive(canRank);
            // From reverses the tween, so after a 1 s delay the button grows from scale 0 to its
            // current scale in 0.1 s.
            if (canRank)
                m_btn_RankUp.rectTransform.DOScale(0, 0.1f).SetDelay(1f).From(false);
        }

        /// <summary>
        /// 实例化碎片进度条
        /// </summary>
        /// <param name="itemID"></param>
        private void InstanceChipsPro(int itemID,double drawCount, double curCount, double needCount, bool isPlayproContentAni, bool isPlayproTextAni = true)
        {
            DYItemItem currItemCfgItem = Global.gApp.gGameData.ItemDataN.Get(itemID);
            ShopDrawTips_chipsPro chipsPro = m_chipsPro.GetInstance();
            chipsPro.chipIcon.image.sprite = LoadSprite(currItemCfgItem.image_grow, false);
            double beforePro = curCount/needCount;
            double proValue =( curCount+ drawCount) / needCount;
            if (isPlayproTextAni)
            {
                // Label punch chained through OnComplete: scale 0.8 over 0.5 s, then 1.5 over 0.3
                // s, then 1 over 0.1 s.
                chipsPro.txt_proNum.rectTransform.DOScale(0.8f, 0.5f).OnComplete(() =>
                {
                    chipsPro.txt_proNum.rectTransform.DOScale(1.5f, 0.3f).OnComplete(() =>
                    {
                        chipsPro.txt_proNum.rectTransform.DOScale(1f, 0.1f);
                    });
                });
                // The counter runs over ints for 0.8 s, so fractional counts are truncated, e.g.
                // 25.5 would end on "25/30".
                Text text = chipsPro.txt_proNum.text;
                DOTween.To(() => (int) curCount, (x) =>
                    {
                        text.text = x + "/" + needCount;
                    }, (int)(curCount + drawCount), 0.8f);
            }
            else
            {
                // Only reached with drawCount 0 here, so curCount alone is the final value.
                chipsPro.txt_proNum.text.text = curCount + "/" + needCount;
            }
            if (isPlayproContentAni)
            {
                // The fill starts at the pre-draw ratio and, after 0.2 s, tweens over 0.5 s to the
                // post-draw ratio; Image.fillAmount clamps to 0–1, so a surplus shows a full bar.
                // The edge glow is turned on only in this branch.
                chipsPro.proContent.image.fillAmount = (float) beforePro;
                chipsPro.proContent.image.DOFillAmount((float) proValue, 0.5f).SetDelay(0.2f);
                chipsPro.texiao_bianyuanguang.gameObject.SetActive(true);
            }
            else
            {
                chipsPro.proContent.image.fillAmount = (float) proValue;
            }
            // Moving each bar last keeps bars in the order of the cost pairs.
            chipsPro.transform.SetAsLastSibling();
            chipsPro.gameObject.SetActive(true);
        }

        #endregion

        #region 装备部分
        /// <summary>
        /// Positions 1 to 4 map to helm, armor, leg and boots; any other position creates no icon
        /// for that item.
        /// </summary>
        public void InitEquipUI(List<DYItemDTO> itemDTOs)
        {
            m_chipsNode.gameObject.SetActive(false);
            m_equipNode.gameObject.SetActive(true);
            for (int i = 0; i < itemDTOs.Count; i++)
            {
                EquipInfo equipInfo = Global.gApp.gSystemMgr.gEquipMgr.GetTempByItemId(itemDTOs[i].itemId);
                int partId = equipInfo.GetPos();
                ItemIconNode equipItemIconNode = null;
                switch (partId)
                {
                    case 1:
                        m_helmNode.gameObject.SetActive(true);
                        equipItemIconNode = InittEquipItemNode(m_helmGroup.rectTransform);
                        break;
                    case 2:
                        m_armorNode.gameObject.SetActive(true);
                        equipItemIconNode = InittEquipItemNode(m_armorGroup.rectTransform);
                        break;
                    case 3:
                        m_legNode.gameObject.SetActive(true);
                        equipItemIconNode = InittEquipItemNode(m_legGroup.rectTransform);
                        break;
                    case 4:
                        m_bootsNode.gameObject.SetActive(true);
                        equipItemIconNode = InittEquipItemNode(m_bootsGroup.rectTransform);
                        break;
                }
                if (equipItemIconNode != null)
                {
                    // equipInfo is declared inside the loop body, so each icon's closure opens the
                    // details of its own item.
                    equipItemIconNode.SetOnClick(() => OnClickEquipment(equipInfo));
                    ViewHelper.UpdateEquipIcon(equipItemIconNode, equipInfo);
                }
            }
        }

        private void OnClickEquipment(EquipInfo equipInfo)
        {
            Global.gApp.gUiMgr.OpenUI<EquipInfo>(DYUICfg.EquipmentDetailUI,equipInfo);
        }
        /// <summary>
        /// Each call creates a new icon node under the given group.
        /// </summary>
        private ItemIconNode InittEquipItemNode(Transform parent)
        {
            return DYUIResCfg.GetItemIconNode(parent);
        }
        #endregion
        /// <summary>
        /// After the base release, if the common UI panel is open, it tries the weapon rank-up and
        /// equip guides at the steps passed.
        /// </summary>
        public override void Release()
        {
            base.Release();
            CommonUI ui = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CommonUI) as CommonUI;
            if (ui != null)
            {
                ui.TryStartGuid(DYGuidType.WeaponRankUp, 2);
                ui.TryStartGuid(DYGuidType.Equip, 4);
            }
        }

        public RectTransform_Container chipsNode { get { return m_chipsNode; } }
        public RectTransform_Image_Container rankbotton { get { return m_rankbotton; } }
        public RectTransform_Button_Image_Container weaponIcon { get { return m_weaponIcon; } }
        public RectTransform_Text_Container weaponName { get { return m_weaponName; } }
        public RectTransform_Text_Container txt_chipTips { get { return m_txt_chipTips; } }
        public RectTransform_ShopDrawTips_chipsPro_Container chipsPro { get { return m_chipsPro; } }
        public RectTransform_Button_Image_Container btn_RankUp { get { return m_btn_RankUp; } }
        public RectTransform_Container equipNode { get { return m_equipNode; } }
        public RectTransform_Container equipGroup { get { return m_equipGroup; } }
        public RectTransform_Container helmNode { get { return m_helmNode; } }
        public RectTransform_Container helmGroup { get { return m_helmGroup; } }
        public RectTransform_Container armorNode { get { return m_armorNode; } }
        public RectTransform_Container armorGroup { get { return m_armorGroup; } }
        public RectTransform_Container legNode { get { return m_legNode; } }
        public RectTransform_Container legGroup { get { return m_legGroup; } }
        public RectTransform_Container bootsNode { get { return m_bootsNode; } }
        public RectTransform_Container bootsGroup { get { return m_bootsGroup; } }

        [Serializable]
        public class RectTransform_ShopDrawTips_chipsPro_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private ShopDrawTips_chipsPro m_chipsPro;
            private Queue<ShopDrawTips_chipsPro> mCachedInstances;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public ShopDrawTips_chipsPro chipsPro { get { return m_chipsPro; } }

            /// <summary>
            /// A reused instance comes back inactive; InstanceChipsPro activates it after filling
            /// it.
            /// </summary>
            public ShopDrawTips_chipsPro GetInstance()
            {
                ShopDrawTips_chipsPro instance = null;
                while (mCachedInstances != null && (instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                {
                    instance = mCachedInstances.Dequeue();
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = UnityEngine.Object.Instantiate(m_chipsPro);
                }
                Transform template = m_chipsPro.transform;
                Transform target = instance.transform;
                target.SetParent(template.parent);
                target.localPosition = template.localPosition;
                target.localRotation = template.localRotation;
                target.localScale = template.localScale;
                target.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            /// <summary>
            /// Rejects null, destroyed and already-queued instances; accepted ones are hidden
            /// before queuing.
            /// </summary>
            public bool CacheInstance(ShopDrawTips_chipsPro instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<ShopDrawTips_chipsPro>();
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
            /// Hides the container's own object, pools each item, then empties the caller's list.
            /// </summary>
            public void CacheInstanceList(List<ShopDrawTips_chipsPro> instanceList)
            {
                gameObject.SetActive(false);
                foreach (ShopDrawTips_chipsPro instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }
    }
}
