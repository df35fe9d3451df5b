/*
 * Builds a weapon reset dialog that shows the weapon twice, first at its current level and quality
 * and then at level 1 with the base quality from its item config, and lists the items a reset
 * gives back. FreshUi must run before the reset button is pressed, because it stores the weapon
 * manager and weapon DTO that OnBtnWeaponReset reads. Weapon cards and award cells are cloned from
 * hidden template children through nested container classes, which reuse queued instances and
 * place each clone next to its template. A separate cell class shows owned against required count
 * for one item and opens that item's description when tapped. Award cells are ordered by the sort
 * value in the item config through CompareTo.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// A cell for one item that shows how many the player owns against a required count, and opens
    /// the item description when tapped.
    /// </summary>
    public class WeaponRankUPUI_item : DYBaseResUI
    {
        private int m_ItemId;
        private double m_ItemCount;

        /// <summary>
        /// Created lazily under m_Bg on the first FreshUi call and reused by later calls.
        /// </summary>
        private ItemIconNode m_ItemUi;


        [SerializeField]
        private RectTransform_Button_Image_Container m_Bg;
        [SerializeField]
        private RectTransform_Text_Container m_itemnum;
        /// <summary>
        /// Stores the id and required count for OnItemBtn, fills the icon, and colours the
        /// owned/required text; calling it again on the same cell only refreshes it.
        /// </summary>
        public void FreshUi(int itemId, double itemCount)
        {
            m_ItemId = itemId;
            m_ItemCount = itemCount;

            // The null check keeps repeated refreshes from stacking extra icon nodes under the
            // background.
            if (m_ItemUi == null)
            {
                m_ItemUi = DYUIResCfg.GetItemIconNode(m_Bg.rectTransform);
            }
            m_ItemUi.Init(itemId, 0);
            m_ItemUi.ItemBg.gameObject.SetActive(false);

            // Clearing listeners first means refreshing the cell many times still leaves exactly
            // one OnItemBtn handler.
            m_Bg.button.onClick.RemoveAllListeners();
            m_Bg.button.onClick.AddListener(OnItemBtn);
            double mycount = Global.gApp.gGameItemFactory.GetItemCount(itemId);

            // For example, owning 3 with 5 required shows "3/5" in RedColor, while owning 5 or
            // more shows it in DYColorUtil.Common.
            m_itemnum.text.text = $"{mycount}/{m_ItemCount}";
            m_itemnum.text.color = (mycount >= m_ItemCount ? DYColorUtil.Common : DYColorUtil.RedColor);
            // The icon node's own count label is blanked because the owned/required text in
            // m_itemnum replaces it.
            m_ItemUi.ItemNum.text.text="";
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }
        /// <summary>
        /// Opens the item description window and passes the stored item id and required count, so
        /// FreshUi must have run first.
        /// </summary>
        private void OnItemBtn()
		{
            ItemDescUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI, null) as ItemDescUI;
            ui.ShowDes(m_ItemId,m_ItemCount);
        }

        public RectTransform_Button_Image_Container Bg
        {
            get
            {
                return m_Bg;
            }
        }

        public RectTransform_Text_Container itemnum
        {
            get
            {
                return m_itemnum;
            }
        }

    }





    /// <summary>
    /// Dialog that previews a weapon before and after a reset, lists what comes back, and runs the
    /// reset on the button.
    /// </summary>
    public class WeaponResetUI : DYBaseUI
    {

        private DYWeaponItemDTO m_WeaponDTO;
        private DataMgr.DYWeaponMgr m_WeaponMgr;

        private List<WeaponRankUPUI_Oldstar> m_AllOldStars = new List<WeaponRankUPUI_Oldstar>();
        private List<WeaponRankUPUI_Newstar> m_AllNewStars = new List<WeaponRankUPUI_Newstar>();

        /// <summary>
        /// Recreated on every Init, so any entries from an earlier use are dropped.
        /// </summary>
        private List<WeaponRankUPUI_item> m_AllItems;

        private GameObject m_QualityEffectOld;
        private GameObject m_QualityEffectNew;


        [SerializeField]
        private RectTransform_Text_Container m_txt_tips;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Close;
        [SerializeField]
        private RectTransform_WeaponResetUI_weapon_Container m_weapon;
        [SerializeField]
        private RectTransform_Container m_Center;
        [SerializeField]
        private RectTransform_Container m_ScrollNode;
        [SerializeField]
        private RectTransform_Container m_Content;
        [SerializeField]
        private RectTransform_WeaponResetUI_AwardItem_Container m_AwardItem;

        [SerializeField]
        private RectTransform_Button_Image_Container m_btnReset;

        /// <summary>
        /// Creates the item list before base.Init, then moves the WeaponLvBack guide: it removes
        /// the guide with value 3 and lets TryAddGuid add value 4 on the reset button.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {           
            m_AllItems = new List<WeaponRankUPUI_item>();
            base.Init(name, info);
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DataMgr.DYGuidType.WeaponLvBack, 3);
            TryAddGuid();          
            ChangeLanguage();
        }
        /// <summary>
        /// Adds the WeaponLvBack guide with value 4 on the reset button through a DelayCallBack
        /// component added to this object, with 0.5f given as its timing argument.
        /// </summary>
        private void TryAddGuid()
        {
            this.gameObject.AddComponent<DelayCallBack>().SetAction(() => {
                Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DataMgr.DYGuidType.WeaponLvBack, m_btnReset.rectTransform,4);
            },0.5f,true);
        }
        /// <summary>
        /// Hides the weapon and award templates so that only the clones made from them are visible,
        /// then wires the close and reset buttons once.
        /// </summary>
        protected override void InitOnceInfo()
        {
            weapon.gameObject.SetActive(false);
            AwardItem.gameObject.SetActive(false);

            base.InitOnceInfo();

            m_Close.button.onClick.AddListener(TouchClose);

            m_btnReset.button.onClick.AddListener(OnBtnWeaponReset);
        }

        /// <summary>
        /// Removes the guide with value 4 and asks the weapon manager to reset the stored weapon.
        /// The dialog closes only when WeaponResetReturnItems returns true, so on false it stays
        /// open.
        /// </summary>
        void OnBtnWeaponReset()
        {
            Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DataMgr.DYGuidType.WeaponLvBack,4);
            if(m_WeaponMgr.WeaponResetReturnItems(m_WeaponDTO.Id))
            {
                TouchClose();
            }
        }

        /// <summary>
        /// 消耗后返还物品
        /// </summary>
        public void FreshUi(DYWeaponItemDTO weaponDTO)
        {
            // These two fields are read later by CreationResetReturnItems and by the reset button
            // handler, so they are set before anything else here.
            m_WeaponMgr = Global.gApp.gSystemMgr.gWeaponMgr;
            m_WeaponDTO = weaponDTO;
            
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(weaponDTO.Id);
            // The first card uses the DTO's current level and quality and the second uses level 1
            // and the item config quality. Because CreationWeaponItemUi ends with
            // SetAsLastSibling, the cards appear in call order.
            CreationWeaponItemUi(weaponDTO.Id,weaponDTO.Lv, weaponDTO.GetQuality());
            CreationWeaponItemUi(weaponDTO.Id,1, itemItem.qua);
            CreationResetReturnItems();

            // Tip text 1277 is formatted with the rank name of the base quality, the same quality
            // shown on the second card.
            this.txt_tips.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1277), RankId.GetRankName(itemItem.qua)));
        }

        /// <summary>
        /// Clones one weapon card from the template and fills its icon, rank frame, level text,
        /// quality particle effect and star row for the given level and quality.
        /// </summary>
        private void CreationWeaponItemUi(int weaponId,int lv ,int qua)
        {
            DYWeaponCfgItem weaponCfgItem = Global.gApp.gGameData.WeaponData.Get(weaponId);

            WeaponResetUI_weapon wepaonResetUI_Weapon = this.weapon.GetInstance();
            wepaonResetUI_Weapon.wpIcon.SetSprite(LoadSprite(weaponCfgItem.icon));
            wepaonResetUI_Weapon.wpRank.SetSprite(LoadSprite(DYUIResCfg.GetWeaponRankBottom(RankId.ToQuality(qua))));
            wepaonResetUI_Weapon.wpLv.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(2009),lv));
            // The quality effect is parented under the rank image and reset to zero local position
            // and unit scale, so it sits centred on the frame.
            GameObject effectObj = Global.gApp.gResMgr.InstantiateObj(DYUIResCfg.GetQualityEffect(RankId.ToQuality(qua)));
            effectObj.transform.SetParent(wepaonResetUI_Weapon.wpRank.rectTransform);
            effectObj.transform.localPosition = Vector3.zero;
            effectObj.transform.localScale = Vector3.one;
            // Sets the particles to this window's order plus one so they draw above the window's
            // own UI.
            UiTools.AdaptParticlesLayer(effectObj, this.m_UiInfo.Order + 1, false);

            // The star child is only a template; visible stars are clones made in the loop below.
            wepaonResetUI_Weapon.star.gameObject.SetActive(false);
            int starMax = RankId.GetStarMax(qua, RankId.Max);
            int baseRank = RankId.GetBaseRank(qua);
            // A star row is built only when the quality allows more than one star; otherwise the
            // card shows no stars.
            if (starMax > 1)
            {
                List<WeaponResetUI_weapon_star> weapon_Stars = new List<WeaponResetUI_weapon_star>();
                string starSpriteFullName = DYUIResCfg.GetItemStarIcon(qua);
                string starBgSpriteFullName = DYUIResCfg.GetItemStarBgIcon(qua);
                for (int i = 0; i < starMax; i++)
                {
                    WeaponResetUI_weapon_star weapon_Star = wepaonResetUI_Weapon.star.GetInstance();
                    weapon_Star.gameObject.SetActive(true);
                    weapon_Stars.Add(weapon_Star);

                    //星星背景和高亮状态星星共用
                    if (starSpriteFullName != null)
                    {
                        // The unlit star and its highlight share one object: the background image
                        // gets the background sprite and the highlight gets the lit sprite. This
                        // happens only when a star sprite name was found.
                        weapon_Star.GetComponent<Image>().sprite = LoadSprite(starBgSpriteFullName);
                        weapon_Star.highLight.SetSprite(LoadSprite(starSpriteFullName));
                    }

                    // Every star starts unlit; the second loop then lights the earned ones.
                    weapon_Star.highLight.SetActive(false);
                    weapon_Star.gameObject.SetActive(true);
                    weapon_Star.transform.SetAsLastSibling();
                }
                // The number of lit stars is quality minus base rank, for example quality 7 with
                // base rank 5 lights the first 2 stars. This count must not exceed starMax,
                // because it indexes weapon_Stars.
                for (int i = 0; i < qua- baseRank; i++)
                {
                    weapon_Stars[i].highLight.SetActive(true);
                }
            }
            // The card itself is shown last and moved to the end of its siblings, so later cards
            // follow it.
            wepaonResetUI_Weapon.gameObject.SetActive(true);
            wepaonResetUI_Weapon.transform.SetAsLastSibling();
        }

        /// <summary>
        /// 返还道具
        /// </summary>
        private void CreationResetReturnItems()
        {
            // Each entry from GetWeaponResetReturnItems is treated as item id and count and
            // becomes one award cell with a detail-enabled icon.
            List<WeaponResetUI_AwardItem> weaponResetUI_Awards = new List<WeaponResetUI_AwardItem>();
            foreach (var kv in m_WeaponMgr.GetWeaponResetReturnItems(m_WeaponDTO))
            {
                WeaponResetUI_AwardItem item = this.AwardItem.GetInstance();
                item.gameObject.SetActive(true);
                item.transform.SetAsLastSibling();
                // The icon node is created under the cell and stored on it, because CompareTo
                // reads ItemIconNode.ItemId.
                ItemIconNode itemIconNode = DYUIResCfg.GetItemIconNode(item.transform);
                itemIconNode.Init(kv.Key, kv.Value);
                itemIconNode.SetShowDetails(true);
                item.ItemIconNode = itemIconNode;
                weaponResetUI_Awards.Add(item);
            }

            weaponResetUI_Awards.Sort();
        }
        public RectTransform_Text_Container txt_tips
        {
            get
            {
                return m_txt_tips;
            }
        }
        public RectTransform_Button_Image_Container Close
        {
            get
            {
                return m_Close;
            }
        }
        public RectTransform_WeaponResetUI_weapon_Container weapon
        {
            get
            {
                return m_weapon;
            }
        }
        public RectTransform_Container Center
        {
            get
            {
                return m_Center;
            }
        }
        public RectTransform_Container ScrollNode
        {
            get
            {
                return m_ScrollNode;
            }
        }
        public RectTransform_Container Content
        {
            get
            {
                return m_Content;
            }
        }
        public RectTransform_WeaponResetUI_AwardItem_Container AwardItem
        {
            get
            {
                return m_AwardItem;
            }
        }

        public RectTransform_Button_Image_Container btnReset
        {
            get
            {
                return m_btnReset;
            }
        }

        /// <summary>
        /// Serialized wrapper around an award cell template that clones it and keeps a queue of
        /// deactivated instances for reuse.
        /// </summary>
        [Serializable]
        public class RectTransform_WeaponResetUI_AwardItem_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private WeaponResetUI_AwardItem m_AwardItem;

            /// <summary>
            /// Stays null until CacheInstance is first called; GetInstance handles the null case.
            /// </summary>
            private Queue<WeaponResetUI_AwardItem> mCachedInstances;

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

            public WeaponResetUI_AwardItem AwardItem
            {
                get
                {
                    return m_AwardItem;
                }
            }

            /// <summary>
            /// Dequeues until it finds an entry that neither is null nor compares equal to null,
            /// and clones the template if none is left. The result always gets the template's
            /// parent and local pose.
            /// </summary>
            public WeaponResetUI_AwardItem GetInstance(bool ignoreSibling = false)
            {
                WeaponResetUI_AwardItem component = null;
                if (mCachedInstances != null)
                {
                    while ((component == null || component.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        component = mCachedInstances.Dequeue();
                    }
                }

                if (component == null || component.Equals(null))
                {
                    component = GameObject.Instantiate(m_AwardItem);
                }
                Transform parentTransform = m_AwardItem.transform;
                Transform componentTransform = component.transform;
                componentTransform.SetParent(parentTransform.parent);
                componentTransform.localPosition = parentTransform.localPosition;
                componentTransform.localRotation = parentTransform.localRotation;
                componentTransform.localScale = parentTransform.localScale;
                // By default the clone goes right after the template; with ignoreSibling it goes
                // to the end of the parent instead.
                if (!ignoreSibling)
                {
                    componentTransform.SetSiblingIndex(parentTransform.GetSiblingIndex() + 1);
                }
                else
                {
                    componentTransform.SetAsLastSibling();
                }
                return component;
            }

            /// <summary>
            /// Returns false for null input or an instance that is already queued, so nothing is
            /// pooled twice. Otherwise it deactivates the instance, queues it and returns true.
            /// </summary>
            public bool CacheInstance(WeaponResetUI_AwardItem instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<WeaponResetUI_AwardItem>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                else
                {
                    instance.gameObject.SetActive(false);
                    mCachedInstances.Enqueue(instance);
                    return true;
                }
            }

            /// <summary>
            /// Hides the container's own object, pools every cell in the list, and empties the
            /// caller's list.
            /// </summary>
            public void CacheInstanceList(List<WeaponResetUI_AwardItem> instanceList)
            {
                gameObject.SetActive(false);
                foreach (WeaponResetUI_AwardItem item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Same clone-and-pool wrapper as the award container, but for weapon cards.
        /// </summary>
        [Serializable]
        public class RectTransform_WeaponResetUI_weapon_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private WeaponResetUI_weapon m_weapon;

            private Queue<WeaponResetUI_weapon> mCachedInstances;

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

            public WeaponResetUI_weapon weapon
            {
                get
                {
                    return m_weapon;
                }
            }

            /// <summary>
            /// Reuses a queued card that is neither null nor equal to null, or clones the template,
            /// then copies the template's parent and local pose.
            /// </summary>
            public WeaponResetUI_weapon GetInstance(bool ignoreSibling = false)
            {
                WeaponResetUI_weapon component = null;
                if (mCachedInstances != null)
                {
                    while ((component == null || component.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        component = mCachedInstances.Dequeue();
                    }
                }

                if (component == null || component.Equals(null))
                {
                    component = GameObject.Instantiate(m_weapon);
                }
                Transform parentTransform = m_weapon.transform;
                Transform componentTransform = component.transform;
                componentTransform.SetParent(parentTransform.parent);
                componentTransform.localPosition = parentTransform.localPosition;
                componentTransform.localRotation = parentTransform.localRotation;
                componentTransform.localScale = parentTransform.localScale;
                if (!ignoreSibling)
                {
                    componentTransform.SetSiblingIndex(parentTransform.GetSiblingIndex() + 1);
                }
                else
                {
                    componentTransform.SetAsLastSibling();
                }
                return component;
            }

            /// <summary>
            /// Returns false for a null or already queued card; otherwise it deactivates the card,
            /// queues it and returns true.
            /// </summary>
            public bool CacheInstance(WeaponResetUI_weapon instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<WeaponResetUI_weapon>();
                }
                if (mCachedInstances.Contains(instance))
                {
                    return false;
                }
                else
                {
                    instance.gameObject.SetActive(false);
                    mCachedInstances.Enqueue(instance);
                    return true;
                }
            }

            /// <summary>
            /// Hides the container object, pools each card in the list, then clears the list.
            /// </summary>
            public void CacheInstanceList(List<WeaponResetUI_weapon> instanceList)
            {
                gameObject.SetActive(false);
                foreach (WeaponResetUI_weapon item in instanceList)
                {
                    CacheInstance(item);
                }
                instanceList.Clear();
            }
        }
    }

    /// <summary>
    /// Award cell whose ordering comes from the sort field of its item config.
    /// </summary>
    public class WeaponResetUI_AwardItem : DYBaseResUI, IComparable<WeaponResetUI_AwardItem>
    {
        /// <summary>
        /// Must be set before any comparison; CreationResetReturnItems assigns it right after
        /// creating the icon.
        /// </summary>
        public ItemIconNode ItemIconNode;
        /// <summary>
        /// Returns 1 when this item's sort is less than or equal to the other's and -1 otherwise,
        /// so larger sort values come first. For example, sort 2 against sort 5 gives 1. Equal
        /// values also give 1, never 0.
        /// </summary>
        public int CompareTo(WeaponResetUI_AwardItem other)
        {
            DYItemItem item1 = Global.gApp.gGameData.ItemDataN.Get(this.ItemIconNode.ItemId);
            DYItemItem item2 = Global.gApp.gGameData.ItemDataN.Get(other.ItemIconNode.ItemId);
            if (item1.sort <= item2.sort)
            {
                return 1;
            }
            return -1;
        }

    }


}
