/*
 * Backs one pass icon in a rewards list: it holds a pass id and its list index, and on click
 * passes the index to a callback set through InitOnClickCallback. Serialized button and image
 * references are exposed read-only.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

namespace MELVILIX
{
    public class PassRewardsUI_btn_passIcon : DYBaseResUI
    {
        private Action<int> m_Callback = null;
        public int IndexInList { get; set;}
        
        public void SetPassId( int passId  )
        {
            m_PassId = passId;
        }

        public int GetPassId()
        {
            return m_PassId;
        }
        
        /// <summary>
        /// Stays -1 until SetPassId is called.
        /// </summary>
        private int m_PassId = -1;
        public void InitOnClickCallback(Action<int> callback)
        {
            m_Callback = callback;
            // Clearing first means repeated InitOnClickCallback calls still fire OnClick only once
            // per click.
            m_btn_icon.button.onClick.RemoveAllListeners();
            m_btn_icon.button.onClick.AddListener( OnClick );
        }
        
        private void OnClick()
        {
            if(m_Callback != null)
            {
                // Passes the list index, not the pass id.
                m_Callback(IndexInList);
            }
        }

        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_icon;
        public RectTransform_Button_Image_Container btn_icon
        {
            get{ return m_btn_icon;}
        }
        [SerializeField]
        private RectTransform_Image_Container m_img_RP;
        public RectTransform_Image_Container img_RP
        {
            get{ return m_img_RP;}
        }

    }
}
