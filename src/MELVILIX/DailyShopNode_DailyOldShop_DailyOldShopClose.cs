/*
 * Panel shown when HasClickDailyold is true. It displays the DailyOld offer's reward item, with a
 * count from the drop manager, and a localized tip filled in with the player's current gold
 * amount.
 */
using System;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class DailyShopNode_DailyOldShop_DailyOldShopClose : DYBaseResUI
    {
        [Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Text m_text;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Text text { get { return m_text; } }
        }

        #region RectT

        #region RectT
        
        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Image image { get { return m_image; } }
        }
        #endregion
        [SerializeField]
        private RectTransform_Image_Container m_dsShop_ItemIcon;

        public RectTransform_Image_Container dsShop_ItemIcon { get { return m_dsShop_ItemIcon; } }

        [SerializeField]
        private RectTransform_Text_Container m_txt_dtNum1;

        public RectTransform_Text_Container txt_dtNum1 { get { return m_txt_dtNum1; } }
        #endregion
        
        /// <summary>
        /// Built lazily on the first InitUI under the icon slot's rect transform, then reused.
        /// </summary>
        private ItemIconNode m_ItemIconNode;

        /// <summary>
        /// Has no body; all the work happens in InitUI.
        /// </summary>
        public void InitOnce()
        {
            
        }

        /// <summary>
        /// Reads the offer's config row by a fixed ID on every call. The content field is split on
        /// '|': the first part is the item ID and the second the raw amount, so "5|100" yields item
        /// 5 with count DropGoldCount(5, 100). int.Parse throws if either part is missing or is not
        /// an integer.
        /// </summary>
        public void InitUI()
        {
            if (m_ItemIconNode == null)
            {
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_dsShop_ItemIcon.rectTransform);
            }

            DYShopDailyOldItem dailyOldShopItem = Global.gApp.gGameData.Shop_DailyOld.Get(Data.GameDatas.SHOP_DAILY_OLD_ID);
            
            var items = dailyOldShopItem.content.Split('|');
            var itemItemWithState = Global.gApp.gSystemMgr.gCommonItemMgr.GetItemWithState(Global.gApp.gGameData.ItemDataN.Get(DYSpecialItemIdConstVal.GOLD));
            // Stays 0 when the item manager returns no state for the gold item, so the tip still
            // formats.
            double nowCoinCount = 0;
            if (itemItemWithState != null)
            {
                nowCoinCount = itemItemWithState.num;
            }
            txt_dtNum1.text.text = string.Format(UiTools.Localize(dailyOldShopItem.tips), nowCoinCount) ;
            m_ItemIconNode.Init(int.Parse(items[0]), DYDropMgr.DropGoldCount(int.Parse(items[0]), int.Parse(items[1])));

            m_ItemIconNode.SetShowDetails(true);
        }
    }
}
