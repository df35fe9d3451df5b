/*
 * Shows one reward slot on a pass-gift card. On first use it creates an item icon inside its
 * background, then shows the given item id and count in that icon with details enabled. Finally it
 * activates itself and moves to the end of its siblings, so slots line up in the order they are
 * initialized.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;

namespace MELVILIX
{
    public class PassGiftNode_PassGiftRewardNode_reward : DYBaseResUI
    {
        public int m_ItemId;
        public double m_ItemCount;
        public ItemIconNode m_IconNode;
        [SerializeField]
        private RectTransform_Button_Image_Container m_ItemBg;
        public RectTransform_Button_Image_Container ItemBg { get { return m_ItemBg; } }
        //物品奖励
        public void InitUi(int itemId,  double itemCount)
        {
            // The icon node is made only on the first call; a pooled slot keeps and re-initializes
            // it.
            if (null == m_IconNode)
            {
                m_IconNode = DYUIResCfg.GetItemIconNode(m_ItemBg.rectTransform);
            }
            m_ItemId = itemId;
            m_ItemCount = itemCount;
            m_IconNode.Init(itemId, itemCount);
            m_IconNode.SetShowDetails(true);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
        }

        [Serializable]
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
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public Button button { get { return m_button; } }
            public Image image { get { return m_image; } }
        }
    }
}
