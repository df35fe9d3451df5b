/*
 * Binds one reward slot to an item. InitUi builds an icon node under the slot's button the first
 * time it runs, fills it with the item id and count, and shows the slot as the last sibling. It
 * adds a highlight effect when the item id appears in the supplied list. The nested container only
 * exposes serialized scene references.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using MELVILIX.DataMgr;
using UnityEngine.EventSystems;
namespace MELVILIX
{
    public class FirstChargeGiftUI_reward : DYBaseResUI
    {
        [Serializable]
        public class RectTransform_Button_Image_Container
        {
            [SerializeField]
            private GameObject m_GameObject;
            public GameObject gameObject { get { return m_GameObject; } }
            [SerializeField]
            private RectTransform m_rectTransform;
            public RectTransform rectTransform { get { return m_rectTransform; } }
            [SerializeField]
            private Button m_button;
            public Button button { get { return m_button; } }
            [SerializeField]
            private Image m_image;
            public Image image { get { return m_image; } }
        }
        public int m_ItemId ;
        public double m_ItemCount;
        public ItemIconNode m_IconNode;
        [SerializeField]
        private RectTransform_Button_Image_Container m_Btn = default(RectTransform_Button_Image_Container);
        public RectTransform_Button_Image_Container Btn { get { return m_Btn; } }
        /// <summary>
        /// Safe to call more than once: the icon node made on the first call is reused. Each call
        /// also removes every click listener from the button.
        /// </summary>
        public void InitUi(int itemId, double itemCount,int[] showeffect)
        {
            if(m_IconNode==null)
            {
                m_IconNode = DYUIResCfg.GetItemIconNode(m_Btn.rectTransform);
            }
            m_ItemId = itemId;
            m_ItemCount = itemCount;
            m_IconNode.Init(itemId, itemCount);
            m_IconNode.SetShowDetails(true);
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            m_Btn.button.onClick.RemoveAllListeners();
            if (CheckAddItemEffect(itemId, showeffect))
            {
                m_IconNode.AddTuBiaoPinZhiEffect(36, 0.9f);
            }
            
        }

        /// <summary>
        /// Linear scan that returns true on the first matching id and false for an empty array.
        /// showeffect must not be null, since its Length is read directly.
        /// </summary>
        bool CheckAddItemEffect(int itemId, int[] showeffect)
        {
            for(int i=0;i< showeffect.Length;++i)
            {
                if (showeffect[i] == itemId)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
