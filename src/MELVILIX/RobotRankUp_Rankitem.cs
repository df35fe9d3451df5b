/*
 * Fills one rank-up cost entry from a PropInfo: OnShow loads the item's icon sprite into the image
 * holder and writes its formatted cost into the text holder, and read-only properties expose both
 * holders.
 */
using UnityEngine;

namespace MELVILIX
{
    public class RobotRankUp_Rankitem : DYBaseResUI
    {
        [SerializeField]
        private RectTransform_Image_Container m_RankitmeIocn;
        [SerializeField]
        private RectTransform_Text_Container m_RankitemNum;

        public void OnShow(PropInfo propInfo)
        {
            this.m_RankitmeIocn.SetSprite(LoadSprite(propInfo.GetIcon(), false), false);
            this.m_RankitemNum.SetText(propInfo.GetCostFormat());
        }

        public RectTransform_Image_Container RankitmeIocn
        {
            get { return m_RankitmeIocn; }
        }

        public RectTransform_Text_Container RankitemNum
        {
            get { return m_RankitemNum; }
        }
    }
}
