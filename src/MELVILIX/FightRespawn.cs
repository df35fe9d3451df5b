/*
 * Revive prompt shown when the hero falls in battle, with the battle paused. The hero can pay
 * diamonds or watch an ad to revive, or after the countdown drops below five seconds take the
 * close option, which ends in RealDeadth. Update runs the countdown from OriCountTime and freezes
 * it while an ad is in progress. Every exit goes through TouchClose, and the CloseUI override
 * resumes the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace MELVILIX
{
	public class FightRespawn : DYBaseUI
	{
		/// <summary>
		/// Seconds the countdown starts from; Init copies it into CountTime each time the popup
		/// opens.
		/// </summary>
		private float OriCountTime = 10;
		private float CountTime = 10;
		/// <summary>
		/// Diamond cost of reviving, read from general config entry 1025 in Init.
		/// </summary>
		private double RespawnDiamond;
		private bool m_DiamondEnough;
		/// <summary>
		/// True from the ad request until its callback, and it stops the countdown while set.
		/// </summary>
		private bool m_IsWatchAd;
		public RectTransform_Image_Container fight_timepro
		{
			get => m_fight_timepro;
		}

		public RectTransform_Text_Container RemainSec
		{
			get => m_RemainSec;
		}

		public RectTransform_Container NormalNode
		{
			get => m_NormalNode;
		}

		public RectTransform_Button_Image_Container Btn1
		{
			get => m_Btn1;
		}

		public RectTransform_Text_Container Btn1txt
		{
			get => m_Btn1txt;
		}
		public RectTransform_Button_Image_Container ADBtn
		{
			get => m_ADBtn;
		}

		public RectTransform_Button_Image_Container Close
		{
			get => m_Close;
		}

		public RectTransform_Text_Container txt_close
		{
			get => m_txt_close;
		}
		public RectTransform_Image_Container line
		{
			get => m_line;
		}
		[SerializeField]
		private RectTransform_Image_Container m_fight_timepro;

		[SerializeField]
		private RectTransform_Text_Container m_RemainSec;

		[SerializeField]
		private RectTransform_Container m_NormalNode;

		[SerializeField]
		private RectTransform_Button_Image_Container m_Btn1;

		[SerializeField]
		private RectTransform_Text_Container m_Btn1txt;

		[SerializeField]
		private RectTransform_Button_Image_Container m_ADBtn;

		[SerializeField]
		private RectTransform_Button_Image_Container m_Close;

		[SerializeField]
		private RectTransform_Text_Container m_txt_close;
		[SerializeField]
		private RectTransform_Image_Container m_line;

		/// <summary>
		/// The close option starts hidden; Update shows it once CountTime falls below 5.
		/// </summary>
		protected override void OnInit()
		{
			m_Close.SetOnClick(this.OnClickClose);
			m_Close.SetActive(false);
		}

		public override void Init(string name, WndUICfg info)
		{
			base.Init(name, info);
			m_IsWatchAd = false;
			CountTime = OriCountTime;
			RespawnDiamond = Global.gApp.DoubleParse(Global.gApp.gGameData.GeneralConfigData.Get(1025).content);

			Global.gApp.CurBattleScene.Pause();

			// Removing each listener before adding it leaves one registration per button even if
			// Init runs again on the same instance.
			m_ADBtn.button.onClick.RemoveListener(OnWatchAD);
			m_ADBtn.button.onClick.AddListener(OnWatchAD);
			m_Btn1.button.onClick.RemoveListener(OnResurrection);
			m_Btn1.button.onClick.AddListener(OnResurrection);
			UiTools.CalcTextColor(m_Btn1txt.text, DYSpecialItemIdConstVal.Diamond, RespawnDiamond, Color.white);
			this.ChangeLanguage();
		}

		private void OnWatchAD()
		{
			m_IsWatchAd = true;
			// Flags the ad before the request so the countdown stops while the ad runs.
			Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(OnWatchADImp, gameObject,MELVILIX.SDK.DYAdClickType.hero_resurrection);
		}

		/// <summary>
		/// Clears the flag on both outcomes; only a successful result revives the hero.
		/// </summary>
		private void OnWatchADImp(bool result)
		{
			m_IsWatchAd = false;
			if(result)
			{
				ResurrectionImp();
			}
		}

		private void OnResurrection()
		{
			// ReduceItem returns false when the diamond cost cannot be taken, and then only tip
			// 1002 is broadcast and the popup stays open.
			DYItemDTO dto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, RespawnDiamond, 19);

			if(Global.gApp.gGameItemFactory.ReduceItem(dto))
			{
				ResurrectionImp();
               }
			else
			{
				Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShowGameTipsByID, 1002);
			}
		}

		protected override void CloseUI()
		{
			base.CloseUI();
			Global.gApp.CurBattleScene.Resume();
		}

		/// <summary>
		/// Closes the popup, which resumes the scene, before the hero is revived.
		/// </summary>
		private void ResurrectionImp()
		{
			this.TouchClose();
			Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.Resurrection();
		}

		#region Timer
		private void Update()
		{
			if(!m_IsWatchAd)
			{
				// The number is shown before CountTime is clamped at zero.
				CountTime -= Time.deltaTime;
				m_RemainSec.text.text = EZMath.IDFloatToInt(CountTime).ToString();
				CountTime = Mathf.Max(0, CountTime);
				if(CountTime <= 0)
				{
					TimeOver();
				}

				// Fill shows the fraction of the current second already spent. Example: CountTime
				// 7.3 gives 1 - 0.3 = 0.7; at 1 or below the bar stays full.
				m_fight_timepro.image.fillAmount = CountTime > 1 ? 1 - CountTime % 1 : 1;
				//倒计时不足5秒，显示“暂不复活按钮”
				if(CountTime < 5)
				{
					m_Close.SetActive(true);
					// Makes the line under the close text as wide as that text's preferred width.
					var size = m_line.rectTransform.sizeDelta;
					size.x = m_txt_close.text.preferredWidth;
					m_line.rectTransform.sizeDelta = size;
				}
			}
		}

		private void TimeOver()
		{

		}


		#endregion

		/// <summary>
		/// Declining closes the popup first, then the hero dies for good.
		/// </summary>
		private void OnClickClose()
		{
			this.TouchClose();
			Global.gApp.CurBattleScene.PlayerMgr.HeroPlayer.RealDeadth();
		}

		protected override void OnReleaseList()
		{

		}
		
	}
}
