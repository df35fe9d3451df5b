/*
 * Plays a single-box reward reveal. ShowReward stores the rewards and the draw type, works out the
 * highest quality, shows the closed box variant for that type, and builds one card per reward that
 * has a config. Timers, each a DelayCallBack component on this object, then drive the rest: the
 * closed-box effect at 0.3 s, CompleteOpen at 2 s, and the close button scaling in last.
 * CompleteOpen swaps to the open box, flies each card in turn from StartPos to its slot, scrolls
 * the grid so the newest card stays visible, and later removes the touch mask. Closing for draw
 * types 2, 3 and 5 may first open a weapon tips window.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DrawOnceBoxUI : DYBaseUI
    {
        /// <summary>
        /// Configs for the shown cards; index-aligned with m_BoxUI_items, which CompleteOpen relies
        /// on when it reads m_Items[i].
        /// </summary>
        private List<DYItemItem> m_Items;
        private List<DrawOnceBoxUI_item> m_BoxUI_items;
        /// <summary>
        /// Rewards exactly as passed in, including entries whose config is missing.
        /// </summary>
        private List<DYItemDTO> m_AllReward;
        /// <summary>
        /// Read only in CompleteOpen, as the name of a child under box_open to activate.
        /// </summary>
        private int m_Index;
        /// <summary>
        /// First ScrollRect found under this UI; CompleteOpen moves its content to follow the
        /// cards.
        /// </summary>
        private ScrollRect m_ScrollRect;
        /// <summary>
        /// Grid row spacing; stays 0 when no GridLayoutGroup is found.
        /// </summary>
        private float CellOffY;
        /// <summary>
        /// Highest quality after RankId.ToQuality; it names the effect child to enable and is -1
        /// when no reward has a config.
        /// </summary>
        private int m_MaxQua;
        /// <summary>
        /// Selects the box art and decides whether closing checks for weapon tips; only types 0, 2,
        /// 4 and 5 have box art.
        /// </summary>
        private int m_DrawType;

        [SerializeField]
        private RectTransform_Container m_closeNode;
        [SerializeField]
        private RectTransform_Image_Container m_box_close;
        [SerializeField]
        private RectTransform_Image_Container m_box_closeDia;
        [SerializeField]
        private RectTransform_Image_Container m_box_closeEquip;
        [SerializeField]
        private RectTransform_Image_Container m_box_closeEquipDia;
        [SerializeField]
        private RectTransform_Container m_openNode;
        [SerializeField]
        private RectTransform_Image_Container m_box_open;
        [SerializeField]
        private RectTransform_Image_Container m_box_openDia;
        [SerializeField]
        private RectTransform_Image_Container m_box_openEquip;
        [SerializeField]
        private RectTransform_Image_Container m_box_openEquipDia;
        [SerializeField]
        private RectTransform_DrawOnceBoxUI_item_Container m_item;
        [SerializeField]
        private RectTransform_Container m_StartPos;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_close;

        /// <summary>
        /// Fallback grid values, replaced in Init when a GridLayoutGroup exists. CellCount is a
        /// float so that the row division in CompleteOpen is not integer division.
        /// </summary>
        private float CellHeight = 380f;
        private float CellCount = 3f;
        /// <summary>
        /// Delay before the closed-box effect; it is also the per-card step in the touch-mask
        /// removal timer.
        /// </summary>
        private float m_Delay = 0.3f;

        /// <summary>
        /// Reads the grid metrics once so that the scroll arithmetic in CompleteOpen matches the
        /// real layout; constraintCount is an int stored into the float CellCount.
        /// </summary>
        public override void Init(string name, WndUICfg info)
        {
            base.Init(name, info);
            GridLayoutGroup grid = GetComponentInChildren<GridLayoutGroup>();
            m_ScrollRect = GetComponentInChildren<ScrollRect>();
            if (grid != null)
            {
                CellHeight = grid.cellSize.y;
                CellOffY = grid.spacing.y;
                CellCount = grid.constraintCount;
            }
            base.ChangeLanguage();
        }

        protected override void InitOnceInfo()
        {
            base.InitOnceInfo();
            m_btn_close.button.onClick.AddListener(TouchClose);
        }

        /// <summary>
        /// For draw types 2, 3 and 5, when the shop draw manager reports that the current weapon
        /// needs upgrade props, the tips window opens with the sorted draw reward before the normal
        /// close; every other type closes directly.
        /// </summary>
        public override void TouchClose()
        {
            int drawType = m_DrawType;
            if (drawType == 2 || drawType == 3 || drawType == 5)
            {
                if (Global.gApp.gSystemMgr.gShopDrawMgr.GetIsNowWeaponNeedWeaponUpgradeProp())
                {
                    (Global.gApp.gUiMgr.OpenUI(DYUICfg.ShopDrawTips, null) as ShopDrawTips).InitWeaponChipUI(Global.gApp.gSystemMgr.gShopDrawMgr.GetSortReward());
                }
            }
            base.TouchClose();
        }

        /// <summary>
        /// Entry point. Timeline for n shown cards: the closed-box effect at 0.3 s, the box opens
        /// at 2 s, card i starts at 2 + 0.35·i s, the touch mask lifts at 2 + 0.3·n + 1 s, and the
        /// close button starts growing at 0.45·n + 2 s, which is 6.5 s for n = 10.
        /// </summary>
        public void ShowReward(List<DYItemDTO> itemDTOs, int drawType)
        {
            m_AllReward = itemDTOs;
            m_DrawType = drawType;
            // Has to run before the 0.3 s timer fires, since LoadBoxCloseEffect reads m_MaxQua.
            InitMaxQua(m_AllReward);
            ShowCloseBox();
            gameObject.AddComponent<DelayCallBack>().SetAction(LoadBoxCloseEffect, m_Delay, true);
            // Blocks touches during the animation; CompleteOpen schedules the matching
            // RemoveTouchMask.
            AddTouchMask();
            m_Items = new List<DYItemItem>();
            m_BoxUI_items = new List<DrawOnceBoxUI_item>();
            for (int i = 0; i < m_AllReward.Count; i++)
            {
                DYItemItem itemCfg = Global.gApp.gGameData.ItemDataN.Get(m_AllReward[i].itemId);
                // A missing config is logged and the entry is skipped, so m_Items stays
                // index-aligned with m_BoxUI_items.
                if (itemCfg == null)
                {
                    Debug.LogError("itemCfg" + m_AllReward[i].itemId.ToString());
                    continue;
                }
                m_Items.Add(itemCfg);
                // The pool returns a row placed right after the template; SetAsLastSibling below
                // then keeps the cards in reward order.
                DrawOnceBoxUI_item boxItem = m_item.GetInstance();
                // Fills the card inside the row's Show node with the item id and its count.
                DYUIResCfg.GetItemCardNode(boxItem.Show.rectTransform).RefreshItemUI(itemCfg.id, m_AllReward[i].num);
                m_BoxUI_items.Add(boxItem);
                boxItem.transform.SetAsLastSibling();
            }
            m_item.gameObject.SetActive(false);
            // The box opens 2 s after ShowReward, on its own timer, separate from the 0.3 s close
            // effect.
            gameObject.AddComponent<DelayCallBack>().SetAction(OnOpen, 2f, true);
            // From makes the button tween from scale 0 up to its current scale over 0.1 s, so it
            // stays invisible until the cards are nearly done; 4 cards delay it by 3.8 s.
            m_btn_close.rectTransform.DOScale(0f, 0.1f).SetDelay(0.45f * m_BoxUI_items.Count + 2f).From(false);
        }

        /// <summary>
        /// Shows the closed node with one box variant each for types 5, 2, 4 and 0; any other type
        /// shows the node with no variant.
        /// </summary>
        private void ShowCloseBox()
        {
            m_openNode.gameObject.SetActive(false);
            m_closeNode.gameObject.SetActive(true);
            m_box_close.gameObject.SetActive(m_DrawType == 5);
            m_box_closeDia.gameObject.SetActive(m_DrawType == 2);
            m_box_closeEquip.gameObject.SetActive(m_DrawType == 4);
            m_box_closeEquipDia.gameObject.SetActive(m_DrawType == 0);
        }

        /// <summary>
        /// Same type-to-variant mapping as ShowCloseBox, applied to the opened node.
        /// </summary>
        private void ShowOpenBox()
        {
            m_closeNode.gameObject.SetActive(false);
            m_openNode.gameObject.SetActive(true);
            m_box_open.gameObject.SetActive(m_DrawType == 5);
            m_box_openDia.gameObject.SetActive(m_DrawType == 2);
            m_box_openEquip.gameObject.SetActive(m_DrawType == 4);
            m_box_openEquipDia.gameObject.SetActive(m_DrawType == 0);
        }

        /// <summary>
        /// Parents the effect to the visible closed variant, or to closeNode itself for types
        /// without one.
        /// </summary>
        private void LoadBoxCloseEffect()
        {
            Transform parent = m_closeNode.rectTransform;
            switch (m_DrawType)
            {
                case 0:
                    parent = m_box_closeEquipDia.rectTransform;
                    break;
                case 2:
                    parent = m_box_closeDia.rectTransform;
                    break;
                case 4:
                    parent = m_box_closeEquip.rectTransform;
                    break;
                case 5:
                    parent = m_box_close.rectTransform;
                    break;
            }
            // The prefab holds one child per quality, named by its number; only the child matching
            // m_MaxQua is enabled, and none when no child matches, for example at -1.
            Transform qualityEffect = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/box_close_effect", parent, m_UiInfo.Order + 1).transform.Find(m_MaxQua.ToString());
            if (qualityEffect != null)
            {
                qualityEffect.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Same quality-child lookup as the closed effect, always parented to openNode.
        /// </summary>
        private void LoadBoxOpenEffect()
        {
            Transform qualityEffect = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/once/box_open_effect", m_openNode.rectTransform, m_UiInfo.Order + 1).transform.Find(m_MaxQua.ToString());
            if (qualityEffect != null)
            {
                qualityEffect.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Stays -1 for an empty list. Each qua goes through RankId.ToQuality before it is compared
        /// with the stored value.
        /// </summary>
        private void InitMaxQua(List<DYItemDTO> itemDTOs)
        {
            m_MaxQua = -1;
            foreach (DYItemDTO itemDTO in itemDTOs)
            {
                // Rewards without a config do not count toward the maximum.
                DYItemItem quaCfg = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
                if (quaCfg == null)
                {
                    continue;
                }
                int qua = RankId.ToQuality(quaCfg.qua);
                if (qua > m_MaxQua)
                {
                    m_MaxQua = qua;
                }
            }
        }

        private void OnOpen()
        {
            CompleteOpen();
        }

        /// <summary>
        /// Card i is scheduled at 0.35·i s, so with 3 cards they start at 0, 0.35 and 0.7 s after
        /// opening.
        /// </summary>
        private void CompleteOpen()
        {
            float flyTime = 0.35f;
            for (int i = 0; i < m_BoxUI_items.Count; i++)
            {
                DrawOnceBoxUI_item item = m_BoxUI_items[i];
                DYItemItem itemItem = m_Items[i];
                // The for loop's i is one variable shared by every iteration, so the lambdas
                // capture these per-iteration copies instead.
                int index = i;
                gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                {
                    // DelayTime is 0.1 s and FlyTime is 0.35 − 0.1 = 0.25 s; the flight runs from
                    // StartPos to this row.
                    ShopDrawCardEffect cardEffect = gameObject.AddComponent<ShopDrawCardEffect>();
                    cardEffect.DelayTime = 0.1f;
                    cardEffect.FlyTime = flyTime - 0.1f;
                    Transform itemTransform = item.rectTransform();
                    cardEffect.CreateEffect(itemItem, StartPos.rectTransform.position, itemTransform.gameObject, itemTransform);
                    // FlyTime (0.25 s) after this card's slot starts, the row's Show node appears
                    // and its quality effects load.
                    item.gameObject.AddComponent<DelayCallBack>().SetAction(() =>
                    {
                        item.Show.gameObject.SetActive(true);
                        LoadItemEffect(itemItem.id, item.transform);
                    }, cardEffect.FlyTime, true);
                    RectTransform content = m_ScrollRect.content;
                    Vector3 contentPosition = content.localPosition;
                    // Height of the rows filled so far: ceil((index + 1) / CellCount) rows times
                    // the row pitch, minus one trailing gap. Index 4, 3 per row, height 380 and
                    // spacing 20 give 2 × 400 − 20 = 780.
                    float contentHeight = Mathf.Max(Mathf.CeilToInt((index + 1) / CellCount) * (CellHeight + CellOffY) - CellOffY, 0f);
                    float viewHeight = m_ScrollRect.rectTransform().sizeDelta.y;
                    // Scrolls so the last filled row touches the bottom of the view; with a 600
                    // view that is 180, and it stays 0 while everything fits.
                    contentPosition.y = Mathf.Max(contentHeight - viewHeight, 0f);
                    content.localPosition = contentPosition;
                }, flyTime * i, true);
            }
            // The open art and its effect appear at once, before any card flies.
            ShowOpenBox();
            LoadBoxOpenEffect();
            // Enables the child of box_open named by m_Index, if there is one.
            Transform indexNode = box_open.rectTransform.Find(m_Index.ToString());
            if (indexNode != null)
            {
                indexNode.gameObject.SetActive(true);
            }
            // The touch mask lifts 0.3 s per card plus 1 s after opening, which is 2.5 s for 5
            // cards.
            gameObject.AddComponent<DelayCallBack>().SetAction(() =>
            {
                RemoveTouchMask();
            }, m_Delay * m_BoxUI_items.Count + 1f, true);
        }

        /// <summary>
        /// GetUIShowQuality with 0 gives the quality suffix; the 10_chixu_ and 10_chuxian_ effects
        /// for that quality load under the row, and only the first is fitted to the mask.
        /// </summary>
        private void LoadItemEffect(int itemId, Transform parent)
        {
            int quality = Extension.GetUIShowQuality(Global.gApp.gGameData.ItemDataN.Get(itemId), 0);
            GameObject effect = UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chixu_" + quality.ToString(), parent, m_UiInfo.Order + 1);
            UiTools.AdapterMask(parent, effect);
            UiTools.GetEffect("PrefabsN/Effect/UI/shop_Box/10_chuxian_" + quality.ToString(), parent, m_UiInfo.Order + 1);
        }

        public RectTransform_Container closeNode
        {
            get { return m_closeNode; }
        }

        public RectTransform_Image_Container box_close
        {
            get { return m_box_close; }
        }

        public RectTransform_Image_Container box_closeDia
        {
            get { return m_box_closeDia; }
        }

        public RectTransform_Image_Container box_closeEquip
        {
            get { return m_box_closeEquip; }
        }

        public RectTransform_Image_Container box_closeEquipDia
        {
            get { return m_box_closeEquipDia; }
        }

        public RectTransform_Container openNode
        {
            get { return m_openNode; }
        }

        public RectTransform_Image_Container box_open
        {
            get { return m_box_open; }
        }

        public RectTransform_Image_Container box_openDia
        {
            get { return m_box_openDia; }
        }

        public RectTransform_Image_Container box_openEquip
        {
            get { return m_box_openEquip; }
        }

        public RectTransform_Image_Container box_openEquipDia
        {
            get { return m_box_openEquipDia; }
        }

        public RectTransform_DrawOnceBoxUI_item_Container item
        {
            get { return m_item; }
        }

        public RectTransform_Container StartPos
        {
            get { return m_StartPos; }
        }

        public RectTransform_Button_Image_Container btn_close
        {
            get { return m_btn_close; }
        }

        /// <summary>
        /// Inspector-filled bundle of an object, its RectTransform, Button and Image.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Button m_button;
            [SerializeField]
            private Image m_image;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public Button button
            {
                get { return m_button; }
            }

            public Image image
            {
                get { return m_image; }
            }
        }

        /// <summary>
        /// Inspector-filled bundle of an object and its RectTransform.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }
        }

        [System.Serializable]
        public class RectTransform_DrawOnceBoxUI_item_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private DrawOnceBoxUI_item m_item;

            private Queue<DrawOnceBoxUI_item> mCachedInstances;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public DrawOnceBoxUI_item item
            {
                get { return m_item; }
            }

            /// <summary>
            /// Dequeues until it finds a live row and otherwise clones the template; the row then
            /// takes the template's parent, local transform and the sibling slot right after it.
            /// </summary>
            public DrawOnceBoxUI_item GetInstance()
            {
                DrawOnceBoxUI_item instance = null;
                if (mCachedInstances != null)
                {
                    while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
                    {
                        instance = mCachedInstances.Dequeue();
                    }
                }
                if (instance == null || instance.Equals(null))
                {
                    instance = Object.Instantiate(m_item);
                }
                Transform template = m_item.transform;
                Transform instanceTransform = instance.transform;
                instanceTransform.SetParent(template.parent);
                instanceTransform.localPosition = template.localPosition;
                instanceTransform.localRotation = template.localRotation;
                instanceTransform.localScale = template.localScale;
                instanceTransform.SetSiblingIndex(template.GetSiblingIndex() + 1);
                return instance;
            }

            /// <summary>
            /// Rejects null, destroyed or already queued rows; a row that is accepted is hidden and
            /// queued.
            /// </summary>
            public bool CacheInstance(DrawOnceBoxUI_item instance)
            {
                if (instance == null || instance.Equals(null))
                {
                    return false;
                }
                if (mCachedInstances == null)
                {
                    mCachedInstances = new Queue<DrawOnceBoxUI_item>();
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
            /// Hides the container, pools each listed row and clears the list.
            /// </summary>
            public void CacheInstanceList(List<DrawOnceBoxUI_item> instanceList)
            {
                gameObject.SetActive(false);
                foreach (DrawOnceBoxUI_item instance in instanceList)
                {
                    CacheInstance(instance);
                }
                instanceList.Clear();
            }
        }

        /// <summary>
        /// Inspector-filled bundle of an object, its RectTransform and its Image.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Image m_image;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public Image image
            {
                get { return m_image; }
            }
        }
    }
}
