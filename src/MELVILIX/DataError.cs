/*
 * Popup shown when game data is in error, with a single exit button. Init logs a marker and wires
 * the exit button to OnExit, which closes this window and then calls Global.gApp.DataError to
 * handle the error at app level.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
namespace MELVILIX
{
	public class DataError : DYBaseUI
	{
		#region UI脚本（自动生成相关代码再次运行会被覆盖掉，如有修改需要先把UI脚本内容删除）
		//关闭
		[SerializeField]
		private RectTransform_Button_Image_Container m_Close;
		/// <summary>
		/// 关闭
		/// </summary>
		public RectTransform_Button_Image_Container Close { get { return m_Close; } }
		//提示文本
		[Serializable]
		public class RectTransform_Text_Container
		{
			/// <summary>
			/// Serializable holder so the inspector can assign the text object, its RectTransform
			/// and its Text component.
			/// </summary>
			[SerializeField] private GameObject m_GameObject;
			[SerializeField] private RectTransform m_rectTransform;
			[SerializeField] private Text m_text;
			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public Text text { get { return m_text; } }
		}
		[SerializeField]
		private RectTransform_Text_Container m_confirmtxt;
		/// <summary>
		/// 提示文本
		/// </summary>
		public RectTransform_Text_Container confirmtxt { get { return m_confirmtxt; } }
		[Serializable]
		public class RectTransform_Button_Image_Container
		{
			[SerializeField] private GameObject m_GameObject;
			[SerializeField] private RectTransform m_rectTransform;
			[SerializeField] private Button m_button;
			[SerializeField] private Image m_image;
			public GameObject gameObject { get { return m_GameObject; } }
			public RectTransform rectTransform { get { return m_rectTransform; } }
			public Button button { get { return m_button; } }
			public Image image { get { return m_image; } }
		}//退到登录界面
		[SerializeField]
		private RectTransform_Button_Image_Container m_ExitBtn;
		/// <summary>
		/// 退到登录界面
		/// </summary>
		public RectTransform_Button_Image_Container ExitBtn { get { return m_ExitBtn; } }

		#endregion

		public override void Init(string name, WndUICfg info)
		{
			base.Init(name, info);
            // Logged each time the window is initialised, marking that the data-error popup was
            // opened.
            Global.Log("DataError  ======");
            m_ExitBtn.button.onClick.AddListener(OnExit);
			ChangeLanguage();
		}

		private void OnExit()
		{
			TouchClose();
			// Called after TouchClose, so this popup is already closing when the app-level
			// handling starts.
			Global.gApp.DataError();
		}
	}
}
