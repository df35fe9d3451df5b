/*
 * Runs a panel where the player picks one equipment to rank up, fills its cost slots with matching
 * equipment or prop materials, and sends the fuse request to the equipment manager. Clicks on list
 * items arrive as messages registered in OnRegEvent. The first equipment selected becomes
 * mEquipSelect and brings its cost slots; later equipment or prop selections toggle materials in
 * those slots. Each change refreshes the filter tabs, the preview (selected icon, rank-up target,
 * attack and skill text, cost slots) and the scrolling list, which puts the selection and its
 * matching materials first. mPos (the filter position) and mCostList (the slots) are shared by the
 * tabs, the list queries, the selection checks and the fuse call. The nested container classes
 * pool copies of a template item.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace MELVILIX
{
	/// <summary>
	/// Hooks into the DYBaseUI lifecycle through OnInit, OnRegEvent, OnShow, OnRelease and
	/// OnReleaseList; all selection state lives in the fields below and is reset by OnRelease and
	/// by each rank-up result.
	/// </summary>
	public class EquipmentFuseUI : DYBaseUI
	{
		/// <summary>
		/// Filter position: 0 is the "all" tab and 1 to 5 are the tabs wired in OnInit. It is
		/// passed to GetEquipAll and GetEquipPlan, and it jumps to the selected equipment's
		/// position when a selection is made.
		/// </summary>
		private int mPos;
		/// <summary>
		/// Icon node for the rank-up result. It is created lazily under m_equipitemYnode, reused
		/// while a target exists and released when there is none.
		/// </summary>
		private ItemIconNode mNodeTarget;
		/// <summary>
		/// Icon node for the selected equipment under m_equipitemUnode. Like mNodeTarget, it is
		/// created once and released when the selection is cleared.
		/// </summary>
		private ItemIconNode mNodeSelect;
		/// <summary>
		/// Result of GetAfterRankUp for the selection. It is null when nothing is selected or the
		/// selection is already at max rank, and it is recomputed by each UpdateTargetPreview.
		/// </summary>
		private EquipInfo mEquipTarget;
		/// <summary>
		/// Cost slots for the current selection, replaced on each new selection. A slot whose
		/// GetCostProp is null is empty. ClearMats empties the slots but keeps the list.
		/// </summary>
		private List<EquipCostInfo> mCostList = new List<EquipCostInfo>();
		/// <summary>
		/// Scrolling list of equipment and prop entries. Its rows come from the EquipItem pool
		/// through the factory set in OnInit.
		/// </summary>
		private readonly VirtualList mVirtualList = new VirtualList();
		
		private DataMgr.DYEquipmentMgr mEquipMgr => Global.gApp.gSystemMgr.gEquipMgr;

		[SerializeField] private RectTransform_Button_Image_Container m_btn_all;
		[SerializeField] private RectTransform_Button_Image_Container m_choose_all;
		[SerializeField] private RectTransform_Container m_equip_all_new;
		[SerializeField] private RectTransform_Image_Container m_equip_all_new_equip;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_equip1;
		[SerializeField] private RectTransform_Button_Image_Container m_choose_equip1;
		[SerializeField] private RectTransform_Image_Container m_img_icon_title1;
		[SerializeField] private RectTransform_Container m_equip1_new;
		[SerializeField] private RectTransform_Image_Container m_equip1_new_equip;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_equip2;
		[SerializeField] private RectTransform_Image_Container m_img_icon_title2;
		[SerializeField] private RectTransform_Button_Image_Container m_choose_equip2;
		[SerializeField] private RectTransform_Container m_equip2_new;
		[SerializeField] private RectTransform_Image_Container m_equip2_new_equip;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_equip3;
		[SerializeField] private RectTransform_Image_Container m_img_icon_title3;
		[SerializeField] private RectTransform_Button_Image_Container m_choose_equip3;
		[SerializeField] private RectTransform_Container m_equip3_new;
		[SerializeField] private RectTransform_Image_Container m_equip3_new_equip;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_equip4;
		[SerializeField] private RectTransform_Image_Container m_img_icon_title4;
		[SerializeField] private RectTransform_Button_Image_Container m_choose_equip4;
		[SerializeField] private RectTransform_Container m_equip4_new;
		[SerializeField] private RectTransform_Image_Container m_equip4_new_equip;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_equip5;
		[SerializeField] private RectTransform_Image_Container m_img_icon_title5;
		[SerializeField] private RectTransform_Button_Image_Container m_choose_equip5;
		[SerializeField] private RectTransform_Container m_equip5_new;
		[SerializeField] private RectTransform_Image_Container m_equip5_new_equip;
		[SerializeField] private RectTransform_Button_Image_Container m_Allfuse;
		[SerializeField] private RectTransform_Container m_equipFuseNode;
		[SerializeField] private RectTransform_Button_Container m_ResultNode_e;
		[SerializeField] private RectTransform_Image_Container m_equipitemYnode;
		[SerializeField] private RectTransform_Container m_fx_genghuan;
		[SerializeField] private RectTransform_Container m_needNode_e;
		[SerializeField] private RectTransform_Button_Container m_equipUpNode;
		[SerializeField] private RectTransform_Image_Container m_equipitemUnode;
		[SerializeField] private RectTransform_Container m_fx_rank_up_select;
		[SerializeField] private RectTransform_Image_Container m_equipMaterialNode;
		[SerializeField] private RectTransform_EquipmentFuseUI_equipNeedNode_Container m_equipNeedNode;
		[SerializeField] private RectTransform_Container m_tips;
		[SerializeField] private RectTransform_Image_Container m_equipAttrNode;
		[SerializeField] private RectTransform_Text_Container m_txt_att_equip;
		[SerializeField] private RectTransform_Text_Container m_txt_att_equip_Num;
		[SerializeField] private RectTransform_Image_Container m_img_att_equip_Arrow;
		[SerializeField] private RectTransform_Text_Container m_txt_att_equip_Num_new;
		[SerializeField] private RectTransform_Image_Container m_ESkillNode;
		[SerializeField] private RectTransform_Image_Container m_img_eskillqua;
		[SerializeField] private RectTransform_Text_Container m_txt_eskilltips;
		[SerializeField] private RectTransform_Image_Container m_BagNode;
		[SerializeField] private RectTransform_Container m_Content;
		[SerializeField] private RectTransform_EquipmentFuseUI_EquipItem_Container m_EquipItem;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_back;
		[SerializeField] private RectTransform_Button_Image_Container m_btn_fuse;
		
		/// <summary>
		/// Readable from outside so code holding this panel can see the current target. Only this
		/// class sets it, and null means no target is chosen.
		/// </summary>
		public EquipInfo mEquipSelect { get; private set; }

		protected override void OnInit()
		{
			// Tapping the selected-equipment area clears the whole selection, the same as tapping
			// that equipment again in the list.
			m_equipUpNode.SetOnClick(OnClickRemoveSelect);
			m_btn_all.SetOnClick(() => OnClickFilterTab(0));
			m_btn_equip1.SetOnClick(() => OnClickFilterTab(1));
			m_btn_equip2.SetOnClick(() => OnClickFilterTab(2));
			m_btn_equip3.SetOnClick(() => OnClickFilterTab(3));
			m_btn_equip4.SetOnClick(() => OnClickFilterTab(4));
			m_btn_equip5.SetOnClick(() => OnClickFilterTab(5));
			m_btn_fuse.SetOnClick(OnClickFuse);
			m_Allfuse.SetOnClick(OnClickQuickFuse);
			m_btn_back.SetOnClick(OnClickBack);
			// Both effects stay hidden until OnFuseEquipSelect plays them on a new selection.
			m_fx_genghuan.SetActive(false);
			m_fx_rank_up_select.SetActive(false);
			// Each pooled row gets this panel as mParent; the public mEquipSelect, IsSelectMat and
			// MatchForFuse members are what that reference exposes.
			mVirtualList.Init(EquipItem.rectTransform, () =>
			{
				var instance = EquipItem.GetInstance(true);
				instance.mParent = this;
				return instance;
			});
		}

		/// <summary>
		/// When isReg is true the handlers are registered, and when it is false they are removed. A
		/// general EquipChange message triggers a full UpdateView.
		/// </summary>
		protected override void OnRegEvent(bool isReg)
		{
			RegUIEvent<EquipInfo>(MsgIds.EquipFuseEquipSelect, OnFuseEquipSelect, isReg);
			RegUIEvent<PropInfo>(MsgIds.EquipFuseEquipSelectProp, OnFusePropSelect, isReg);
			RegUIEvent<EquipInfo>(MsgIds.EquipmentRankUp, OnEquipRankUp, isReg);
			RegUIEvent<List<EquipInfo>>(MsgIds.EquipmentAutoRankUp, OnEquipAutoRankUp, isReg);
			RegUIEvent(MsgIds.EquipChange, UpdateView, isReg);
		}

		/// <summary>
		/// Every show starts on the "all" tab. The selection is not touched here; OnRelease is what
		/// clears it.
		/// </summary>
		public override void OnShow(IEventArgs a)
		{
			mPos = 0;
			UpdateView();
		}

		/// <summary>
		/// Drops the list, the target and the slot contents so the next opening starts with nothing
		/// selected.
		/// </summary>
		protected override void OnRelease()
		{
			mVirtualList.Release();
			mEquipSelect = null;
			mEquipTarget = null;
			ClearMats();
		}

		#region 面板信息更新

		/// <summary>
		/// Rebuilds the preview, then the tabs, then the list with the normal ordering. It is used
		/// whenever the selection is absent or has just been cleared.
		/// </summary>
		private void UpdateView()
		{
			UpdateFusePreview();
			UpdateFilterTab();
			UpdateEquipListNormal();
		}

		/// <summary>
		/// Lists all equipment at mPos in the default main order, followed by the prop materials
		/// returned for the same position.
		/// </summary>
		private void UpdateEquipListNormal()
		{
			var equipAll = mEquipMgr.GetEquipAll(mPos, SortFunc.EquipMainDefault);
			var matAll = mEquipMgr.GetEquipPlan(mPos, SortFunc.PropFuseDefault, true);
			UpdateEquipList(equipAll, matAll);
		}

		/// <summary>
		/// Lists by the selected equipment's own position and in the selection sort order rather
		/// than by mPos. The final fuse button visibility is set here, after UpdateFilterTab, so
		/// the button appears only when every slot is filled.
		/// </summary>
		private void UpdateEquipListFuse(EquipInfo equipInfo)
		{
			var equipAll = mEquipMgr.GetEquipAll(equipInfo.GetPos(), SortFunc.EquipFuseOnEquipSelect);
			var matAll = mEquipMgr.GetEquipPlan(equipInfo.GetPos(), SortFunc.PropFuseDefault, true);
			UpdateEquipList(equipAll, matAll);
			//更新升级按钮状态
			m_btn_fuse.SetActive(mEquipSelect != null && IsCostMatFull());
		}

		/// <summary>
		/// With a selection, the entries are ordered as the selected equipment, props it accepts,
		/// equipment it accepts, the remaining equipment and the remaining props. For example, with
		/// selection guid 7, equipment [3,7,9] where 9 matches, and props [A,B] where B matches,
		/// the result is [7,B,9,3,A]. Equipment and prop guids go in separate sets, so an equipment
		/// and a prop with equal guids do not hide each other.
		/// </summary>
		private void UpdateEquipList(List<EquipInfo> equipAll, List<PropInfo> matAll)
		{
			// Sends every row handed out so far back to the pool and hides the template before the
			// virtual list requests rows again.
			EquipItem.CacheInstanceList();
			var equipGuidSet = new HashSet<int>();
			var propGuidSet = new HashSet<int>();
			var dataList = new List<IVirtualElementData>();
			if (mEquipSelect != null)
			{
				foreach (var info in equipAll)
				{
					// The accepting checks here and below use EquipInfo.MatchForFuse on the
					// selection, not the panel methods of the same name.
					if (mEquipSelect != null && info.GetGuid() == mEquipSelect.GetGuid())
					{
						dataList.Add(info);
						equipGuidSet.Add(info.GetGuid());
					}
				}
				foreach (var info in matAll)
				{
					if (mEquipSelect.MatchForFuse(info))
					{
						dataList.Add(info);
						propGuidSet.Add(info.GetGuid());
					}
				}
				foreach (var info in equipAll)
				{
					if (mEquipSelect.MatchForFuse(info))
					{
						dataList.Add(info);
						equipGuidSet.Add(info.GetGuid());
					}
				}
				foreach (var info in equipAll)
				{
					if (!equipGuidSet.Contains(info.GetGuid()))
					{
						dataList.Add(info);
					}
				}
				foreach (var info in matAll)
				{
					if (!propGuidSet.Contains(info.GetGuid()))
					{
						dataList.Add(info);
					}
				}
			}
			else
			{
				dataList.AddRange(equipAll);
				dataList.AddRange(matAll);
			}
			mVirtualList.UpdateList(dataList);
		}

		/// <summary>
		/// Returns true when any slot already holds an item with this equipment's guid. Empty slots
		/// are skipped.
		/// </summary>
		public bool IsSelectMat(EquipInfo equipInfo)
		{
			foreach (var item in mCostList)
			{
				var info = item.GetCostProp();
				if (info != null && info.GetGuid() == equipInfo.GetGuid())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// For props, both the item id and the guid must equal those of a slot's content.
		/// </summary>
		public bool IsSelectMat(PropInfo propInfo)
		{
			foreach (var item in mCostList)
			{
				var info = item.GetCostProp();
				if (info != null && info.GetItemId() == propInfo.GetItemId() && info.GetGuid() == propInfo.GetGuid())
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Asks only the empty slots, so a material that fits a slot already filled counts as a
		/// match only if another empty slot also accepts it. Once every slot is full, this returns
		/// false for any input.
		/// </summary>
		public bool MatchForFuse(EquipInfo matEquipInfo)
		{
			foreach (var info in mCostList)
			{
				if (info.GetCostProp() == null && info.MatchEquip(matEquipInfo))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// This is the prop version of the empty-slot check and follows the same rule using
		/// MatchProp.
		/// </summary>
		public bool MatchForFuse(PropInfo propInfo)
		{
			foreach (var info in mCostList)
			{
				if (info.GetCostProp() == null && info.MatchProp(propInfo))
				{
					return true;
				}
			}
			return false;
		}

		#endregion

		#region 界面交互逻辑

		/// <summary>
		/// The request is sent only when no slot is empty. The button that calls this is shown only
		/// in that state, as set by UpdateEquipListFuse.
		/// </summary>
		private void OnClickFuse()
		{
			if (IsCostMatFull())
			{
				mEquipMgr.FuseBySelect(mEquipSelect, mCostList);
			}
		}

		/// <summary>
		/// Quick fuse is refused while a target is selected; UpdateFilterTab also grays the button
		/// in that case. When the manager reports nothing to quick-fuse, it shows the tip instead.
		/// </summary>
		private void OnClickQuickFuse()
		{
			if (mEquipSelect != null)
			{
				return;
			}
			if (!mEquipMgr.HasQuickFuseEquip())
			{ //材料不足Tips
				UiTools.Tips(3123);
				return;
			}
			mEquipMgr.QuickFuse();
		}

		/// <summary>
		/// Closes this panel and opens the main equipment panel in its place.
		/// </summary>
		private void OnClickBack()
		{
			TouchClose();
			Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentUI);
		}
		
		/// <summary>
		/// Clicking the current tab does nothing. With a selection, switching tabs drops the
		/// selection and its slot contents, and ResetFusePreview relists at the new mPos. Without a
		/// selection, the panel does a full refresh.
		/// </summary>
		private void OnClickFilterTab(int pos)
		{
			if (mPos == pos)
				return;
			mPos = pos;
			if (mEquipSelect != null)
			{
				ResetFusePreview();
				UpdateFilterTab();
				return;
			}
			UpdateView();
		}

		private void OnClickRemoveSelect()
		{
			ResetFusePreview();
		}

		/// <summary>
		/// The selection is set to null before the refreshes so that they all draw the unselected
		/// state. The fuse button is hidden through UpdateFilterTab, because mEquipSelect is now
		/// null.
		/// </summary>
		private void ResetFusePreview()
		{
			mEquipSelect = null;
			ClearMats();
			UpdateFilterTab();
			UpdateFusePreview();
			UpdateEquipListNormal();
		}

		/// <summary>
		/// The selection and slots are cleared first so that the refreshed list uses the normal
		/// ordering, and then the single result popup opens with the ranked-up equipment.
		/// </summary>
		private void OnEquipRankUp(EquipInfo equipInfo)
		{
			mEquipSelect = null;
			ClearMats();
			UpdateView();
			//改为换场弹窗
			Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentFuseResult, equipInfo);
		}

		/// <summary>
		/// This is the same reset as a single rank-up, but the popup receives the whole list of
		/// results from the automatic rank-up.
		/// </summary>
		private void OnEquipAutoRankUp(List<EquipInfo> result)
		{
			mEquipSelect = null;
			ClearMats();
			UpdateView();
			//改为换场弹窗
			Global.gApp.gUiMgr.OpenUI(DYUICfg.EquipmentFuseResultMulti, result);
		}

		/// <summary>
		/// Empties each slot in place. The list object stays until the next selection replaces it.
		/// </summary>
		private void ClearMats()
		{
			foreach (var item in mCostList)
			{
				item.ClearCostProp();
			}
		}

		/// <summary>
		/// Returns false at the first empty slot. An empty mCostList counts as full.
		/// </summary>
		private bool IsCostMatFull()
		{
			foreach (var item in mCostList)
			{
				if (item.GetCostProp() == null)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// The first equipment click chooses the target, and its position becomes the active tab.
		/// After that, clicking the target again clears everything. Clicking an equipment already
		/// in a slot removes it. Otherwise, the equipment goes into the first slot that accepts it,
		/// and if no slot accepts it nothing changes but the views still refresh. For example, with
		/// slots [empty, empty], clicking A (which fits the first slot) fills it, and clicking A
		/// again empties it.
		/// </summary>
		private void OnFuseEquipSelect(EquipInfo equipInfo)
		{
			if (mEquipSelect == null)
			{
				mEquipSelect = equipInfo;
				// The new target's cost slots replace the previous list entirely; the old slot
				// objects are not cleared here.
				mCostList = mEquipSelect.GetFuseCostList(0);
				mPos = equipInfo.GetPos();
				UpdateFilterTab();
				// The swap and selection effects play only when the target changes from none to
				// one, not for material clicks.
				UiTools.PlayEffect(m_fx_genghuan.gameObject);
				UiTools.PlayEffect(m_fx_rank_up_select.gameObject);
			}
			else
			{
				//当前界面装备为养成材料，只能点击目标装备取消选中
				if (TryRemoveSelect(equipInfo))
				{
					return;
				}
				//是否是装备材料，撤销
				if (!TryRemoveMatByEquip(equipInfo))
				{
					//如果此时已经选中了装备养成材料，该选定是否是装备养成材料
					TryAddMatByEquip(equipInfo);
				}
			}
			// These refreshes run after every branch except the early return, which has already
			// refreshed through ResetFusePreview.
			UpdateFilterTab();
			UpdateFusePreview();
			UpdateEquipListFuse(mEquipSelect);
		}

		/// <summary>
		/// This requires mEquipSelect to be non-null. The guid comparison decides whether the click
		/// refers to the target itself.
		/// </summary>
		private bool TryRemoveSelect(EquipInfo equipInfo)
		{
			if (equipInfo.GetGuid() == mEquipSelect.GetGuid())
			{
				ResetFusePreview();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Stops at the first slot that reports a removal, so one click frees at most one slot.
		/// </summary>
		private bool TryRemoveMatByEquip(EquipInfo equipInfo)
		{
			foreach (var item in mCostList)
			{
				if (item.TryDelCostEquip(equipInfo))
				{
					return true;
				}
			}
			return false;
		}

		private bool TryRemoveMatByProp(PropInfo propInfo)
		{
			foreach (var item in mCostList)
			{
				if (item.TryDelCostProp(propInfo))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The order of mCostList decides which slot wins when several accept the same equipment;
		/// only the first accepting slot is filled.
		/// </summary>
		private void TryAddMatByEquip(EquipInfo equipInfo)
		{
			foreach (var item in mCostList)
			{
				if (item.TrySetCostEquip(equipInfo))
				{
					return;
				}
			}
		}

		/// <summary>
		/// This is the prop version of the add step, where the first slot whose TrySetCostProp
		/// succeeds takes the prop.
		/// </summary>
		private void TryAddMatByProp(PropInfo propInfo)
		{
			foreach (var item in mCostList)
			{
				if (item.TrySetCostProp(propInfo))
				{
					return;
				}
			}
		}

		/// <summary>
		/// Props can only be materials, so clicks on them are ignored until a target is selected.
		/// Like equipment, a prop click removes the prop if it is already in a slot and adds it
		/// otherwise.
		/// </summary>
		private void OnFusePropSelect(PropInfo propInfo)
		{
			if (mEquipSelect != null)
			{
				if (!TryRemoveMatByProp(propInfo))
				{
					TryAddMatByProp(propInfo);
				}
				UpdateEquipListFuse(mEquipSelect);
				UpdateFusePreview();
			}
		}

		#endregion

		#region 界面显示逻辑

		/// <summary>
		/// Highlights exactly the tab matching mPos and shows a marker on each of tabs 1 to 5 for
		/// which HasFuseEquipByPos is true. The "all" tab shows a marker if any of those five do.
		/// </summary>
		private void UpdateFilterTab()
		{
			m_choose_all.SetActive(mPos == 0);
			m_choose_equip1.SetActive(mPos == 1);
			m_choose_equip2.SetActive(mPos == 2);
			m_choose_equip3.SetActive(mPos == 3);
			m_choose_equip4.SetActive(mPos == 4);
			m_choose_equip5.SetActive(mPos == 5);
			var flag1 = mEquipMgr.HasFuseEquipByPos(1);
			m_equip1_new.SetActive(flag1);
			var flag2 = mEquipMgr.HasFuseEquipByPos(2);
			m_equip2_new.SetActive(flag2);
			var flag3 = mEquipMgr.HasFuseEquipByPos(3);
			m_equip3_new.SetActive(flag3);
			var flag4 = mEquipMgr.HasFuseEquipByPos(4);
			m_equip4_new.SetActive(flag4);
			var flag5 = mEquipMgr.HasFuseEquipByPos(5);
			m_equip5_new.SetActive(flag5);
			m_equip_all_new.SetActive(flag1 | flag2 | flag3 | flag4 | flag5);
			// Quick fuse is grayed when a target is selected or when the manager reports nothing
			// available, which matches the checks in OnClickQuickFuse.
			m_Allfuse.image.SetGray(mEquipSelect != null || !mEquipMgr.HasQuickFuseEquip());
			//升级按钮状态
			m_btn_fuse.SetActive(mEquipSelect != null);
		}

		/// <summary>
		/// Shows the selected equipment at 1.6 times scale. The hint node is visible only with no
		/// selection, and the material area only with one. It then refreshes the target preview and
		/// the slots in that order.
		/// </summary>
		private void UpdateFusePreview()
		{
			var showPreview = mEquipSelect != null;
			if (showPreview)
			{
				if (mNodeSelect == null)
					mNodeSelect = DYUIResCfg.GetItemIconNode(m_equipitemUnode.rectTransform);
				mNodeSelect.transform.localScale = Vector3.one * 1.6f;
				ViewHelper.UpdateEquipIcon(mNodeSelect, mEquipSelect);
			}
			else if (mNodeSelect)
			{
				mNodeSelect.ReleaseNode();
				mNodeSelect = null;
			}
			m_tips.SetActive(!showPreview);
			m_equipMaterialNode.SetActive(showPreview);
			//更新属性提升预览
			UpdateTargetPreview();
			UpdateMats();
		}

		/// <summary>
		/// Shows the attack of the selection and of the target. The skill node is shown only when
		/// the target passes IsRanBase and has a skill for its rank; every other path ends by
		/// hiding it.
		/// </summary>
		private void UpdateRankUpChange()
		{
			m_equipAttrNode.SetActive(mEquipSelect != null);
			if (mEquipSelect != null)
			{
				m_txt_att_equip_Num.SetText(mEquipSelect.GetBaseAtkInt());
			}
			if (mEquipTarget != null)
			{
				m_txt_att_equip_Num_new.SetText(mEquipTarget.GetBaseAtkInt());
				if (mEquipTarget.IsRanBase())
				{
					var skill = mEquipTarget.GetSkillInfo(mEquipTarget.GetRank());
					if (skill != null)
					{
						m_ESkillNode.SetActive(true);
						m_img_eskillqua.SetSprite(LoadSprite(skill.GetQualityIcon()));
						m_txt_eskilltips.SetText(skill.GetSkillDesc());
						return;
					}
				}
				else
				{
					m_ESkillNode.SetActive(false);
				}
			}
			m_ESkillNode.SetActive(false);
		}

		/// <summary>
		/// Must run before UpdateRankUpChange because that method reads mEquipTarget, which is why
		/// it calls it last. When the selection is at max rank, the target stays null and its icon
		/// is released.
		/// </summary>
		private void UpdateTargetPreview()
		{
			mEquipTarget = null;
			if (mEquipSelect != null && !mEquipSelect.IsRankMax())
			{
				mEquipTarget = mEquipSelect.GetAfterRankUp();
				if (mNodeTarget == null)
					mNodeTarget = DYUIResCfg.GetItemIconNode(m_equipitemYnode.rectTransform);
				mNodeTarget.transform.localScale = Vector3.one * 1.6f;
				ViewHelper.UpdateEquipIcon(mNodeTarget, mEquipTarget);
			}
			else if (mNodeTarget)
			{
				mNodeTarget.ReleaseNode();
				mNodeTarget = null;
			}
			UpdateRankUpChange();
		}

		/// <summary>
		/// Returns the previous slot nodes to the pool, then shows one node per cost entry in
		/// mCostList order. Without a selection, no slot nodes remain visible.
		/// </summary>
		private void UpdateMats()
		{
			equipNeedNode.CacheInstanceList();
			if (mEquipSelect != null)
			{
				var index = 0;
				foreach (var info in mCostList)
				{
					var item = equipNeedNode.GetInstance(true);
					item.OnShow(info);
					index++;
				}
			}
		}
		#endregion
		
		#region UI脚本不要动
		
		public RectTransform_Button_Image_Container btn_all => m_btn_all;
		public RectTransform_Button_Image_Container choose_all => m_choose_all;
		public RectTransform_Container equip_all_new => m_equip_all_new;
		public RectTransform_Image_Container equip_all_new_equip => m_equip_all_new_equip;
		public RectTransform_Button_Image_Container btn_equip1 => m_btn_equip1;
		public RectTransform_Button_Image_Container choose_equip1 => m_choose_equip1;
		public RectTransform_Image_Container img_icon_title1 => m_img_icon_title1;
		public RectTransform_Container equip1_new => m_equip1_new;
		public RectTransform_Image_Container equip1_new_equip => m_equip1_new_equip;
		public RectTransform_Button_Image_Container btn_equip2 => m_btn_equip2;
		public RectTransform_Image_Container img_icon_title2 => m_img_icon_title2;
		public RectTransform_Button_Image_Container choose_equip2 => m_choose_equip2;
		public RectTransform_Container equip2_new => m_equip2_new;
		public RectTransform_Image_Container equip2_new_equip => m_equip2_new_equip;
		public RectTransform_Button_Image_Container btn_equip3 => m_btn_equip3;
		public RectTransform_Image_Container img_icon_title3 => m_img_icon_title3;
		public RectTransform_Button_Image_Container choose_equip3 => m_choose_equip3;
		public RectTransform_Container equip3_new => m_equip3_new;
		public RectTransform_Image_Container equip3_new_equip => m_equip3_new_equip;
		public RectTransform_Button_Image_Container btn_equip4 => m_btn_equip4;
		public RectTransform_Image_Container img_icon_title4 => m_img_icon_title4;
		public RectTransform_Button_Image_Container choose_equip4 => m_choose_equip4;
		public RectTransform_Container equip4_new => m_equip4_new;
		public RectTransform_Image_Container equip4_new_equip => m_equip4_new_equip;
		public RectTransform_Button_Image_Container btn_equip5 => m_btn_equip5;
		public RectTransform_Image_Container img_icon_title5 => m_img_icon_title5;
		public RectTransform_Button_Image_Container choose_equip5 => m_choose_equip5;
		public RectTransform_Container equip5_new => m_equip5_new;
		public RectTransform_Image_Container equip5_new_equip => m_equip5_new_equip;
		public RectTransform_Button_Image_Container Allfuse => m_Allfuse;
		public RectTransform_Container equipFuseNode => m_equipFuseNode;
		public RectTransform_Button_Container ResultNode_e => m_ResultNode_e;
		public RectTransform_Image_Container equipitemYnode => m_equipitemYnode;
		public RectTransform_Container fx_genghuan => m_fx_genghuan;
		public RectTransform_Container needNode_e => m_needNode_e;
		public RectTransform_Button_Container equipUpNode => m_equipUpNode;
		public RectTransform_Image_Container equipitemUnode => m_equipitemUnode;
		public RectTransform_Container fx_rank_up_select => m_fx_rank_up_select;
		public RectTransform_Image_Container equipMaterialNode => m_equipMaterialNode;
		public RectTransform_EquipmentFuseUI_equipNeedNode_Container equipNeedNode => m_equipNeedNode;
		public RectTransform_Container tips => m_tips;
		public RectTransform_Image_Container equipAttrNode => m_equipAttrNode;
		public RectTransform_Text_Container txt_att_equip => m_txt_att_equip;
		public RectTransform_Text_Container txt_att_equip_Num => m_txt_att_equip_Num;
		public RectTransform_Image_Container img_att_equip_Arrow => m_img_att_equip_Arrow;
		public RectTransform_Text_Container txt_att_equip_Num_new => m_txt_att_equip_Num_new;
		public RectTransform_Image_Container ESkillNode => m_ESkillNode;
		public RectTransform_Image_Container img_eskillqua => m_img_eskillqua;
		public RectTransform_Text_Container txt_eskilltips => m_txt_eskilltips;
		public RectTransform_Image_Container BagNode => m_BagNode;
		public RectTransform_Container Content => m_Content;
		public RectTransform_EquipmentFuseUI_EquipItem_Container EquipItem => m_EquipItem;
		public RectTransform_Button_Image_Container btn_back => m_btn_back;
		public RectTransform_Button_Image_Container btn_fuse => m_btn_fuse;

		/// <summary>
		/// Destroys the handed-out rows of both pools when the panel releases its lists.
		/// </summary>
		protected override void OnReleaseList()
		{
			EquipItem.ReleaseList();
			equipNeedNode.ReleaseList();
		}
		
		/// <summary>
		/// Pools copies of a scene template. mCachedList holds the copies currently handed out, and
		/// mCachedInstances holds hidden copies that wait for reuse.
		/// </summary>
		[Serializable]
		public class RectTransform_EquipmentFuseUI_EquipItem_Container
		{
			[SerializeField] private GameObject m_GameObject;
			[SerializeField] private RectTransform m_rectTransform;
			[SerializeField] private EquipmentFuseUI_EquipItem m_EquipItem;
			private Queue<EquipmentFuseUI_EquipItem> mCachedInstances;
 			[NonSerialized] public List<EquipmentFuseUI_EquipItem> mCachedList = new List<EquipmentFuseUI_EquipItem>();

 			public GameObject gameObject => m_GameObject;
 			public RectTransform rectTransform => m_rectTransform;
			public EquipmentFuseUI_EquipItem EquipItem => m_EquipItem;

			/// <summary>
			/// Reuses a queued copy, skipping any whose object was destroyed while it waited, or
			/// instantiates and initializes a new one. The copy takes the template's parent and
			/// local transform. It is placed right after the template, or last among its siblings
			/// when ignoreSibling is true, which is the case for the virtual list rows.
			/// </summary>
			public EquipmentFuseUI_EquipItem GetInstance(bool ignoreSibling = false)
			{
				var instance = default(EquipmentFuseUI_EquipItem);
				if (mCachedInstances != null)
				{
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					instance = GameObject.Instantiate(m_EquipItem);
					instance.InternalInit();
				}
				var src = m_EquipItem.transform;
				var dst = instance.transform;
				dst.SetParent(src.parent);
				dst.localPosition = src.localPosition;
				dst.localRotation = src.localRotation;
				dst.localScale = src.localScale;
				if (!ignoreSibling)
					dst.SetSiblingIndex(src.GetSiblingIndex()+1);
				else
					dst.SetAsLastSibling();
				instance.gameObject.SetActive(true);
				mCachedList.Add(instance);
				return instance;
			}

			/// <summary>
			/// Rejects null or destroyed instances and instances already queued, so pooling the
			/// same copy twice has no effect. The queue is created on first use.
			/// </summary>
			public bool CacheInstance(EquipmentFuseUI_EquipItem instance)
			{
				if (instance == null || instance.Equals(null))
					return false;
				mCachedInstances ??= new Queue<EquipmentFuseUI_EquipItem>();
				if (mCachedInstances.Contains(instance))
					return false;
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			/// <summary>
			/// Hides the template and pools every instance in the given list, then clears that
			/// list.
			/// </summary>
			public void CacheInstanceList(List<EquipmentFuseUI_EquipItem> instanceList)
			{
				this.gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}

			/// <summary>
			/// Pools every copy handed out so far. After this call, callers must treat earlier
			/// instances as inactive because GetInstance may return them again.
			/// </summary>
			public void CacheInstanceList()
			{
				this.gameObject.SetActive(false);
				foreach (var item in mCachedList)
				{
					CacheInstance(item);
				}
				mCachedList.Clear();
			}

			/// <summary>
			/// Calls InternalRelease on each handed-out copy and destroys it. Copies waiting in
			/// mCachedInstances are left as they are.
			/// </summary>
			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					if (item != null)
					{
						item.InternalRelease();
						GameObject.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}

		/// <summary>
		/// This is the same pooling scheme for the cost-slot nodes that UpdateMats rebuilds on each
		/// preview refresh.
		/// </summary>
		[Serializable]
		public class RectTransform_EquipmentFuseUI_equipNeedNode_Container
		{
			[SerializeField] private GameObject m_GameObject;
			[SerializeField] private RectTransform m_rectTransform;
			[SerializeField] private EquipmentFuseUI_equipNeedNode m_equipNeedNode;
			private Queue<EquipmentFuseUI_equipNeedNode> mCachedInstances;
 			[NonSerialized] public List<EquipmentFuseUI_equipNeedNode> mCachedList = new List<EquipmentFuseUI_equipNeedNode>();

 			public GameObject gameObject => m_GameObject;
 			public RectTransform rectTransform => m_rectTransform;
			public EquipmentFuseUI_equipNeedNode equipNeedNode => m_equipNeedNode;

			public EquipmentFuseUI_equipNeedNode GetInstance(bool ignoreSibling = false)
			{
				var instance = default(EquipmentFuseUI_equipNeedNode);
				if (mCachedInstances != null)
				{
					while ((instance == null || instance.Equals(null)) && mCachedInstances.Count > 0)
					{
						instance = mCachedInstances.Dequeue();
					}
				}
				if (instance == null || instance.Equals(null))
				{
					instance = GameObject.Instantiate(m_equipNeedNode);
					instance.InternalInit();
				}
				var src = m_equipNeedNode.transform;
				var dst = instance.transform;
				dst.SetParent(src.parent);
				dst.localPosition = src.localPosition;
				dst.localRotation = src.localRotation;
				dst.localScale = src.localScale;
				if (!ignoreSibling)
					dst.SetSiblingIndex(src.GetSiblingIndex()+1);
				else
					dst.SetAsLastSibling();
				instance.gameObject.SetActive(true);
				mCachedList.Add(instance);
				return instance;
			}

			public bool CacheInstance(EquipmentFuseUI_equipNeedNode instance)
			{
				if (instance == null || instance.Equals(null))
					return false;
				mCachedInstances ??= new Queue<EquipmentFuseUI_equipNeedNode>();
				if (mCachedInstances.Contains(instance))
					return false;
				instance.gameObject.SetActive(false);
				mCachedInstances.Enqueue(instance);
				return true;
			}

			public void CacheInstanceList(List<EquipmentFuseUI_equipNeedNode> instanceList)
			{
				this.gameObject.SetActive(false);
				foreach (var item in instanceList)
				{
					CacheInstance(item);
				}
				instanceList.Clear();
			}

			public void CacheInstanceList()
			{
				this.gameObject.SetActive(false);
				foreach (var item in mCachedList)
				{
					CacheInstance(item);
				}
				mCachedList.Clear();
			}

			public void ReleaseList()
			{
				foreach (var item in mCachedList)
				{
					if (item != null)
					{
						item.InternalRelease();
						GameObject.Destroy(item.gameObject);
					}
				}
				mCachedList.Clear();
			}
		}
		#endregion
	}
}
