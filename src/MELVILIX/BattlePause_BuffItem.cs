/*
 * Shows one buff entry on the battle pause screen. Init links it to the BattlePause screen and its
 * buff data and wires the press handlers. Pressing fills and shows the pause screen's shared tip
 * panel, and releasing hides it, so only one buff tip is visible at a time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class BattlePause_BuffItem : DYBaseResUI
	{
		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_Bg;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_Bg_up;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_BgBoss;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_SkillIcon;

		[UnityEngine.SerializeField]
		private RectTransform_Image_Container m_BgButton;

		#region Logic Func ============================================================ //

		public RectTransform_Image_Container Bg => m_Bg;

		public RectTransform_Image_Container Bg_up => m_Bg_up;

		public RectTransform_Image_Container BgBoss => m_BgBoss;

		public RectTransform_Image_Container SkillIcon => m_SkillIcon;

		public RectTransform_Image_Container BgButton => m_BgButton;
		private BattlePause m_PauseUI;

		private DYCitiaoItem m_CitiaoItem;

		/// <summary>
		/// Must be called before any press, since the handlers and m_PauseUI are only set here; the
		/// ButtonOnPressed component on m_BgButton is required.
		/// </summary>
		public void Init(BattlePause battlePause, DYCitiaoItem citiaoItem)
		{
			m_PauseUI = battlePause;
			m_CitiaoItem = citiaoItem;
			m_BgButton.gameObject.GetComponent<ButtonOnPressed>().OnPointDown = OnPointDown;
			m_BgButton.gameObject.GetComponent<ButtonOnPressed>().OnPointUp = OnPointUp;
			// The up marker is shown only for buffs that DYDataReplaceUtils reports as battle-up
			// entries.
			m_Bg_up.gameObject.SetActive(DYDataReplaceUtils.IsBattleUpCiTiao(citiaoItem.id));
		}

		/// <summary>
		/// Does nothing when no buff data was given, leaving the panel hidden.
		/// </summary>
		private void OnPointDown()
		{
			if (m_CitiaoItem != null)
			{
				m_PauseUI.BuffTipsNode.gameObject.SetActive(true);
				m_PauseUI.BuffTipsTitle.text.text = Global.gApp.gGameData.GetTipsInCurLanguage(m_CitiaoItem.citiaoTips);
				m_PauseUI.BuffTipsText.text.text = DYDataReplaceUtils.GetReplaceTips(m_CitiaoItem.citiaoDesc);
				// The text is rebuilt before its background so the background, rebuilt second, can
				// size to the new text in this frame.
				LayoutRebuilder.ForceRebuildLayoutImmediate(m_PauseUI.BuffTipsText.rectTransform);
				LayoutRebuilder.ForceRebuildLayoutImmediate(m_PauseUI.BuffTipsBG.rectTransform);
			}
		}

		/// <summary>
		/// Hides the panel without a data check, so release always closes it.
		/// </summary>
		private void OnPointUp()
		{
			m_PauseUI.BuffTipsNode.gameObject.SetActive(false);
		}
		
		#endregion Logic Func ============================================================ // 
	}
}
