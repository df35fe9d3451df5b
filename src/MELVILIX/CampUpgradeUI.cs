/*
 * Shows the upgrade panel for one campsite building and starts or confirms its upgrade.
 * ShowUi(tag) stores the tag and the building data, then UpdateAllUi fills the header (levels,
 * title, build time), the optional citiao and attack previews for the config at Lv + 1, and lists
 * of condition and item-cost rows. The rows come from two nested pooling containers that reuse
 * hidden instances of a template node. The two buttons either spend items through the campsite
 * manager or pay with diamonds, opening exchange, purchase or confirm panels when the player falls
 * short. Building-state and item-change events redraw or close the panel, and Init and Release
 * move the camp guide between steps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using Spine.Unity;
using Spine;
using AnimationState = Spine.AnimationState;
using UnityEngine.EventSystems;
using DG.Tweening;

namespace MELVILIX
{
	/// <summary>
	/// 营地升级界面。
	/// </summary>
	public class CampUpgradeUI : DYBaseUI
	{
		//used to clear the instances.
		private List<CampUpgradeUI_questNode> m_AllQuestNode = new List<CampUpgradeUI_questNode>();
		/// <summary>
		/// Item-cost rows currently shown; UpdateItemNode returns them to the pool before building
		/// new ones.
		/// </summary>
		private List<CampUpgradeUI_itemNode> m_AllItemNode = new List<CampUpgradeUI_itemNode>();

        /// <summary>
        /// Set in Init. ShowUi sets the next two fields, which every Update method and button
        /// handler reads.
        /// </summary>
        MELVILIX.DataMgr.DYCampsiteMgr m_CampsiteMgr;
		DYCampsiteBuilding m_BuildingDto;
		int m_BuildingTag;

		/// <summary>
		/// Widget references assigned in the inspector, each wrapped in a container that holds the
		/// RectTransform and component.
		/// </summary>
		[SerializeField]
		private RectTransform_Image_Container m_mask;
		[SerializeField]
		private RectTransform_Image_Container m_content;
		[SerializeField]
		private RectTransform_Text_Container m_txt_level_now;
		[SerializeField]
		private RectTransform_Text_Container m_txt_level_next;
		[SerializeField]
		private RectTransform_Text_Container m_TxtTitle;
		[SerializeField]
		private RectTransform_Button_Image_Container m_BtnClose;
		[SerializeField]
		private RectTransform_Button_Image_Container m_BtnDetail;
		[SerializeField]
		private RectTransform_Image_Container m_contentbg;
		[SerializeField]
		private RectTransform_Image_Container m_bg_citiao;
		[SerializeField]
		private RectTransform_Container m_citiaoShowNode;
		[SerializeField]
		private RectTransform_Image_Container m_ImageCitiaoIconOld;
		[SerializeField]
		private RectTransform_Text_Container m_TxtCitiaoNameOld;
		[SerializeField]
		private RectTransform_Image_Container m_ImageCitiaoIconNew;
		[SerializeField]
		private RectTransform_Text_Container m_TxtCitiaoNameNew;
		[SerializeField]
		private RectTransform_Text_Container m_citiao_tips_Old;
		[SerializeField]
		private RectTransform_Text_Container m_citiao_tips_New;
		[SerializeField]
		private RectTransform_Container m_atkShowNode;
		[SerializeField]
		private RectTransform_Container m_atknode;
		[SerializeField]
		private RectTransform_Text_Container m_txt_atk_old;
		[SerializeField]
		private RectTransform_Text_Container m_txt_atk;
		[SerializeField]
		private RectTransform_Image_Container m_contentTimequest;
		[SerializeField]
		private RectTransform_Container m_contentquest;
		[SerializeField]
		private RectTransform_CampUpgradeUI_questNode_Container m_questNode;
		[SerializeField]
		private RectTransform_CampUpgradeUI_itemNode_Container m_itemNode;
		[SerializeField]
		private RectTransform_Button_Image_Container m_BtnUpgradePromptly;
		[SerializeField]
		private RectTransform_Text_Container m_OverPrice;
		[SerializeField]
		private RectTransform_Button_Image_Container m_BtnUpgrade;
		[SerializeField]
		private RectTransform_Text_Container m_txt_time;
		[SerializeField]
		private RectTransform_Image_Container m_img_itemIcon;

		/// <summary>
		/// Read-only accessors over the serialized fields; the class uses both the fields and these
		/// properties.
		/// </summary>
		public RectTransform_Image_Container mask { get { return m_mask; } }
		public RectTransform_Image_Container content { get { return m_content; } }
		public RectTransform_Text_Container txt_level_now { get { return m_txt_level_now; } }
		public RectTransform_Text_Container txt_level_next { get { return m_txt_level_next; } }
		public RectTransform_Text_Container TxtTitle { get { return m_TxtTitle; } }
		public RectTransform_Button_Image_Container BtnClose { get { return m_BtnClose; } }
		public RectTransform_Button_Image_Container BtnDetail { get { return m_BtnDetail; } }
		public RectTransform_Image_Container contentbg { get { return m_contentbg; } }
		public RectTransform_Image_Container bg_citiao { get { return m_bg_citiao; } }
		public RectTransform_Container citiaoShowNode { get { return m_citiaoShowNode; } }
		public RectTransform_Image_Container ImageCitiaoIconOld { get { return m_ImageCitiaoIconOld; } }
		public RectTransform_Text_Container TxtCitiaoNameOld { get { return m_TxtCitiaoNameOld; } }
		public RectTransform_Image_Container ImageCitiaoIconNew { get { return m_ImageCitiaoIconNew; } }
		public RectTransform_Text_Container TxtCitiaoNameNew { get { return m_TxtCitiaoNameNew; } }
		public RectTransform_Text_Container citiao_tips_Old { get { return m_citiao_tips_Old; } }
		public RectTransform_Text_Container citiao_tips_New { get { return m_citiao_tips_New; } }
		public RectTransform_Container atkShowNode { get { return m_atkShowNode; } }
		public RectTransform_Container atknode { get { return m_atknode; } }
		public RectTransform_Text_Container txt_atk_old { get { return m_txt_atk_old; } }
		public RectTransform_Text_Container txt_atk { get { return m_txt_atk; } }
		public RectTransform_Image_Container contentTimequest { get { return m_contentTimequest; } }
		public RectTransform_Container contentquest { get { return m_contentquest; } }
		public RectTransform_CampUpgradeUI_questNode_Container questNode { get { return m_questNode; } }
		public RectTransform_CampUpgradeUI_itemNode_Container itemNode { get { return m_itemNode; } }
		public RectTransform_Button_Image_Container BtnUpgradePromptly { get { return m_BtnUpgradePromptly; } }
		public RectTransform_Text_Container OverPrice { get { return m_OverPrice; } }
		public RectTransform_Button_Image_Container BtnUpgrade { get { return m_BtnUpgrade; } }
		public RectTransform_Text_Container txt_time { get { return m_txt_time; } }
		public RectTransform_Image_Container img_itemIcon { get { return m_img_itemIcon; } }

		public override void Init(string name, WndUICfg info)
		{
			// Assigned first so the manager is ready before any other step in Init.
			m_CampsiteMgr = Global.gApp.gSystemMgr.gCampsiteMgr;
			base.Init(name, info);
			ChangeLanguage();
			// Moves the camp guide from the building click step to the confirm step, anchored on
			// the normal upgrade button.
			Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DataMgr.DYGuidType.CampGuid, (int)DataMgr.DYCampGuidStep.ClickUpgradeBuilding);
			Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DataMgr.DYGuidType.CampGuid, GetGuidUpTsf(), (int)DataMgr.DYCampGuidStep.ClickUpgradeConfirm);
		}

		Transform GetGuidUpTsf()
		{
			return m_BtnUpgrade.rectTransform;
		}

		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();

			m_BtnClose.SetOnClick(TouchClose);
			m_BtnUpgrade.SetOnClick(OnBtnUpgrade);
			m_BtnUpgradePromptly.SetOnClick(OnBtnDiamondUpgrade);
			m_BtnDetail.SetOnClick(OnBtnDetail);
		}

		public override void Release()
		{
			base.Release();
			// After the panel closes, the guide continues on the camp screen's speed-up control if
			// that screen is open, and otherwise the camp guide ends.
			CampsiteUI campsiteUI = Global.gApp.gUiMgr.GetOpenPanelCompent(DYUICfg.CampsiteUI) as CampsiteUI;
			if (campsiteUI != null)
			{
				Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DataMgr.DYGuidType.CampGuid, campsiteUI.GetGuidSpeedTsf(), (int)DataMgr.DYCampGuidStep.ClickSpeed);
			}
			else
			{
				Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DataMgr.DYGuidType.CampGuid);
			}
		}

		public void ShowUi(int buildingTag)
		{
			// The tag and DTO are kept so later redraws and events can look up configs without
			// arguments.
			m_BuildingTag = buildingTag;
			m_BuildingDto = m_CampsiteMgr.GetBuildingDataByTag(m_BuildingTag);
			DYCampsiteBuildingCfgItem buildCfg = m_BuildingDto != null ? m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv) : null;

			// A missing building or a missing config for its current level closes the panel at
			// once instead of drawing an empty one.
			if (m_BuildingDto == null || buildCfg == null)
			{
				TouchClose();
				return;
			}
			UpdateAllUi();
		}

		public void UpdateAllUi()
		{
			// The same check runs again because this method is also called from events and
			// purchase callbacks, after the building data may have changed.
			DYCampsiteBuildingCfgItem buildCfg = m_BuildingDto != null ? m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv) : null;
			if (m_BuildingDto == null || buildCfg == null)
			{
				TouchClose();
				return;
			}

			UpdateUiInfo();
			UpdateQuestNode();
			UpdateItemNode();
		}

		private void UpdateUiInfo()
		{
			DYCampsiteBuildingCfgItem buildCfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv);
			// Reads the config at Lv + 1. When no config exists at that level, the panel closes.
			// For example, a building at Lv 10 with no level 11 entry cannot show this panel.
			DYCampsiteBuildingCfgItem buildOldCfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv + 1);
			if (buildCfg == null || buildOldCfg == null)
			{
				TouchClose();
				return;
			}

			txt_level_now.SetText(m_BuildingDto.Lv);
			m_txt_level_next.SetText(m_BuildingDto.Lv + 1);
			m_TxtTitle.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(buildCfg.name));
			m_txt_time.SetText(Global.gApp.gGameData.GetSimpleTimeLongInCurLanguageOut(buildCfg.buildTimes * MELVILIX.DateTimeUtil.m_Minute_Mills));

			// Both optional sections are hidden first so the previous building's preview does not
			// stay visible. The two calls below switch them back on only when there is data for
			// them.
			citiaoShowNode.SetActive(false);
			atkShowNode.SetActive(false);

			UpdateChiTiaoInfo();
			UpdateAtkNode();
		}

		void UpdateAtkNode()
		{
			DYCampsiteBuildingCfgItem buildOldCfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv + 1);
			// With atk at 0 or below, the attack section stays hidden from the reset in
			// UpdateUiInfo.
			if (buildOldCfg.atk <= 0)
			{
				return;
			}
			atkShowNode.SetActive(true);
			txt_atk_old.SetText(m_CampsiteMgr.GetBuildingAtkByTagLv(m_BuildingTag, m_BuildingDto.Lv));
			// Shows the attack at Lv + 1 followed by the config's atk in green. For example,
			// values of 150 at the next level and atk 30 give "150<color=#00FF00>(+30)</color>".
			txt_atk.SetText(m_CampsiteMgr.GetBuildingAtkByTagLv(m_BuildingTag, m_BuildingDto.Lv + 1) + "<color=#00FF00>(+" + buildOldCfg.atk + ")</color>");
			// Rebuilds the layout now so the resized texts are measured in this frame instead of
			// the next layout pass.
			LayoutRebuilder.ForceRebuildLayoutImmediate(atknode.rectTransform);
		}

		void UpdateChiTiaoInfo()
		{
			DYCampsiteBuildingCfgItem buildOldCfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv + 1);
			// An empty citiao array leaves the section hidden. Only the first id is read, even if
			// the array holds more.
			if (buildOldCfg.citiao.Length == 0)
			{
				return;
			}
			citiaoShowNode.SetActive(true);
			int citiaoId = buildOldCfg.citiao[0];
			DYCitiaoItem cfg = Global.gApp.gGameData.CitiaoDataN.Get(citiaoId);
			ImageCitiaoIconOld.SetSprite(LoadSprite(cfg.citiaoIcon));
			// Both sides use the same icon and description key. They differ only in the list
			// passed to GetReplaceTips: empty for the old side, holding the citiao id for the new
			// side.
			citiao_tips_Old.SetText(DYDataReplaceUtils.GetReplaceTips(Global.gApp.gGameData.GetTipsInCurLanguage(cfg.citiaoDesc), new List<int>()));

			ImageCitiaoIconNew.SetSprite(LoadSprite(cfg.citiaoIcon));
			citiao_tips_New.SetText(DYDataReplaceUtils.GetReplaceTips(Global.gApp.gGameData.GetTipsInCurLanguage(cfg.citiaoDesc), new List<int>() { cfg.id }));
		}

		void UpdateQuestNode()
		{
			// The condition rows come from the manager's current level-up building, not from
			// m_BuildingDto.
			DYCampsiteBuilding buildNowData = m_CampsiteMgr.GetCurLvlUpBuildingDto();
			if (buildNowData == null)
			{
				TouchClose();
				return;
			}
			// The template stays hidden. CacheInstanceList deactivates every previous row, queues
			// it for reuse and empties m_AllQuestNode.
			this.questNode.gameObject.SetActive(false);
			this.questNode.CacheInstanceList(m_AllQuestNode);
			// One row per condition; zero conditions leave the list empty.
			for (int i = 0; i < buildNowData.Condition.Count; i++)
			{
				CampUpgradeUI_questNode node = this.questNode.GetInstance();
				node.InitUiByQuest(this, buildNowData.Condition[i]);
				m_AllQuestNode.Add(node);
			}
		}

		void UpdateItemNode()
		{
			DYCampsiteBuildingCfgItem buildNowData = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv);
			if (buildNowData == null)
			{
				TouchClose();
				return;
			}
			this.itemNode.gameObject.SetActive(false);
			this.itemNode.CacheInstanceList(m_AllItemNode);
			// itemCost is a flat array of (id, count) pairs, so it must have even length. For
			// example, {1001, 5, 1002, 3} makes two rows: id 1001 with count 5 and id 1002 with
			// count 3.
			for (int i = 0; i < buildNowData.itemCost.Length; i += 2)
			{
				CampUpgradeUI_itemNode node = this.itemNode.GetInstance();
				node.InitUiByItem(this, EZMath.IDDoubleToInt(buildNowData.itemCost[i]), buildNowData.itemCost[i + 1]);
				m_AllItemNode.Add(node);
			}

			double hasDiamond = Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.Diamond);
			// The diamond price is truncated to int for display and for the comparison below.
			int needDiamond = (int)m_CampsiteMgr.GetBuildingDiamondCountByLvlUp(m_BuildingTag);
			if (needDiamond > 0)
			{
				// A positive price is shown formatted; a price of zero or less shows the text with
				// tip id 1107.
				m_OverPrice.SetText(UiTools.FormateMoney(needDiamond));
			}
			else
			{
				m_OverPrice.SetText(Global.gApp.gGameData.GetTipsInCurLanguage(1107));
			}

			var dto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, needDiamond);
			// The price turns red when the diamonds owned are fewer than the price.
			m_OverPrice.SetTextColor(hasDiamond >= needDiamond ? DYColorUtil.Common : DYColorUtil.RedColor);
		}

		void OnBtnUpgrade()
		{
			// The confirm guide step is removed before the outcome is known, so every result below
			// leaves that step done.
			Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DataMgr.DYGuidType.CampGuid, (int)DataMgr.DYCampGuidStep.ClickUpgradeConfirm);
			int ret = m_CampsiteMgr.BuildingLvlUp();
			// BuildingLvlUp result codes handled here: -3 opens the exchange of missing items for
			// diamonds, -2 shows tip 29041, and 0 closes the panel. Any other value leaves the
			// panel open with no feedback.
			if (ret == -3)
			{
				CurrencyExchangeUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CurrencyExchangeUI) as CurrencyExchangeUI;
				// The exchange list holds only the shortfall of each cost item. After buying,
				// BuyExchangeFreshUi redraws the rows.
				ui.DiamondsForItems(GetExchangeItems(), DYBehaviorTypeConstVal.Campsitet_Building_Diamonds_For_Item, BuyExchangeFreshUi);
				Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DataMgr.DYGuidType.CampGuid);
			}
			else if (ret == -2)
			{
				Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 29041);
				Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DataMgr.DYGuidType.CampGuid);
			}
			else if (ret == 0)
			{
				TouchClose();
			}
		}

		void OnBtnDiamondUpgrade()
		{
			// Checks run in this order: conditions met, enough diamonds, then whether a confirm
			// panel is needed.
			if (!m_CampsiteMgr.GetCurLvlUpBuildingConditionReached(m_BuildingDto.Tag))
			{
				Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 29041);
				return;
			}
			double needCount = m_CampsiteMgr.GetBuildingDiamondCountByLvlUp(m_BuildingDto.Tag);
			var item = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, needCount);
			// Not enough diamonds opens the purchase prompt. A successful purchase calls back into
			// BuyDiamondsSucceed to redraw everything.
			if (!Global.gApp.gGameItemFactory.CanReduceItem(item))
			{
				BuyDiamondsTipsUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.BuyDiamondsTipsUI) as BuyDiamondsTipsUI;
				ui.SetAction(BuyDiamondsSucceed);
				return;
			}

			// When the time-based diamond price differs from the full diamond price, the panel
			// hands off to CampUpgradePromptlyUI instead of spending directly.
			if (m_CampsiteMgr.GetBuildingTimeDiamondCountByLvlUp(m_BuildingDto.Tag) != needCount)
			{
				CampUpgradePromptlyUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampUpgradePromptlyUI) as CampUpgradePromptlyUI;
				ui.ShowUi(m_BuildingTag);
				return;
			}

			// The upgrade happens here only when the two prices are equal. A false result shows
			// tip 29041 and ends the guide.
			if (!m_CampsiteMgr.BuildingDiamondLvUp(m_BuildingDto.Tag))
			{
				Global.gApp.gMsgDispatcher.Broadcast<int>(MsgIds.ShowGameTipsByID, 29041);
				Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DataMgr.DYGuidType.CampGuid);
			}
		}

		void BuyDiamondsSucceed()
		{
			UpdateAllUi();
		}
		void OnBtnDetail()
		{
			// The main home opens its own detail panel; every other building tag uses CampInfoB.
			if (m_BuildingDto.Tag == (int)DataMgr.CampsiteBuildingTag.MainHome)
			{
				var detail = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampInfoMain) as CampInfoMain;
				detail.ShowUi(m_BuildingDto.Tag);
			}
			else
			{
				var detail = Global.gApp.gUiMgr.OpenUI(DYUICfg.CampInfoB) as CampInfoB;
				detail.ShowUi(m_BuildingDto.Tag);
			}
		}

		//get需要显示兑换UI的物品记录
		List<DYItemDTO> GetExchangeItems()
		{
			// Returns an empty list when the config is missing or there are no cost items.
			List<DYItemDTO> exChangeItemList = new List<DYItemDTO>();
			DYCampsiteBuildingCfgItem buildCfg = m_CampsiteMgr.GetCurLvlUpBuildingCfgItem(m_BuildingTag, m_BuildingDto.Lv);
			if (buildCfg == null)
			{
				return exChangeItemList;
			}
			if (buildCfg.itemCost.Length != 0)
			{
				for (int i = 0; i < buildCfg.itemCost.Length; i += 2)
				{
					// hasNum is owned minus required, so it is negative only when items are short.
					// For example, owning 3 of a required 5 gives -2, and Abs turns that into an
					// exchange entry for 2.
					double hasNum = Global.gApp.gGameItemFactory.GetItemCount(EZMath.IDDoubleToInt(buildCfg.itemCost[i])) - buildCfg.itemCost[i + 1];
					if (hasNum < 0)
					{
						var item = DYItemDTO.CreateItemDto(EZMath.IDDoubleToInt(buildCfg.itemCost[i]), System.Math.Abs(hasNum), DYBehaviorTypeConstVal.Campsitet_Building_Diamonds_For_Item);
						exChangeItemList.Add(item);
					}
				}
			}
			return exChangeItemList;
		}

		void BuyExchangeFreshUi()
		{
			// Only the condition and item rows are redrawn; the header and previews stay as they
			// are.
			UpdateQuestNode();
			UpdateItemNode();
		}

		protected override void RegEvent(bool addListener)
		{
			base.RegEvent(addListener);
			// addListener true registers both handlers and false removes them, so the same method
			// serves both opening and closing.
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.CampsiteBuildingStateChange, OnCampsiteBuildingStateChange, addListener);
			Global.gApp.gMsgDispatcher.RegEvent<int, double, double>(MsgIds.ItemChanged, UpdateCurrencyBarUi, addListener);
		}

		void OnCampsiteBuildingStateChange()
		{
			// Reference comparison: if the manager now holds a different level-up building object
			// than the one shown, the panel closes instead of redrawing.
			if (m_CampsiteMgr.GetCurLvlUpBuildingDto() != m_BuildingDto)
			{
				TouchClose();
				return;
			}
			UpdateAllUi();

		}

		/// <summary>
		/// The item id and values are ignored. Any item change redraws both lists, so the cost
		/// colour and the diamond price stay current. The defaults let the method be called without
		/// arguments.
		/// </summary>
		public void UpdateCurrencyBarUi(int itemId = 0, double oriVal = 0, double curValue = 0)
		{
			UpdateQuestNode();
			UpdateItemNode();
		}

		/// <summary>
		/// Pools item-cost rows cloned from the serialized template m_itemNode.
		/// </summary>
		[Serializable]
		public class RectTransform_CampUpgradeUI_itemNode_Container
		{
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private CampUpgradeUI_itemNode m_itemNode;
            
            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public CampUpgradeUI_itemNode itemNode { get { return m_itemNode; } }



            /// <summary>
            /// Created the first time an instance is cached, so it stays null until then.
            /// </summary>
            private Queue<CampUpgradeUI_itemNode> mCachedInstances;
			public CampUpgradeUI_itemNode GetInstance(bool ignoreSibling = false)
			{
				CampUpgradeUI_itemNode instance = null;

				if (mCachedInstances != null)
				{
					// Discards queued entries whose Unity object has been destroyed. Equals(null)
					// catches those entries, which are not C# null, until a live instance turns up
					// or the queue is empty.
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}

				if (instance == null || instance.Equals(null))
				{
					// When the pool has nothing usable, a new copy of the template is made.
					instance = GameObject.Instantiate(m_itemNode) as CampUpgradeUI_itemNode;
				}

				Transform node = m_itemNode.transform;
				Transform newSlot = instance.transform;
				// Each instance goes under the template's parent with the template's local
				// transform. By default it is placed directly after the template. Because of that,
				// successive calls push earlier instances down: with the template at index 0, the
				// first instance sits at 1 until the second takes 1 and moves it to 2.
				newSlot.SetParent(node.parent);
				newSlot.localPosition = node.localPosition;
				newSlot.localRotation = node.localRotation;
				newSlot.localScale = node.localScale;
				if (!ignoreSibling)
				{
					newSlot.SetSiblingIndex(node.GetSiblingIndex() + 1);
				}
				else
				{
					newSlot.SetAsLastSibling();
				}

				return instance;
			}
			/// <summary>
			/// Returns false for a null or destroyed instance and for one already queued, so an
			/// instance is never pooled twice.
			/// </summary>
			public bool CacheInstance(CampUpgradeUI_itemNode instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}

				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<CampUpgradeUI_itemNode>();
				}

				if (mCachedInstances.Contains(instance))
				{
					return false;
				}

				// Pooled instances are deactivated. This item GetInstance does not reactivate
				// them.
				instance.gameObject.SetActive(false);

				mCachedInstances.Enqueue(instance);

				return true;
			}
			/// <summary>
			/// Also hides the template. It then pools every entry and clears the caller's list,
			/// which the caller has to refill itself.
			/// </summary>
			public void CacheInstanceList(List<CampUpgradeUI_itemNode> instanceList)
			{
				this.gameObject.SetActive(false);
				foreach (var slot in instanceList)
				{
					this.CacheInstance(slot);
				}
				instanceList.Clear();
			}
		}

		/// <summary>
		/// Pools condition rows. It works like the item container, and also activates instances and
		/// records them in mCachedList.
		/// </summary>
		[Serializable]
		public class RectTransform_CampUpgradeUI_questNode_Container
		{
            [SerializeField]
            private GameObject m_GameObject;
            [SerializeField]
            private RectTransform m_rectTransform;
            [SerializeField]
            private CampUpgradeUI_questNode m_questNode;

            public GameObject gameObject { get { return m_GameObject; } }
            public RectTransform rectTransform { get { return m_rectTransform; } }
            public CampUpgradeUI_questNode questNode { get { return m_questNode; } }



            private Queue<CampUpgradeUI_questNode> mCachedInstances;
			/// <summary>
			/// NonSerialized keeps this runtime list out of Unity serialization. Every instance
			/// handed out by GetInstance is added to it.
			/// </summary>
			[NonSerialized] public List<CampUpgradeUI_questNode> mCachedList = new List<CampUpgradeUI_questNode>();
			public CampUpgradeUI_questNode GetInstance(bool ignoreSibling = false)
			{
				CampUpgradeUI_questNode instance = null;

				if (mCachedInstances != null)
				{
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}

				if (instance == null || instance.Equals(null))
				{
					instance = GameObject.Instantiate(m_questNode) as CampUpgradeUI_questNode;
					// InternalInit runs only on freshly cloned rows, not on rows taken from the
					// queue.
					instance.InternalInit();
				}

				Transform node = m_questNode.transform;
				Transform newSlot = instance.transform;
				newSlot.SetParent(node.parent);
				newSlot.localPosition = node.localPosition;
				newSlot.localRotation = node.localRotation;
				newSlot.localScale = node.localScale;
				if (!ignoreSibling)
				{
					newSlot.SetSiblingIndex(node.GetSiblingIndex() + 1);
				}
				else
				{
					newSlot.SetAsLastSibling();
				}

				// Unlike the item container, the instance is activated here before it is returned.
				instance.gameObject.SetActive(true);
				mCachedList.Add(instance);
				return instance;
			}
			public bool CacheInstance(CampUpgradeUI_questNode instance)
			{
				if (instance == null || instance.Equals(null))
				{
					return false;
				}

				if (mCachedInstances == null)
				{
					mCachedInstances = new Queue<CampUpgradeUI_questNode>();
				}

				if (mCachedInstances.Contains(instance))
				{
					return false;
				}

				instance.gameObject.SetActive(false);

				mCachedInstances.Enqueue(instance);

				return true;
			}
			public void CacheInstanceList(List<CampUpgradeUI_questNode> instanceList)
			{
				this.gameObject.SetActive(false);
				foreach (var slot in instanceList)
				{
					this.CacheInstance(slot);
				}
				instanceList.Clear();
			}
			/// <summary>
			/// Same as the list overload, but pools every instance recorded in mCachedList.
			/// </summary>
			public void CacheInstanceList()
			{
				this.gameObject.SetActive(false);
				foreach (var slot in mCachedList)
				{
					this.CacheInstance(slot);
				}
				mCachedList.Clear();
			}
			/// <summary>
			/// Destroys every recorded row after InternalRelease, skipping null entries, then
			/// forgets them. Rows still waiting in the queue are not touched.
			/// </summary>
			public void ReleaseList()
			{
				foreach (var node in mCachedList)
				{
					if (node != null)
					{
						node.InternalRelease();
						GameObject.Destroy(node.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}
	}
}
