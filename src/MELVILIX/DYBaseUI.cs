/*
 * WndUICfg holds a window's settings. DYBaseUI is the base for full panels and builds on
 * DYBaseResUI. Init picks the registered config from DYUICfg.gUIInfo, creates the local touch
 * mask, and runs OnInit and InitOnceInfo only on the first call. Every Init call unregisters and
 * then re-registers the message listeners. CloseUI undoes the state of one opening: it runs the
 * close callback, resets the tab, removes the listeners and drops the global touch mask. Release
 * calls CloseUI and then destroys the panel's root object.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
	public class WndUICfg
	{
		public string ResPath;
		//遮罩本地名
		public string TouchMaskName;
		//不显示界面触碰特效
		public bool NoTouchEffect;
		public int UILevel = 2;
		//是否为keep界面
		public bool Keep = false;
		//遮罩开关
		public bool NoTouchMask = false;
		public bool AddRoot = false;
		//半页弹窗
		public bool HalfUi = false;
		//触碰时关闭
		public bool TouchEmptyClose = false;
		//取消ESC响应
		public bool UnRespondEscape = false;
		//此ui界面不卸载资源
		public bool UnLoadRes = false;

		//界面层级
		public int Order = 10;

		public int PlaneDistance = -1;
	}

	public class DYBaseUI : DYBaseResUI
	{
		string m_UIName;
		protected WndUICfg m_UiInfo;
		protected bool Inited { get { return m_Inited; } }
		private bool m_TouchMaskFlag = false;
		bool m_Inited = false;

		int m_PreMenuTab = 0;
		int m_CurMenuTab = 0;

		Action m_CloseCallback;

		public virtual void Init(string name, WndUICfg info)
		{
			// The tab state is reset on every Init, including when a panel is reopened after its
			// first initialisation.
			m_PreMenuTab = 0;
			m_CurMenuTab = 0;
			if (m_Inited == false)
			{
				m_UIName = name;
				m_UiInfo = info;
				// When the name is missing, the passed info is kept and the touch mask is still created.
				WndUICfg cfgInfo;
				// A registered entry for this name takes the place of the info that was passed in.
				if (DYUICfg.gUIInfo.TryGetValue(name, out cfgInfo))
				{
					m_UiInfo = cfgInfo;
				}
				if (m_UiInfo != null)
				{
                    CreateTouchMask();
				}
				OnInit();
				// InitOnceInfo sets m_Inited, which makes later Init calls skip this block. An
				// override that does not call the base version leaves m_Inited false.
				InitOnceInfo();
			}
			// AddMsgListener unregisters before it registers, because Init runs on each opening
			// while this block runs only once.
			AddMsgListener();
		}
		protected virtual void OnRegEvent(bool isReg)
		{

		}

		public virtual void OnShow(IEventArgs args)
		{
		}

		protected virtual void InitOnceInfo()
		{
			m_Inited = true;
			// Every button present now gets the click sound, inactive ones included. Buttons
			// created later do not get it.
			foreach (var button in gameObject.GetComponentsInChildren<UnityEngine.UI.Button>(true))
			{
				button.onClick.AddListener(Global.gApp.gAudioSource.CommonClickAutio);
			}
		}

		private void CreateTouchMask()
		{
			// The mask is made only when it is enabled in the config and before the first
			// initialisation has finished.
			if (m_UiInfo.NoTouchMask == false && m_Inited == false)
			{
				GameObject mask = Global.gApp.gResMgr.InstantiateObj(DYUICfg.TouchMaskUi);
				if (m_UiInfo.TouchMaskName == null)
				{
					mask.transform.SetParent(transform, false);
				}
				else
				{
					// transform.Find looks the name up as a path under this panel.
					UnityEngine.Transform parent = transform.Find(m_UiInfo.TouchMaskName);
					mask.transform.SetParent(parent, false);
				}
				mask.transform.SetAsFirstSibling();
				if (m_UiInfo.TouchEmptyClose)
				{
					// When TouchEmptyClose is set, touching the mask closes this panel by its
					// name.
					mask.GetComponent<TouchMask>().AddCloseListener<DYBaseUI>(m_UIName, this);
				}

			}
		}

		protected virtual void CloseUI()
		{
			// The callback runs at most once per SetCloseCallback, because it is cleared straight
			// afterwards.
			if (m_CloseCallback != null)
			{
				m_CloseCallback();
			}
			m_CloseCallback = null;
			ResetTabUI();
			RemoveMsgListener();
			RemoveTouchMask();
		}

		public virtual void Release()
		{
			CloseUI();

			GameObject root = null;
			// When AddRoot is set and no Canvas exists below the panel, the parent wrapper is
			// destroyed instead of the panel object itself.
			if (m_UiInfo != null && m_UiInfo.AddRoot && GetComponentInChildren<UnityEngine.Canvas>() == null)
			{
				root = gameObject.transform.parent.gameObject;
			}
			else
			{
				root = gameObject;
			}
			Global.gApp.gResMgr.DestroyObj(root);
		}


		public virtual void TouchClose()
		{
			// Closing goes through the UI manager by name rather than through CloseUI directly.
			Global.gApp.gUiMgr.CloseUI(m_UIName);
		}

		public string GetName()
		{
			return m_UIName;
		}

		public WndUICfg GetUiInfo()
		{
			return m_UiInfo;
		}


		private void AddMsgListener()
		{
			RemoveMsgListener();
			RegEvent(true);
			OnRegEvent(true);
		}

		protected virtual void RegEvent(bool addListener)
		{
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.Language, ChangeLanguage, addListener);
		}

		protected void RegUIEvent(int eventType, Callback handler, bool addListener)
		{
			Global.gApp.gMsgDispatcher.RegEvent(eventType, handler, addListener);
		}
		protected void RegUIEvent<T>(int eventType, Callback<T> handler, bool addListener)
		{
			Global.gApp.gMsgDispatcher.RegEvent(eventType, handler, addListener);
		}
		protected void RegUIEvent<T, U>(int eventType, Callback<T, U> handler, bool addListener)
		{
			Global.gApp.gMsgDispatcher.RegEvent(eventType, handler, addListener);
		}

		private void RemoveMsgListener()
		{
			RegEvent(false);
			OnRegEvent(false);
		}


		protected void RemoveTouchMask()
		{
			// The flag keeps add and remove paired, so the global mask counter is changed at most
			// once per AddTouchMask.
			if (m_TouchMaskFlag == true)
			{
				m_TouchMaskFlag = false;
				Global.gApp.gGameCtrl.RemoveGlobalTouchMask();
			}
		}

		protected void AddTouchMask()
		{
			if (m_TouchMaskFlag == false)
			{
				m_TouchMaskFlag = true;
				Global.gApp.gGameCtrl.AddGlobalTouchMask();
			}
		}

		public void SetCloseCallback(Action action)
		{
			m_CloseCallback = action;
		}

		protected void SetMenuTab(int lHTabUI)
		{
			// Tab 0 stands for no tab and is ignored.
			if (lHTabUI == 0)
			{
				return;
			}

			// The previous tab is reset before the new one is set.
			if (m_CurMenuTab != 0)
			{
				ResetTabUI();
			}
			m_CurMenuTab = lHTabUI;
			// SetTabUI returns the tab that was active before, which ResetTabUI later needs to
			// restore it.
			m_PreMenuTab = Global.gApp.gUiMgr.SetTabUI(lHTabUI);
		}

		protected void ResetTabUI()
		{
			Global.gApp.gUiMgr.ResetTabUI(m_PreMenuTab, m_CurMenuTab);
		}

		public void SetCanvasSortingOrder(int order)
		{
			GameObject root = null;
			// The root is chosen the same way as in Release.
			if (m_UiInfo != null && m_UiInfo.AddRoot && GetComponentInChildren<UnityEngine.Canvas>() == null)
			{
				root = transform.parent.gameObject;
			}
			else
			{
				root = gameObject;
			}
			// Only active Canvases are collected, the root's own one included, and each gets the
			// same order.
			Canvas[] canvas = root.GetComponentsInChildren<Canvas>();
			if (canvas.Length > 0)
			{
				foreach (var item in canvas)
				{
					item.sortingOrder = order;
				}
			}
		}
	}
}
