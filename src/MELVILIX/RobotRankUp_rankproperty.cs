/*
 * Shows one property row of a robot rank-up panel, setting a current value beside the value at the
 * robot's next rank. OnInit wires the detail button once. OnShow then stores the property id and
 * callback, toggles the next-rank arrow and value, and picks the label, both values and the
 * highlight color by property id. Clicking the detail button reports the button's world position
 * and the stored id through the callback, so the owner gets both where the row sits and which
 * property it shows.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
    public class RobotRankUp_rankproperty : DYBaseResUI
    {
        /// <summary>
        /// Set by OnShow and read by the click handler, so a click reports the id passed to the
        /// row's most recent OnShow.
        /// </summary>
        private int _propertyId;

        private Action<Vector3,int> _onPropertyClick;

        [SerializeField]
        private RectTransform_Text_Container m_txt_rankproperty;
        [SerializeField]
        private RectTransform_Button_Image_Container m_btn_adddetailed;
        [SerializeField]
        private RectTransform_Text_Container m_rankpronum;
        [SerializeField]
        private RectTransform_Image_Container m_rankarrow;
        [SerializeField]
        private RectTransform_Text_Container m_rankpronumNew;

        protected override void OnInit()
        {
            this.m_btn_adddetailed.SetOnClick(OnClickPropertyDetail);
        }

        public void OnShow(RobotInfo robotInfo, int propertyId, Action<Vector3,int> onPropertyClick)
        {
            _propertyId = propertyId;
            _onPropertyClick = onPropertyClick;
            
            // At the highest rank the arrow and new value are hidden, though the switch below
            // still writes the new value's text.
            bool showNewRank = !robotInfo.IsRankMax();
            m_rankarrow.SetActive(showNewRank);
            m_rankpronumNew.SetActive(showNewRank);
            
            // Only ids 4, 2 and 3 are handled; any other id leaves the label, values, color and
            // detail button as earlier calls or the prefab left them. Each case passes 0 for the
            // current column and GetNextRank() for the new one.
            switch (_propertyId)
            {
                case 4:
                    // The button is hidden for id 4, so OnClickPropertyDetail cannot fire for this
                    // row.
                    this.m_btn_adddetailed.SetActive(false);
                    this.m_txt_rankproperty.SetTips(3041);
                    this.m_rankpronum.SetText(robotInfo.GetLevelLimit(0));
                    this.m_rankpronumNew.SetText(robotInfo.GetLevelLimit(robotInfo.GetNextRank()));
                    this.m_rankpronumNew.SetTextColor(DYColorUtil.C3FFFDF);
                    break;
                case 2:
                    this.m_btn_adddetailed.SetActive(true);
                    this.m_txt_rankproperty.SetTips(3147);
                    this.m_rankpronum.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotal(0)));
                    this.m_rankpronumNew.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotalByRank(robotInfo.GetNextRank())));
                    this.m_rankpronumNew.SetTextColor(DYColorUtil.CFFE443);
                    break;
                case 3:
                    this.m_btn_adddetailed.SetActive(true);
                    this.m_txt_rankproperty.SetTips(3148);
                    this.m_rankpronum.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotalForRole(0)));
                    this.m_rankpronumNew.SetText(UiTools.FormateMoney(robotInfo.GetAtkTotalForRoleByRank(robotInfo.GetNextRank())));
                    this.m_rankpronumNew.SetTextColor(DYColorUtil.C48D7FF);
                    break;
            }
        }
        
        private void OnClickPropertyDetail()
        {
            _onPropertyClick?.Invoke(m_btn_adddetailed.rectTransform.position, _propertyId);
        }

        public RectTransform_Text_Container txt_rankproperty
        {
            get { return m_txt_rankproperty; }
        }

        public RectTransform_Button_Image_Container btn_adddetailed
        {
            get { return m_btn_adddetailed; }
        }

        public RectTransform_Text_Container rankpronum
        {
            get { return m_rankpronum; }
        }

        public RectTransform_Image_Container rankarrow
        {
            get { return m_rankarrow; }
        }

        public RectTransform_Text_Container rankpronumNew
        {
            get { return m_rankpronumNew; }
        }
    }
}
