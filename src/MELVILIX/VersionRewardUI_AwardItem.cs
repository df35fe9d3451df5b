/*
 * One reward entry in the version compensation list. InitUi creates the item icon node under the
 * background the first time and reuses it afterwards, passes it the id and count, shows the entry
 * and moves it last among its siblings.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
    public class VersionRewardUI_AwardItem : DYBaseResUI
    {
        private ItemIconNode m_ItemIconNode;

        public void InitUi(int itemId, double itemCount)
        {
            if (m_ItemIconNode == null)
            {
                m_ItemIconNode = DYUIResCfg.GetItemIconNode(m_ItemBg.rectTransform);
            }
            m_ItemIconNode.Init(itemId, itemCount);
            gameObject.SetActive(true);
            // Moving the entry to the end places entries in the order InitUi is called, after the
            // hidden template.
            transform.SetAsLastSibling();
        }

        #region 元素声明
        [SerializeField]private RectTransform_Image_Container m_ItemBg;
        #endregion 元素声明

        #region 元素访问器

        public RectTransform_Image_Container ItemBg { get { return this.m_ItemBg; } }

		#endregion 元素访问器


        #region 元素类型声明
        [System.Serializable]
        public class RectTransform_Image_Container
        {
            [SerializeField]private GameObject m_GameObject;

            [SerializeField]private RectTransform m_rectTransform;

            [SerializeField]private Image m_image;

            public GameObject gameObject { get { return m_GameObject; } }

            public RectTransform rectTransform { get { return m_rectTransform; } }

            public Image image { get { return m_image; } }

        }
        
        #endregion 元素类型声明
    }
}
