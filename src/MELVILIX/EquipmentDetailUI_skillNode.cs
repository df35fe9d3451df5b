/*
 * Fills one skill row of an equipment detail view: the skill's description goes into the text,
 * greyed when locked, and one of the two quality icons is shown with a sprite loaded from either
 * the quality icon or the lock icon.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
    public class EquipmentDetailUI_skillNode : DYBaseResUI
    {
		[SerializeField]
		private RectTransform_Image_Container m_img_quaIconLock;
		public RectTransform_Image_Container img_quaIconLock
		{
			get { return m_img_quaIconLock; }
		}

		[SerializeField]
		private RectTransform_Image_Container m_img_quaIcon;
		public RectTransform_Image_Container img_quaIcon
		{
			get { return m_img_quaIcon; }
		}

		[SerializeField]
		private RectTransform_Text_Container m_txt_property;
		public RectTransform_Text_Container txt_property
		{
			get { return m_txt_property; }
		}


        public void Init(EquipSkillInfo skill, bool isLock)
        {
            m_txt_property.SetText(skill.GetSkillDesc());
	        m_txt_property.SetTextColor(isLock ? DYColorUtil.SimpleGreyColor : DYColorUtil.DefaultColor);

	        // The two icons are toggled as a pair so only one is visible, and only the visible one
	        // gets a new sprite, so the hidden image keeps whatever sprite it had.
	        m_img_quaIcon.SetActive(!isLock);
	        m_img_quaIconLock.SetActive(isLock);
	        if (!isLock)
	        {
		        m_img_quaIcon.SetSprite(LoadSprite(skill.GetQualityIcon()));
	        }
	        else
	        {
		        m_img_quaIconLock.SetSprite(LoadSprite(skill.GetLockIcon()));
	        }
			
        }
    }
}
