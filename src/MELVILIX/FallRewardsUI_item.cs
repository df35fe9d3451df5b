/*
 * Shows one required item together with its owned and required amounts. FreshUi stores the id and
 * required count, creates an icon node inside the background the first time, hides the node's own
 * background and count, rebinds the click and writes an owned/required label. A click opens the
 * item description with the stored id and required count. The nested serializable classes group a
 * GameObject, its RectTransform and its UI components as fields set on the prefab.
 */
using UnityEngine;

namespace MELVILIX
{
    public class FallRewardsUI_item:DYBaseResUI
    {
        private int m_ItemId;
        private double m_ItemCount;
        private ItemIconNode m_ItemUi;

        [SerializeField]
        private FallRewardsUI_item.RectTransform_Button_Image_Container m_Bg;
        [SerializeField]
        private FallRewardsUI_item.RectTransform_Text_Container m_itemnum;

        public void FreshUi(int itemId, double itemCount)
        {
            m_ItemId = itemId;
            m_ItemCount = itemCount;
            // The node is created once per cell and reused by later FreshUi calls.
            if (m_ItemUi == null)
            {
                m_ItemUi = DYUIResCfg.GetItemIconNode(m_Bg.rectTransform);
            }

            m_ItemUi.Init(itemId,0);
            m_ItemUi.ItemBg.gameObject.SetActive(false);
            // Clearing every listener first means repeated FreshUi calls leave exactly one click
            // handler.
            m_Bg.button.onClick.RemoveAllListeners();
            m_Bg.button.onClick.AddListener(OnItemBtn);
            var num = Global.gApp.gGameItemFactory.GetItemCount(itemId);
            // For example, owning 3 with 5 required shows "3/5" in the red color; owning 5 or more
            // shows the common color.
            m_itemnum.text.text = $"{num}/{m_ItemCount}";
            m_itemnum.text.color = num < m_ItemCount ? DYColorUtil.RedColor : DYColorUtil.Common;
            // The node's own count is cleared because the amount is already shown in m_itemnum.
            m_ItemUi.ItemNum.text.text = "";
            gameObject.SetActive(true);
            
            // Moves this cell to the end of its parent's child order, so the cell refreshed most
            // recently is placed last.
            transform.SetAsLastSibling();
        }
        /// <summary>
        /// Passes the required count stored by FreshUi, not the owned count.
        /// </summary>
        private void OnItemBtn()
        {
            (Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemDescUI) as ItemDescUI).ShowDes(m_ItemId,m_ItemCount);
        }

        public FallRewardsUI_item.RectTransform_Button_Image_Container Bg
        {
            get { return m_Bg; }
        }

        public FallRewardsUI_item.RectTransform_Text_Container itemnum
        {
            get { return m_itemnum; }
        }

        /// <summary>
        /// Holds references to a button cell's object, rect, Button and Image; the getters are
        /// read-only.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private UnityEngine.UI.Button m_button;
            [SerializeField]
            private UnityEngine.UI.Image m_image;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public UnityEngine.UI.Button button
            {
                get { return m_button; }
            }

            public UnityEngine.UI.Image image
            {
                get { return m_image; }
            }
        }

        /// <summary>
        /// Holds references to a text cell's object, rect and Text component.
        /// </summary>
        [System.Serializable]
        public class RectTransform_Text_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private UnityEngine.UI.Text m_text;

            public GameObject gameObject
            {
                get { return m_GameObject; }
            }

            public RectTransform rectTransform
            {
                get { return m_rectTransform; }
            }

            public UnityEngine.UI.Text text
            {
                get { return m_text; }
            }
        }
    }
}
