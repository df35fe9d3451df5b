/*
 * One row in the currency-exchange list showing an item icon. InitUi creates the icon node under
 * the ItemBg frame the first time only, so a pooled row keeps a single node across reuses. It then
 * sets the item and count, turns on detail display, activates the row and moves it to the last
 * sibling slot. Because of that last move, rows appear in the order InitUi is called.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace MELVILIX
{
    public class CurrencyExchangeUI_AwardItem : DYBaseResUI
    {
        private ItemIconNode m_ItemIconNode;
        #region UI脚本（自动生成相关代码再次运行会被覆盖掉，如有修改需要先把UI脚本内容删除）
        //道具框
        [Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField] private GameObject m_GameObject;
            [SerializeField] private RectTransform m_rectTransform;
            [SerializeField] private Image m_image;
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Image image { get { return m_image; } }
        }
        [SerializeField]
        private RectTransform_Image_Container m_ItemBg;
        /// <summary>
        /// 道具框
        /// </summary>
        public RectTransform_Image_Container ItemBg { get { return m_ItemBg; } }

        #endregion
        public void InitUi(int itemId, double itemCount)
        {
            if (m_ItemIconNode == null)
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_ItemBg.rectTransform);

            m_ItemIconNode.Init(itemId, itemCount);
            m_ItemIconNode.SetShowDetails(true);

            gameObject.SetActive(true);
            // Overrides the slot just after the template that GetInstance picked, which keeps rows
            // in list order.
            transform.SetAsLastSibling();
        }
    }
}
