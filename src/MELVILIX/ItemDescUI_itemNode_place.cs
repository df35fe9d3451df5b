/*
 * Shows one "get it here" row for a jump page. OnShow loads the jump record, shows its description
 * and asks the system manager for the jump's state. That state decides whether the jump button or
 * a lock message appears. The click handler, registered once in OnInit, jumps to the record stored
 * by the last OnShow.
 */
using MELVILIX.DataMgr;
using UnityEngine;


namespace MELVILIX
{
    public class ItemDescUI_itemNode_place : DYBaseResUI
    {
        private DYJumpPageItem mTabJump;
        [SerializeField] private RectTransform_Text_Container m_place;
        [SerializeField] private RectTransform_Button_Image_Container m_jumpbtn;
        [SerializeField] private RectTransform_Text_Container m_closetxt;



        protected override void OnInit()
        {
            m_jumpbtn.SetOnClick(OnClickDirect);
        }
        public void OnShow(int jumpId)
        {
            mTabJump = Global.gApp.gGameData.JumpPageData.Get(jumpId);
            m_place.SetTips(mTabJump.des);
            // The jump button shows only for state 0. States 3 and 4 show the lock text from
            // GetDirectLockContent; any other state shows neither.
            int state = Global.gApp.gSystemMgr.GetDirectState(jumpId);
            m_jumpbtn.SetActive((state == 0));
            if (state == 3 || state == 4)
            {
                m_closetxt.SetActive(true);
                m_closetxt.SetText(Global.gApp.gSystemMgr.GetDirectLockContent(jumpId, state));
            }
            else
            {
                m_closetxt.SetActive(false);
            }
           
        }

        /// <summary>
        /// Uses the record stored by the most recent OnShow.
        /// </summary>
        private void OnClickDirect()
        {
            Global.gApp.gSystemMgr.DirectTo(mTabJump.id);
        }
        #region properties
        public RectTransform_Text_Container place
        {
            get { return m_place; }
        }
        public RectTransform_Button_Image_Container jumpbtn
        {
            get { return m_jumpbtn; }
        }
        public RectTransform_Text_Container closetxt
        {
            get { return m_closetxt; }
        }
        #endregion
    }
}
