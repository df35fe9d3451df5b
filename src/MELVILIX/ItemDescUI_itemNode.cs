/*
 * Fills one item-detail panel from an item ID. It looks up the record, logging and returning if it
 * is missing. It then fills the icon node and a quality-coloured name. The description uses either
 * the plain layout or the gold-box layout with a gold amount. Next it rebuilds the list of jump
 * rows, one per jumpID, and the optional reward cards from the record's drop IDs. Both lists come
 * from pooled containers that return their previous instances before building. Reward cards report
 * clicks through the handler passed to InitUI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MELVILIX.DataMgr;
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class ItemDescUI_itemNode : DYBaseResUI
    {
        /// <summary>
        /// Handler for reward clicks, called with item ID and count. It is stored before the item
        /// lookup, so it is kept even when the lookup fails.
        /// </summary>
        Action<int, double> m_RewardNodeOnClick;
        [SerializeField] private RectTransform_Button_Image_Container m_btn_back;
        [SerializeField] private RectTransform_Image_Container m_ItemNode;
        [SerializeField] private RectTransform_Text_Container m_itemname;
        [SerializeField] private RectTransform_Text_Container m_descTxt;

        [SerializeField] private RectTransform_Container m_descNode2;
        [SerializeField] private RectTransform_Image_Container m_itemIcon;
        [SerializeField] private RectTransform_Text_Container m_txt_itemNum;
        [SerializeField] private RectTransform_Text_Container m_descTxt2;

        [SerializeField] private RectTransform_Container m_desNode;
        [SerializeField] private RectTransform_Container m_RewardsNodes;
        [SerializeField] private RectTransform_ItemDescUI_itemNode_rewardItem_Container m_rewardItem;
        [SerializeField] private RectTransform_Container m_originNode;
        [SerializeField] private RectTransform_Container m_titleNode;
        [SerializeField] private RectTransform_Image_Container m_View;
        [SerializeField] private RectTransform_ItemDescUI_itemNode_place_Container m_place;



        public void InitUI(int itemID, double num, Action<int, double> rewardNodeOnClick)
        {
            m_RewardNodeOnClick = rewardNodeOnClick;
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(itemID);
            // For a missing record, logs the ID and leaves the panel's previous contents in place.
            if (itemItem == null)
            {
                UnityEngine.Debug.LogError("ItemΪnull" + $"{itemID}");
                return;
            }
            DYUIResCfg.GetItemIconNode(m_ItemNode.rectTransform).Init(itemItem, num);
            // Picks a colour string from the contents of general config entry 1005, indexed by
            // base quality minus one. Quality 1 reads contents[0]; quality 3 reads contents[2].
            // The string becomes the description's rich-text colour tag.
            var colorCfg = Global.gApp.gGameData.GeneralConfigData.Get(1005).contents[itemItem.GetBaseQuality() - 1];
            m_itemname.text.text = UiTools.Localize(itemItem.name);
            m_itemname.text.color = DYColorUtil.GetQualityColor(itemItem.GetBaseQuality());


            // Gold box packages use the second description layout with a gold amount. Every other
            // show type uses the plain text.
            if (itemItem.showtype == (int)ItemShowType.GoldBoxPackage)
            {
                ShowGoldBoxDes(itemItem, colorCfg);
            }
            else
            {
                ShowGeneralDes(itemItem, colorCfg);
            }
            // Rows from a previous InitUI go back to the pool first, so reusing the panel does not
            // pile up rows.
            m_place.CacheInstanceList();
            foreach (var item in itemItem.jumpID)
            {
                // ignoreSibling true appends each row at the end, keeping rows in jumpID order.
                var jumpInstance = m_place.GetInstance(true);
                jumpInstance.OnShow(item);

            }
            InitRewardItems(itemItem);


            ChangeLanguage();
        }

        private void InitRewardItems(DYItemItem itemItem)
        {
            // Previous reward cards return to the pool even when this item shows no rewards.
            m_rewardItem.CacheInstanceList();
            m_RewardsNodes.SetActive(itemItem.ShowReward == 1);
            if (itemItem.ShowReward == 1)
            {
                var tmpsize = new Vector2();
                tmpsize.x = m_View.rectTransform.sizeDelta.x;
                // The view keeps its width and takes the height left after the reward and title
                // areas. A 900-high description node with 300 for rewards and 100 for the title
                // gives 500.
                tmpsize.y = m_desNode.rectTransform.sizeDelta.y - m_RewardsNodes.rectTransform.sizeDelta.y - m_titleNode.rectTransform.sizeDelta.y;
                m_View.rectTransform.sizeDelta =tmpsize;
                m_View.rectTransform.localPosition = Vector3.zero;
                // Each drop ID adds its cards in order; IDs with no drop record are skipped.
                for (int i = 0; i < itemItem.dropID.Length; i++)
                {
                    var item = Global.gApp.gGameData.DropData.Get(itemItem.dropID[i]);
                    if (item != null)
                    {
                        InitRewardItem(item.prop, item.num);
                    }
                }
            }
        }

        private void InitRewardItem(int[] itemID, int[] num)
        {
            // num must hold two entries per item, and only even positions are read as counts.
            // itemID {5, 7} with num {10, a, 20, b} gives item 5 with 10 and item 7 with 20. A
            // shorter num array shows none of this drop's items.
            if (num.Length >= itemID.Length * 2)
            {
                for (int i = 0; i < itemID.Length; i++)
                {
                    var itemCard = m_rewardItem.GetInstance();
                    var itemNode = DYUIResCfg.GetItemIconNode(itemCard.transform);
                    // Moved last so cards follow array order, not the prototype-adjacent order
                    // GetInstance gives.
                    itemCard.transform.SetAsLastSibling();

                    itemNode.Init(itemID[i], (double)num[i * 2]);
                    var showType = itemNode.ItemItem.showtype;
                    // These four show types get the details view and no click callback; continue
                    // skips SetOnClick.
                    if (showType == (int)ItemShowType.HEROSKIN
                        || showType == (int)ItemShowType.Weapon
                        || showType == (int)ItemShowType.Robot
                        || showType == (int)ItemShowType.WeaponSkin)
                    {
                        itemNode.SetShowDetails(true);
                        continue;
                    }
                    // itemNode is declared inside the loop, so each lambda reports its own card's
                    // ID and count. When the handler is ItemDescUI.ShowDes, this opens a nested
                    // panel.
                    itemNode.SetOnClick(() =>
                    {
                        m_RewardNodeOnClick?.Invoke(itemNode.ItemId, itemNode.Num);
                    });

                }
            }

        }
        private void ShowGeneralDes(DYItemItem itemItem, string colorCfg)
        {
            m_descTxt.SetActive(true);
            m_descNode2.SetActive(false);
            // The localized description is a format string. {0} becomes the item name wrapped in a
            // colour tag built from colorCfg.
            m_descTxt.text.text = string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(itemItem.des), "<color=" + colorCfg + ">" + UiTools.Localize(itemItem.name) + "</color>");
        }
        private void ShowGoldBoxDes(DYItemItem itemItem, string colorCfg)
        {
            m_descNode2.SetActive(true);
            m_descTxt.SetActive(false);
            // Takes the first drop's first item and first count for the icon and the gold amount.
            // DropGoldCount turns that item ID and count into the total, which is formatted into
            // tip 1067. Without drop IDs, the icon and amount keep their previous values.
            if (itemItem.dropID != null)
            {
                var dropItem = Global.gApp.gGameData.DropData.Get(itemItem.dropID[0]);
                var showItem = Global.gApp.gGameData.ItemDataN.Get(dropItem.prop[0]);
                var goldNum = DYDropMgr.DropGoldCount(showItem.id, dropItem.num[0]);
                m_itemIcon.SetSprite(LoadSprite(showItem.image_grow), false);
                m_txt_itemNum.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(1067),  UiTools.FormateMoney(goldNum)));
            }
            // Writes the description to the second text field, in the same format as
            // ShowGeneralDes.
            m_descTxt2.SetText(string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(itemItem.des), "<color=" + colorCfg + ">" + UiTools.Localize(itemItem.name) + "</color>"));
        }

        #region properties
        public RectTransform_Button_Image_Container btn_back
        {
            get { return m_btn_back; }
        }
        public RectTransform_Image_Container ItemNode
        {
            get { return m_ItemNode; }
        }
        public RectTransform_Text_Container itemname
        {
            get { return m_itemname; }
        }
        public RectTransform_Text_Container descTxt
        {
            get { return m_descTxt; }
        }
        public RectTransform_Container descNode2
        {
            get { return m_descNode2; }
        }
        public RectTransform_Image_Container itemIcon
        {
            get { return m_itemIcon; }
        }
        public RectTransform_Text_Container txt_itemNum
        {
            get { return m_txt_itemNum; }
        }
        public RectTransform_Text_Container descTxt2
        {
            get { return m_descTxt2; }
        }
        public RectTransform_Container desNode
        {
            get { return m_desNode; }
        }
        public RectTransform_Container RewardsNodes
        {
            get { return m_RewardsNodes; }
        }
        public RectTransform_ItemDescUI_itemNode_rewardItem_Container rewardItem
        {
            get { return m_rewardItem; }
        }
        public RectTransform_Container originNode
        {
            get { return m_originNode; }
        }
        public RectTransform_Container titleNode
        {
            get { return m_titleNode; }
        }
        public RectTransform_Image_Container View
        {
            get { return m_View; }
        }
        public RectTransform_ItemDescUI_itemNode_place_Container place
        {
            get { return m_place; }
        }
        #endregion

        /// <summary>
        /// Pool for reward cards, using the same scheme as the panel container in ItemDescUI.
        /// InitRewardItems returns all cards through CacheInstanceList before building new ones.
        /// </summary>
        [Serializable]
        public class RectTransform_ItemDescUI_itemNode_rewardItem_Container
        {
            [NonSerialized]
            public List<ItemDescUI_itemNode_rewardItem> mCachedList = new List<ItemDescUI_itemNode_rewardItem>();

            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            [SerializeField]
            private ItemDescUI_itemNode_rewardItem m_rewardItem;
            public ItemDescUI_itemNode_rewardItem rewardItem
            {
                get { return m_rewardItem; }
            }
            /// <param name="ignoreSibling">Add to the end of the list in priority, otherwise right after the prototype.</param>
            public ItemDescUI_itemNode_rewardItem GetInstance(bool ignoreSibling = false)
            {
                ItemDescUI_itemNode_rewardItem result = null;
                // Try to get from cache.
                if (mCachedInstances != null)
                {
                    // Destroyed cards in the queue are dropped rather than reused.
                    while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
                        result = mCachedInstances.Dequeue();
                }

                // New instance.
                if (result == null || result.Equals(null))
                {
                    result = UnityEngine.Object.Instantiate<ItemDescUI_itemNode_rewardItem>(m_rewardItem);
                    // Only fresh clones get InternalInit.
                    result.InternalInit();
                }

                Transform tr = m_rewardItem.transform;
                Transform rtr = result.transform;
                rtr.SetParent(tr.parent);
                // For RectTransform, position and anchors are controlled by "SetParent".
                rtr.localPosition = tr.localPosition;
                rtr.localRotation = tr.localRotation;
                rtr.localScale = tr.localScale;
                // InitRewardItem uses the default here, then moves each card last itself.
                if (!ignoreSibling)
                    // Should after prototype.
                    rtr.SetSiblingIndex(tr.GetSiblingIndex() + 1);
                else
                    rtr.SetAsLastSibling();
                result.gameObject.SetActive(true);

                // Record in list.
                mCachedList.Add(result);

                return result;
            }
            [NonSerialized]
            private Queue<ItemDescUI_itemNode_rewardItem> mCachedInstances;
            /// <returns>Return true if cached.</returns>
            public bool CacheInstance(ItemDescUI_itemNode_rewardItem instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<ItemDescUI_itemNode_rewardItem>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }
            public void CacheInstanceList(List<ItemDescUI_itemNode_rewardItem> instanceList)
            {
                // Hides the container's referenced GameObject as well as each card.
                this.gameObject.SetActive(false);
                foreach (var i in instanceList)
                    CacheInstance(i);
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (var i in mCachedList)
                    CacheInstance(i);
                mCachedList.Clear();
            }

            /// <summary>
            /// Destroys cards handed out since the last CacheInstanceList; queued cards stay.
            /// </summary>
            public void ReleaseList()
            {
                foreach (var i in mCachedList)
                {
                    if (i != null)
                    {
                        i.InternalRelease();
                        UnityEngine.Object.Destroy(i.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
        /// <summary>
        /// Pool for the jump rows, with the same reuse and placement rules. InitUI always requests
        /// rows with ignoreSibling true.
        /// </summary>
        [Serializable]
        public class RectTransform_ItemDescUI_itemNode_place_Container
        {
            [NonSerialized]
            public List<ItemDescUI_itemNode_place> mCachedList = new List<ItemDescUI_itemNode_place>();

            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            [SerializeField]
            private ItemDescUI_itemNode_place m_place;
            public ItemDescUI_itemNode_place place
            {
                get { return m_place; }
            }
            /// <param name="ignoreSibling">Add to the end of the list in priority, otherwise right after the prototype.</param>
            public ItemDescUI_itemNode_place GetInstance(bool ignoreSibling = false)
            {
                ItemDescUI_itemNode_place result = null;
                // Try to get from cache.
                if (mCachedInstances != null)
                {
                    // Destroyed rows in the queue are dropped rather than reused.
                    while ((result == null || result.Equals(null)) && mCachedInstances.Count > 0)
                        result = mCachedInstances.Dequeue();
                }

                // New instance.
                if (result == null || result.Equals(null))
                {
                    result = UnityEngine.Object.Instantiate(m_place);
                    result.InternalInit();
                }

                Transform tr = m_place.transform;
                Transform rtr = result.transform;
                // The row is placed beside the prototype, and its local transform is copied from
                // it.
                rtr.SetParent(tr.parent);
                // For RectTransform, position and anchors are controlled by "SetParent".
                rtr.localPosition = tr.localPosition;
                rtr.localRotation = tr.localRotation;
                rtr.localScale = tr.localScale;
                if (!ignoreSibling)
                    // Should after prototype.
                    rtr.SetSiblingIndex(tr.GetSiblingIndex() + 1);
                else
                    rtr.SetAsLastSibling();
                result.gameObject.SetActive(true);

                // Record in list.
                mCachedList.Add(result);

                return result;
            }
            [NonSerialized]
            private Queue<ItemDescUI_itemNode_place> mCachedInstances;
            /// <returns>Return true if cached.</returns>
            public bool CacheInstance(ItemDescUI_itemNode_place instance)
            {
                if (instance == null || instance.Equals(null))
                    return false;

                if (mCachedInstances == null)
                    mCachedInstances = new Queue<ItemDescUI_itemNode_place>();

                if (mCachedInstances.Contains(instance))
                    return false;

                instance.gameObject.SetActive(false);
                mCachedInstances.Enqueue(instance);

                return true;
            }
            public void CacheInstanceList(List<ItemDescUI_itemNode_place> instanceList)
            {
                this.gameObject.SetActive(false);
                foreach (var i in instanceList)
                    CacheInstance(i);
                instanceList.Clear();
            }

            public void CacheInstanceList()
            {
                this.gameObject.SetActive(false);
                foreach (var i in mCachedList)
                    CacheInstance(i);
                mCachedList.Clear();
            }

            public void ReleaseList()
            {
                foreach (var i in mCachedList)
                {
                    if (i != null)
                    {
                        i.InternalRelease();
                        UnityEngine.Object.Destroy(i.gameObject);
                    }
                }
                mCachedList.Clear();
            }
        }
    }
}
