/*
 * Fills one result row with a property's name, its value before the rank-up and its value now,
 * then plays the row's Animation component if it has one. For Level the values are the level
 * limits, and for Attack and AttackForRole they are formatted attack totals at the previous rank
 * and now. Any other property id leaves the row's texts unchanged but still plays the animation.
 */
using UnityEngine;

namespace MELVILIX
{
    public class RobotRankUpResultUI_Property : DYBaseResUI
    {
        [SerializeField]
        private RectTransform_Text_Container m_PropertyName;
        public RectTransform_Text_Container PropertyName
        {
            get{
                return m_PropertyName;
            }    
        }
        [SerializeField]
        private RectTransform_Text_Container m_PropertyOld;
        public RectTransform_Text_Container PropertyOld
        {
            get{
                return m_PropertyOld;
            }    
        }
        [SerializeField]
        private RectTransform_Text_Container m_PropertyNew;
        public RectTransform_Text_Container PropertyNew
        {
            get{
                return m_PropertyNew;
            }    
        }

        /// <summary>
        /// Called by RobotRankUpResultUI once per revealed row. Each case sets the name from a tip
        /// id and colors the new value, with a different color per property.
        /// </summary>
        public void OnShow(RobotInfo robotInfo, int propertyId)
        {
            switch (propertyId)
            {
                case DataMgr.RobotPropertyId.Level:
                    m_PropertyName.SetTips(3041);
                    m_PropertyOld.SetText(robotInfo.GetLevelLimit(robotInfo.GetPrevRank()));
                    // The new level limit is read with 0 as the rank argument, while the old one
                    // uses the previous rank.
                    m_PropertyNew.SetText(robotInfo.GetLevelLimit(0));
                    m_PropertyNew.SetTextColor(DYColorUtil.C3FFFDF);
                    break;
                case DataMgr.RobotPropertyId.Attack:
                    {
                        m_PropertyName.SetTips(3147);
                        string szV0 = UiTools.FormateMoney(robotInfo.GetAtkTotalByRank(robotInfo.GetPrevRank()));
                        m_PropertyOld.SetText(szV0);
                        string szV1 = UiTools.FormateMoney(robotInfo.GetAtkTotal());
                        m_PropertyNew.SetText(szV1);
                        m_PropertyNew.SetTextColor(DYColorUtil.CFFE443);
                        break;
                    }
                case DataMgr.RobotPropertyId.AttackForRole:
                    {
                        m_PropertyName.SetTips(3148);
                        string szV0 = UiTools.FormateMoney(robotInfo.GetAtkTotalForRoleByRank(robotInfo.GetPrevRank()));
                        m_PropertyOld.SetText(szV0);
                        string szV1 = UiTools.FormateMoney(robotInfo.GetAtkTotalForRole());
                        m_PropertyNew.SetText(szV1);
                        m_PropertyNew.SetTextColor(DYColorUtil.C48D7FF);
                        break;
                    }
            }
            // The Animation component is optional, and rows without one are shown without playing
            // an animation.
            var anim = GetComponent<Animation>();
            if (anim != null)
            {
                anim.Play();
            }
        }
    }
}
