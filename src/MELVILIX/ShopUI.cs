/*
 * Builds a shop window whose scroll content is made of section nodes, some only when their feature
 * or activity is open, and lets callers scroll to a section by type. InitNode instantiates the
 * nodes in display order and records each section type's child index in m_ShopPageUICfg. InitUI
 * initialises every node that exists and rebuilds the layouts, then the guide coroutine may scroll
 * to a draw section and attach tutorial guides. Handlers registered or removed through RegEvent
 * forward purchase, ticket, daily-refresh and pool changes to the matching node. Any node field
 * may be null, so each forward checks it first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MELVILIX.DataMgr;
using UnityEngine;
using UnityEngine.UI;

namespace MELVILIX
{
	public class ShopUI : DYBaseUI
	{
		[Serializable]
		public class RectTransform_Container
		{
			[SerializeField] GameObject m_GameObject;
			public GameObject gameObject { get { return m_GameObject; } }
			[SerializeField] RectTransform m_rectTransform;
			public RectTransform rectTransform { get { return m_rectTransform; } }
		}

		private DailyShopNode m_DailyShopNode;
		private DiamondSaleNode m_DiamondSaleNode;
		private GoldShopNode m_GoldShopNode;
		private WeaponChipNode m_WeaponChipNode;
		private EquipDrawNode m_EquipDrawNode;
		private PassGiftNode m_PassGiftNode;
		private EquipUpPoolNode m_EquipUpPoolNode;
		private RobotUpPoolNode m_RobotUpPoolNode;

		public override void Init(string name, WndUICfg info)
		{
			// The counter and the page map are reset before InitNode fills them, and the nodes are
			// built before base.Init runs.
			m_NodeCount = 0;
			m_ShopPageUICfg = new Dictionary<int, int>();
			InitNode();
			InitUI();
			base.Init(name, info);
			StartCoroutine(TryAddGuid());
			ChangeLanguage();
		}

		protected override void InitOnceInfo()
		{
			base.InitOnceInfo();
			m_PassGiftNode?.InitOnce();
			m_DailyShopNode?.InitOnce();
			m_WeaponChipNode?.InitOnce();
			m_EquipDrawNode?.InitOnce();
			m_DiamondSaleNode?.InitOnce();
			m_GoldShopNode?.InitOnce();
			m_EquipUpPoolNode?.InitOnce();
			m_RobotUpPoolNode?.InitOnce();
		}

		private void InitNode()
		{
			// The optional sections come first, in the order pass gift, robot pool, equip pool,
			// equip draw, each only when its check passes. The index stored for a type therefore
			// depends on which earlier sections exist: with only the equip pool and equip draw
			// open, types 7, 2, 1, 5, 3 and 4 get indices 0 to 5.
			if (Global.gApp.gSystemMgr.gPassGiftMgr.GetLocalData().TriggerGift.Count > 0)
			{
				GameObject obj = Global.gApp.gResMgr.InstantiateObj(m_UIPath + "PassGiftNode", m_Cntentnt.rectTransform);
				m_PassGiftNode = obj.GetComponent<PassGiftNode>();
				AddShopPageUICfg(6);
			}
			if (Global.gApp.gSystemMgr.gActivityRobotPoolMgr.CheckOpen())
			{
				GameObject obj2 = Global.gApp.gResMgr.InstantiateObj(m_UIUpPoolPath + "RobotUpPoolNode", m_Cntentnt.rectTransform);
				m_RobotUpPoolNode = obj2.GetComponent<RobotUpPoolNode>();
				AddShopPageUICfg(8);
			}
			if (Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(21))
			{
				GameObject obj3 = Global.gApp.gResMgr.InstantiateObj(m_UIUpPoolPath + "EquipUpPoolNode", m_Cntentnt.rectTransform);
				m_EquipUpPoolNode = obj3.GetComponent<EquipUpPoolNode>();
				AddShopPageUICfg(7);
			}
			if (DYUnlockSystemUtils.IsUnlockSystem(401))
			{
				GameObject obj4 = Global.gApp.gResMgr.InstantiateObj(m_UIPath + "EquipDrawNode", m_Cntentnt.rectTransform);
				m_EquipDrawNode = obj4.GetComponent<EquipDrawNode>();
				AddShopPageUICfg(2);
			}
			// The weapon chip, daily, diamond and gold sections are always created.
			GameObject obj5 = Global.gApp.gResMgr.InstantiateObj(m_UIPath + "WeaponChipNode", m_Cntentnt.rectTransform);
			m_WeaponChipNode = obj5.GetComponent<WeaponChipNode>();
			AddShopPageUICfg(1);
			UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(m_Cntentnt.rectTransform);
			GameObject obj6 = Global.gApp.gResMgr.InstantiateObj(m_UIPath + "DailyShopNode", m_Cntentnt.rectTransform);
			m_DailyShopNode = obj6.GetComponent<DailyShopNode>();
			AddShopPageUICfg(5);
			GameObject obj7 = Global.gApp.gResMgr.InstantiateObj(m_UIPath + "DiamondSaleNode", m_Cntentnt.rectTransform);
			m_DiamondSaleNode = obj7.GetComponent<DiamondSaleNode>();
			AddShopPageUICfg(3);
			GameObject obj8 = Global.gApp.gResMgr.InstantiateObj(m_UIPath + "GoldShopNode", m_Cntentnt.rectTransform);
			m_GoldShopNode = obj8.GetComponent<GoldShopNode>();
			AddShopPageUICfg(4);
			UnityEngine.UI.LayoutRebuilder.ForceRebuildLayoutImmediate(m_Cntentnt.rectTransform);
		}

		private void AddShopPageUICfg(int shopUIType)
		{
			// Dictionary.Add throws on a duplicate key, but each type is added once per Init and
			// the map is recreated each time.
			m_ShopPageUICfg.Add(shopUIType, m_NodeCount);
			m_NodeCount++;
		}

		private void InitUI()
		{
			m_PassGiftNode?.InitUI();
			m_DailyShopNode?.InitUI();
			m_WeaponChipNode?.InitUI();
			m_EquipDrawNode?.InitUI();
			m_DiamondSaleNode?.InitUI();
			m_GoldShopNode?.InitUI();
			m_EquipUpPoolNode?.InitUI();
			m_RobotUpPoolNode?.InitUI();
			// Each layout group in the content is rebuilt at once, so the node sizes are current
			// before any scrolling.
			LayoutGroup[] componentsInChildren = m_Cntentnt.gameObject.GetComponentsInChildren<LayoutGroup>();
			foreach (LayoutGroup layoutGroup in componentsInChildren)
			{
				LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.rectTransform());
			}
		}

		private IEnumerator TryAddGuid()
		{
			DYGuidType curGuidType = Global.gApp.gSystemMgr.gGuideMgr.GetCurGuidType();
			// An active equip-draw or weapon-draw guide scrolls to section type 2 or 1.
			if (curGuidType == DYGuidType.EquipDraw)
			{
				StartPage(2);
			}
			else if (curGuidType == DYGuidType.WeaponDraw)
			{
				StartPage(1);
			}
			// Both draw guides are removed now and attached again only after the 0.25 s wait.
			Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.WeaponDraw, 3);
			Global.gApp.gSystemMgr.gGuideMgr.RemoveGuide(DYGuidType.EquipDraw, 1);
			yield return new WaitForSeconds(0.25f);
			// If a draw section was not created, its guide is force-ended instead of attached.
			if (m_WeaponChipNode != null)
			{
				Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.WeaponDraw, m_WeaponChipNode.onceDrawNode.rectTransform, 4);
			}
			else
			{
				Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.WeaponDraw);
			}
			if (m_EquipDrawNode != null)
			{
				Global.gApp.gSystemMgr.gGuideMgr.AddGuide(DYGuidType.EquipDraw, m_EquipDrawNode.onceDrawNode.rectTransform, 2);
			}
			else
			{
				Global.gApp.gSystemMgr.gGuideMgr.ForceEndGuid(DYGuidType.EquipDraw);
			}
		}

		private IEnumerator Page(int type)
		{
			ScrollRect scrollRect = m_saleNode.rectTransform.GetComponent<ScrollRect>();
			// A type with no section does nothing. Otherwise the layouts are rebuilt and one end
			// of frame is awaited before the content is positioned.
			if (m_ShopPageUICfg.ContainsKey(type))
			{
				LayoutGroup[] componentsInChildren = m_Cntentnt.gameObject.GetComponentsInChildren<LayoutGroup>();
				foreach (LayoutGroup layoutGroup in componentsInChildren)
				{
					LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.rectTransform());
				}
				yield return new WaitForEndOfFrame();
				ScrollViewNormalizedPosition(scrollRect, m_ShopPageUICfg[type]);
			}
		}

		private void OnPassGiftPurchasedSucceed(int payId)
		{
			m_PassGiftNode?.OnPurchasedSucceed(payId);
		}

		private void OnBuyDiamondSucceed(int payId)
		{
			m_DiamondSaleNode?.OnPurchasedSucceed(payId);
		}

		private void RefreshEquipTickets(int item, double after)
		{
			m_EquipDrawNode?.RefreshText();
		}

		private void RefreshWeaponUpgradePropTickets(int item, double after)
		{
			m_WeaponChipNode?.RefreshText();
		}

		/// <summary>
		/// Runs only when pool 21 is open and its node exists. A trail effect flies from startPos
		/// to the node's counter in 0.4 s, is hidden, is destroyed a second later, and the pool
		/// display then refreshes.
		/// </summary>
		public void FlyEfffectEquipUpPool(Vector3 startPos)
		{
			if (Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(21) && m_EquipUpPoolNode != null)
			{
				GameObject effect = UiTools.GetEffect("PrefabsN/Effect/UI/shop/texiao_tuowei", base.transform, m_UiInfo.Order + 1);
				effect.transform.position = startPos;
				effect.transform.DOMove(m_EquipUpPoolNode.valueTxt.rectTransform.position, 0.4f).OnComplete(delegate
				{
					effect.SetActive(value: false);
					effect.AddComponent<DelayDestroy>().SetLiveTime(1f);
					RefreshUpPool();
				});
			}
		}

		private void RefreshRobotTickets(int item, double after)
		{
			m_RobotUpPoolNode?.RefeshCost();
		}

		private void RefreshUpPool()
		{
			if (Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(21))
			{
				// RefreshProgress uses its default of true here, so the count change animates.
				m_EquipUpPoolNode?.RefreshProgress();
				m_EquipDrawNode?.RefreshPoolTips();
			}
		}

		private void FlyEfffectRobotUpPool()
		{
			if (Global.gApp.gSystemMgr.gDrawUpPoolMgr.CheckOpen(21))
			{
				m_RobotUpPoolNode?.RefreshProgress();
			}
		}

		/// <summary>
		/// Flies toward the equip pool node's counter and needs that node to exist, then refreshes
		/// the robot pool node when the tween ends.
		/// </summary>
		public void FlyEfffectRobotUpPool(Vector3 startPos)
		{
			if (m_EquipUpPoolNode != null)
			{
				GameObject effect = UiTools.GetEffect("PrefabsN/Effect/UI/shop/texiao_tuowei", base.transform, m_UiInfo.Order + 1);
				effect.transform.position = startPos;
				effect.transform.DOMove(m_EquipUpPoolNode.valueTxt.rectTransform.position, 0.4f).OnComplete(delegate
				{
					effect.SetActive(value: false);
					effect.AddComponent<DelayDestroy>().SetLiveTime(1f);
					FlyEfffectRobotUpPool();
				});
			}
		}

		/// <summary>
		/// addListener true registers every handler and false removes them, so the same call
		/// handles both.
		/// </summary>
		protected override void RegEvent(bool addListener)
		{
			base.RegEvent(addListener);
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.DayRefresh, RefreshUI, addListener);
			Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyChapterGiftPackProductSucess, OnPassGiftPurchasedSucceed, addListener);
			Global.gApp.gMsgDispatcher.RegEvent<int>(MsgIds.BuyDimond, OnBuyDiamondSucceed, addListener);
			Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.EquipTicketsChanged, RefreshEquipTickets, addListener);
			Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.WeaponUpgradePropTicketsChanged, RefreshWeaponUpgradePropTickets, addListener);
			Global.gApp.gMsgDispatcher.RegEvent<int, double>(MsgIds.RobotTicketChanged, RefreshRobotTickets, addListener);
			Global.gApp.gMsgDispatcher.RegEvent(MsgIds.ShopDrawUpPoolState, RefreshUpPool, addListener);
		}

		private void RefreshUI()
		{
			m_DailyShopNode?.RefreshUI();
			m_WeaponChipNode?.RefreshUI();
			m_EquipDrawNode?.RefreshUI();
			m_DiamondSaleNode?.RefreshUI();
			m_GoldShopNode?.RefreshUI();
			m_EquipUpPoolNode?.RefreshUI();
			m_RobotUpPoolNode?.RefreshUI();
		}

		public void StartPage(int type)
		{
			StartCoroutine(Page(type));
		}

		private void ScrollViewNormalizedPosition(ScrollRect scrollRect, int currentIndex)
		{
			// An index past the last child just scrolls to the top, normalized position 1.
			if (currentIndex > m_Cntentnt.rectTransform.childCount - 1)
			{
				scrollRect.verticalNormalizedPosition = 1f;
				return;
			}
			float num = 0f;
			VerticalLayoutGroup component = scrollRect.content.GetComponent<VerticalLayoutGroup>();
			// Sums each earlier child's height plus the layout spacing and uses the sum as the
			// content's y. Heights 300 and 200 with spacing 10 put index 2 at y = 520.
			for (int i = 0; i < currentIndex; i++)
			{
				RectTransform rectTransform = scrollRect.content.GetChild(i)?.transform as RectTransform;
				num += rectTransform.rect.height + component.spacing;
			}
			Vector3 localPosition = m_Cntentnt.rectTransform.localPosition;
			m_Cntentnt.rectTransform.localPosition = new Vector3(localPosition.x, num, localPosition.z);
		}

		/// <summary>
		/// Resource paths that InitNode prefixes to the section prefab names.
		/// </summary>
		string m_UIPath = "PrefabsN/UI/Shop/";
		string m_UIUpPoolPath = "PrefabsN/UI/Shop/UpPool/";

		private int m_NodeCount;

		/// <summary>
		/// Maps a section type to its child index in the content; it is filled by AddShopPageUICfg
		/// and read by Page.
		/// </summary>
		private Dictionary<int, int> m_ShopPageUICfg;

		[SerializeField] RectTransform_Container m_saleNode; public RectTransform_Container saleNode { get { return m_saleNode; } }
		[SerializeField] RectTransform_Container m_Cntentnt; public RectTransform_Container Cntentnt { get { return m_Cntentnt; } }
	}
}
