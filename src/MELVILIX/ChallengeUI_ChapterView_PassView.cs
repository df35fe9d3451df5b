/*
 * Displays one pass tile inside a chapter: icon, one-based pass number, lock and completion marks,
 * and a reward button. The button has three states: not passed, passed with a reward to collect,
 * and collected. Clicking the reward collects it, shows a tip, or broadcasts
 * ChallengeTipPassReward so ChallengeUI can show a preview. Clicking the icon opens the detail UI
 * unless the pass is locked. The unlock animation plays only when the pending pass-unlock event,
 * peeked at show time, names this pass.
 */
using System.Collections.Generic;
using UnityEngine;


namespace MELVILIX
{
	// UIType{ name:ChallengeUI_ChapterView_PassView, layer:None, tween:None, resident:False, type:DYBaseResUI, ani:None}$
    /* Auto Generate Meta Code Area Begin! Do not modify this line and above!*/
	public class ChallengeUI_ChapterView_PassView : DYBaseResUI
	{
#region Auto generate do not modify codes!!
#pragma warning disable 0649
			[SerializeField] private RectTransform_Button_Image_Container m_ImageIcon;
			[SerializeField] private RectTransform_Text_Container m_numImg;
			[SerializeField] private RectTransform_Text_Container m_unlockedtxt;
			[SerializeField] private RectTransform_Button_Image_Container m_completeImg;
			[SerializeField] private RectTransform_Button_Image_Container m_ImageLock;
			[SerializeField] private RectTransform_Container m_jiesuo;
			[SerializeField] private RectTransform_Container m_saoguang;
			[SerializeField] private RectTransform_Button_Image_Container m_ImageReward;
			[SerializeField] private RectTransform_Button_Image_Container m_ImageRewardGet;
			[SerializeField] private RectTransform_Button_Image_Container m_ImageRewardShow;
			[SerializeField] private RectTransform_Image_Container m_RewardShow;
			[SerializeField] private RectTransform_Container m_RedRoot;
#pragma warning restore 0649
			public RectTransform_Button_Image_Container ImageIcon{get {return m_ImageIcon;}}
			public RectTransform_Text_Container numImg{get {return m_numImg;}}
			public RectTransform_Text_Container unlockedtxt{get {return m_unlockedtxt;}}
			public RectTransform_Button_Image_Container completeImg{get {return m_completeImg;}}
			public RectTransform_Button_Image_Container ImageLock{get {return m_ImageLock;}}
			public RectTransform_Container jiesuo{get {return m_jiesuo;}}
			public RectTransform_Container saoguang{get {return m_saoguang;}}
			public RectTransform_Button_Image_Container ImageReward{get {return m_ImageReward;}}
			public RectTransform_Button_Image_Container ImageRewardGet{get {return m_ImageRewardGet;}}
			public RectTransform_Button_Image_Container ImageRewardShow{get {return m_ImageRewardShow;}}
			public RectTransform_Image_Container RewardShow{get {return m_RewardShow;}}
			public RectTransform_Container RedRoot{get {return m_RedRoot;}}

#endregion Auto generate do not modify codes!!
        #region 用户自定义代码  请增加用户代码！请不要删除本文件！
        /// <summary>
        /// The pass and chapter from the last OnShow, read later by the click handlers.
        /// </summary>
        private ChallengePassInfo _mPassInfo;
		private ChallengeChapterInfo _mChapterInfo;
		/// <summary>
		/// Cached by UpdateView so OnClickPass can refuse locked passes without asking the chapter
		/// again.
		/// </summary>
		private bool m_IsLocked;

		//初始化回调
		protected override void OnInit()
		{
			// The unlock effects stay hidden until UpdateView decides to play them.
			m_jiesuo.SetActive(false);
			m_saoguang.SetActive(false);
			m_ImageRewardGet.SetOnClick(OnClickReward);
			m_ImageIcon.button.AddOnClick(OnClickPass);
			m_ImageRewardShow.SetOnClick(OnClickReward);
			m_ImageReward.SetOnClick(OnClickReward);
		}

		public void OnShow(ChallengePassInfo passInfo, ChallengeChapterInfo chapterInfo)
		{
			_mPassInfo = passInfo;
			_mChapterInfo = chapterInfo;
			ChallengePassUnlockEvent mChallengePassUnlockEvent;
			// Peek leaves the event in place so every pass view can check it; ChallengeUI pops it
			// later. A null event takes the normal branch below.
			Global.gApp.gDelayEvent.PeekEvent(DelayEventId.ChallengePassUnlock, out mChallengePassUnlockEvent);
			UpdateView(passInfo, chapterInfo, mChallengePassUnlockEvent);
		}

		private void UpdateView(ChallengePassInfo passInfo, ChallengeChapterInfo chapterInfo, ChallengePassUnlockEvent delayEvent = null)
		{
			// Lock state comes from the chapter, not from the pass itself.
			m_IsLocked = chapterInfo.IsPassLocked(passInfo);
			bool isPassed = passInfo.IsPassed();
			m_ImageIcon.image.SetSprite(LoadSprite(passInfo.GetIcon()));
			m_completeImg.SetActive(isPassed);

			//解锁动画只播放一次
			if (delayEvent != null && delayEvent.HasPassId(passInfo.GetId()))
			{
				// The lock image is shown even when the pass is now unlocked, so the unlock
				// animation has an object to play on.
				m_ImageLock.SetActive(true);
				m_jiesuo.SetActive(true);
				m_saoguang.SetActive(true);
				UiTools.PlayDOTweenAnim(m_ImageLock.gameObject, 0);
			}
			else
			{
				m_ImageLock.SetActive(m_IsLocked);
				m_jiesuo.SetActive(false);
				m_saoguang.SetActive(false);
			}
			// The unlocked text appears only for a pass that is reachable but not yet passed.
			m_unlockedtxt.SetActive(!isPassed && !m_IsLocked);

			UpdateRewardState(passInfo);
			// The pass index is zero-based, so index 0 shows 1.
			numImg.SetText(passInfo.GetPassIndex() + 1);
			m_ImageIcon.SetSprite(LoadSprite(passInfo.GetLevelBG()));
			m_RedRoot.SetActive(false);
		}

		private void UpdateRewardState(ChallengePassInfo passInfo)
		{
			// All three reward buttons are hidden first, then exactly one is shown. Not passed
			// shows m_ImageReward; passed with an uncollected reward shows m_ImageRewardShow;
			// passed and collected shows m_ImageRewardGet.
			m_ImageRewardShow.SetActive(false);
			m_ImageRewardGet.SetActive(false);
			m_ImageReward.SetActive(false);
			if (passInfo.IsPassed())
			{
				if (passInfo.HasReward())
				{
					m_ImageRewardShow.SetActive(true);
					m_RewardShow.SetSprite(LoadSprite(passInfo.GetRewardIconCanGet()));
					UiTools.AdapterMaskWithTopMask(m_ImageRewardShow.gameObject);
				}
				else
				{
					m_ImageRewardGet.SetActive(true);
					m_ImageRewardGet.SetSprite(LoadSprite(passInfo.GetRewardIconReceived()));
				}
			}
			else
			{
				m_ImageReward.SetActive(true);
				m_ImageReward.SetSprite(LoadSprite(passInfo.GetRewardIconNormal()));
			}
		}

		private void OnClickReward()
		{
			// The branches mirror UpdateRewardState, so the visible button always matches this
			// handler's action.
			if (_mPassInfo.IsPassed())
			{
				if (_mPassInfo.HasReward())
				{
					ReceiveFirstWinReward();
					// Redraws without a delayed event, so collecting a reward never replays the
					// unlock animation.
					UpdateView(_mPassInfo, _mChapterInfo);
				}
				else
				{
					// Message 1006 is shown when a passed pass has no reward left to collect.
					UiTools.Tips(1006);
				}
			}
			else
			{
				// Sends the reward icon's world position; ChallengeUI places its tip there.
				Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ChallengeTipPassReward, _mPassInfo, m_ImageReward.rectTransform.position);
			}
		}

		private void OnClickPass()
		{
			if (m_IsLocked)
			{
				UiTools.Tips(55005);
				return;
			}
			Global.gApp.gUiMgr.OpenUI<ChallengePassInfo>(DYUICfg.ChallengeDetailUI, _mPassInfo);
		}

		private void ReceiveFirstWinReward()
		{
			// The manager is notified before the items are built. Each first-win reward becomes a
			// DTO that is added through the item factory and collected into mItemDTOS for display.
			Global.gApp.gSystemMgr.gChallengeMgr.OnPassRewardCollected(_mPassInfo);
			List<PropInfo> mFirstWinRewards = _mPassInfo.GetFirstWinRewards();
			List<DYItemDTO> mItemDTOS = new List<DYItemDTO>();
			foreach (var item in mFirstWinRewards)
			{
				DYItemDTO itemDto = DataMgr.DYDropMgr.DropGoldNewItemDTO(item.GetItemId(), item.GetCount(), DYBehaviorTypeConstVal.ChallengeFirstWin);
				Global.gApp.gGameItemFactory.AddItem(itemDto, mItemDTOS, false);
			}

			CommonGetItemUI commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
			if (commonGetItemUI != null)
			{
				// The reward popup is filled only when the opened UI really is a CommonGetItemUI.
				commonGetItemUI.ShowReward(mItemDTOS, null, 2006);
			}
		}

        #endregion
	}
	
	
/* Auto Generate Code Area End! Do not modify this line and below!*/
}
