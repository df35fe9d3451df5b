/*
 * Popup shown after a login failure that offers retry or exit. The framework Init hooks RetryBtn
 * to OnRetry and ExitBtn to OnExit. CfgLoginAct must then be called to fill the two action fields;
 * otherwise both buttons just close the window. With it configured, retry starts the account SDK
 * login again and exit quits the game. Both handlers close the window before running their action.
 */
using MELVILIX;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
	public class ConfirmNetUI : DYBaseUI
	{
		/// <summary>
		/// Run by OnRetry; filled by CfgLoginAct.
		/// </summary>
		System.Action m_RetryAct; //回调中执行的事件
		/// <summary>
		/// Run by OnExit; filled by CfgLoginAct.
		/// </summary>
		System.Action m_ExtAct; //回调中执行的事件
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
			/// Nested serializable holders let the inspector assign the object, its RectTransform
			/// and its Text; inside this class they take the place of any same-named type in the
			/// namespace.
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
		//重试连接
		[SerializeField]
		private RectTransform_Button_Image_Container m_RetryBtn;
		/// <summary>
		/// 重试连接
		/// </summary>
		public RectTransform_Button_Image_Container RetryBtn { get { return m_RetryBtn; } }

		#endregion

		public override void Init(string name, WndUICfg info)
		{
			base.Init(name, info);
            Global.Log("LoginFailed Retry ======");
            m_RetryBtn.button.onClick.AddListener(OnRetry);
            m_ExitBtn.button.onClick.AddListener(OnExit);
			ChangeLanguage();
		}

		/// <summary>
		/// 登录失败后弹窗 选择回调
		/// </summary>
		public void CfgLoginAct()
		{
			// Method groups are bound to this instance, so the actions call this window's ReLogin
			// and ExitLogin.
			m_RetryAct = this.ReLogin;
			m_ExtAct = this.ExitLogin;
        }

		private void ReLogin()
		{
            Global.Log("ReLogin ======");
			// Starts a fresh SDK login; this window has already been closed by OnRetry.
			Global.gApp.gSdkMgr.AccountSdkMgr.Login();
        }

		private void ExitLogin() 
		{
			Global.QuitGame();
		}

		private void OnRetry()
		{
			TouchClose();
			m_RetryAct?.Invoke();
		}

		private void OnExit()
		{
			TouchClose();
			m_ExtAct?.Invoke();
		}
	}

}
