/*
 * Offers the hero a trial of a pet model during battle, either free while trial uses remain or in
 * return for a watched ad, with the battle paused. Init wires the buttons, adds a quality particle
 * effect, and shows the free button or the ad button according to HasFreeTrialTimes.
 * SetAdSucessCallBack must be called by the opener to set the action run on success and to spawn
 * the preview model; without it, success only closes the popup. The nested serializable containers
 * group the GameObject, RectTransform and component each element needs, for editor assignment.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MELVILIX
{
	public class FightTryExpRobot : DYBaseUI
	{
		/// <summary>
		/// Run after a successful free or ad trial; null leaves the close as the only effect.
		/// </summary>
		private Action m_OnAdCallBack;

		/// <summary>
		/// Holder for a button's GameObject, RectTransform, Button and Image, filled in from
		/// serialized references.
		/// </summary>
		[Serializable]
		public class RectTransform_Button_Image_Container
		{
			public GameObject gameObject
			{
				get => m_GameObject;
			}

			public RectTransform rectTransform
			{
				get => m_rectTransform;
			}

			public Button button
			{
				get => m_button;
			}

			public Image image
			{
				get => m_image;
			}

			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private Button m_button;

			[SerializeField]
			private Image m_image;
			
		}

		public RectTransform_Container quaNode1
		{
			get => m_quaNode1;
		}

		public RectTransform_Image_Container img_robotquashadow
		{
			get => m_img_robotquashadow;
		}

		public RectTransform_Image_Container img_robotqua
		{
			get => m_img_robotqua;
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

		public RectTransform_Button_Image_Container ADfreeBtn
		{
			get => m_ADfreeBtn;
		}

		public RectTransform_Container showModel
		{
			get => m_showModel;
		}

		public RectTransform_Text_Container titleTxt
		{
			get => m_titleTxt;
		}

		public RectTransform_Text_Container nameTxt
		{
			get => m_nameTxt;
		}

		/// <summary>
		/// Holder for a bare element's GameObject and RectTransform.
		/// </summary>
		[Serializable]
		public class RectTransform_Container
		{
			public GameObject gameObject
			{
				get => m_GameObject;
			}

			public RectTransform rectTransform
			{
				get => m_rectTransform;
			}

			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;
		}

		/// <summary>
		/// Holder for an element's GameObject, RectTransform and Image.
		/// </summary>
		[Serializable]
		public class RectTransform_Image_Container
		{
			public GameObject gameObject
			{
				get => m_GameObject;
			}

			public RectTransform rectTransform
			{
				get => m_rectTransform;
			}

			public Image image
			{
				get => m_image;
			}

			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private Image m_image;
		}

		/// <summary>
		/// Holder for an element's GameObject, RectTransform and Text.
		/// </summary>
		[Serializable]
		public class RectTransform_Text_Container
		{
			public GameObject gameObject
			{
				get => m_GameObject;
			}

			public RectTransform rectTransform
			{
				get => m_rectTransform;
			}

			public Text text
			{
				get => m_text;
			}

			[SerializeField]
			private GameObject m_GameObject;

			[SerializeField]
			private RectTransform m_rectTransform;

			[SerializeField]
			private Text m_text;
		}

		[SerializeField]
		private RectTransform_Container m_quaNode1;

		[SerializeField]
		private RectTransform_Image_Container m_img_robotquashadow;

		[SerializeField]
		private RectTransform_Image_Container m_img_robotqua;

		[SerializeField]
		private RectTransform_Container m_NormalNode;

		[SerializeField]
		private RectTransform_Button_Image_Container m_Btn1;

		[SerializeField]
		private RectTransform_Text_Container m_Btn1txt;

		[SerializeField]
		private RectTransform_Button_Image_Container m_ADBtn;

		[SerializeField]
		private RectTransform_Button_Image_Container m_ADfreeBtn;

		[SerializeField]
		private RectTransform_Container m_showModel;

		[SerializeField]
		private RectTransform_Text_Container m_titleTxt;

		[SerializeField]
		private RectTransform_Text_Container m_nameTxt;
		
		public override void Init(string name, WndUICfg info)
		{
			base.Init(name, info);

			m_ADBtn.button.onClick.AddListener(this.OnTryRobot);
			Extension.AddOnClick(m_ADfreeBtn.button, this.OnTryRobotFree);
			// Btn1 only closes and never invokes the success callback.
			m_Btn1.button.onClick.AddListener(this.TouchClose);
			// The effect is parented under the robot quality image and given a sort order of
			// info.Order + 1.
			UiTools.AdaptParticlesLayer(Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/UI/UI_quality_4", m_img_robotqua.rectTransform), info.Order + 1, true);
			var haveFreeTrial = Global.gApp.gSystemMgr.gRobotMgr.HasFreeTrialTimes();
			// Exactly one of the two try buttons is visible: the free one while HasFreeTrialTimes
			// is true, otherwise the ad one.
			m_ADBtn.gameObject.SetActive(!haveFreeTrial);
			m_ADfreeBtn.gameObject.SetActive(haveFreeTrial);
			// Paired with the Resume in CloseUI.
			Global.gApp.CurBattleScene.Pause();
			this.ChangeLanguage();
		}

		private void OnTryRobot()
		{
			Global.gApp.gSdkMgr.ADSdkMgr.WatchAd(OnTryRobotImp, this.gameObject, MELVILIX.SDK.DYAdClickType.try_robot);
		}

		/// <summary>
		/// Records the trial use before closing, then runs the callback after the popup has closed
		/// and the scene has resumed.
		/// </summary>
		private void OnTryRobotFree()
		{
			Global.gApp.gSystemMgr.gRobotMgr.AddTrialTimes();
			TouchClose();
			m_OnAdCallBack?.Invoke();
		}

		/// <summary>
		/// tryUsePetDi is looked up in PetDataN; the model at its uipath goes under showModel and
		/// is moved to the UI layer so the UI camera can render it.
		/// </summary>
		public void SetAdSucessCallBack(Action action, int tryUsePetDi)
		{
			m_OnAdCallBack = action;
			var petCfg = Global.gApp.gGameData.PetDataN.Get(tryUsePetDi);
			var go = Global.gApp.gResMgr.InstantiateObj(petCfg.uipath, m_showModel.rectTransform);
			go.layer = LayerMask.NameToLayer("UI");
		}

		/// <summary>
		/// A failed or cancelled ad leaves the popup open, so the player can still pick another
		/// button.
		/// </summary>
		private void OnTryRobotImp(bool result)
		{
			if(result)
			{
				TouchClose();
				m_OnAdCallBack?.Invoke();
			}
		}

		/// <summary>
		/// Resumes the scene and then moves the delayed-event queue on.
		/// </summary>
		protected override void CloseUI()
		{
			base.CloseUI();
			Global.gApp.CurBattleScene.Resume();
			Global.gApp.gDelayEvent.TryNextQueueEvent();
		}
	}
}
