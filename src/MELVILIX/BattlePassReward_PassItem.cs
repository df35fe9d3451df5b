/*
 * Shows one battle-pass tier as three reward icons (free, paid and top paid) and lets a tap claim
 * each one. OnInit stores the owning BattlePassReward panel, the group id, the manager and the
 * tier config. It then destroys any icon nodes left from an earlier call, builds new ones and
 * wires the three buttons. Each tap handler runs the same ordered checks against the manager's
 * reward record for its slot. If the reward is already claimed, or the main pass index is below
 * the tier's condition, it only shows item details. The paid slots also need a bought token;
 * without one they open the parent's buy-token UI. Otherwise the handler records the claim,
 * refreshes the parent, grants the item and broadcasts CheckPassRewardRed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using MELVILIX.DataMgr;

namespace MELVILIX
{
  public class BattlePassReward_PassItem : DYBaseResUI
  {
    /// <summary>
    /// Tier config set by OnInit. freeReward, paidReward and ToppaidReward are each read as [item
    /// id, raw count] pairs, and condition is the main pass index needed to unlock the tier.
    /// </summary>
    public DYFF_BattlePassItem PassItemCfg;
    /// <summary>
    /// Owning panel. It supplies sprites, is refreshed after a claim and opens the buy-token UI.
    /// </summary>
    private BattlePassReward m_PassRewardUi;

    public RectTransform_Image_Container passbg => m_passbg;

    public RectTransform_Button_Image_Container ItemNodeFree => m_ItemNodeFree;

    public RectTransform_Button_Image_Container ItemNodePaid => m_ItemNodePaid;

    public RectTransform_Container texiaopaid => m_texiaopaid;

    public RectTransform_Button_Image_Container ItemNodePaidTop => m_ItemNodePaidTop;

    public RectTransform_Container texiaopaidTop => m_texiaopaidTop;

    public RectTransform_Image_Container chapterBgClose => m_chapterBgClose;
    public RectTransform_Text_Container PassText => m_PassText;
    public RectTransform_Container saoguang => m_saoguang;

    [SerializeField] private RectTransform_Image_Container m_passbg;
    [SerializeField] private RectTransform_Button_Image_Container m_ItemNodeFree;
    [SerializeField] private RectTransform_Button_Image_Container m_ItemNodePaid;
    [SerializeField] private RectTransform_Container m_texiaopaid;
    [SerializeField] private RectTransform_Button_Image_Container m_ItemNodePaidTop;
    [SerializeField] private RectTransform_Container m_texiaopaidTop;
    [SerializeField] private RectTransform_Image_Container m_chapterBgClose;
    [SerializeField] private RectTransform_Text_Container m_PassText;
    [SerializeField] private RectTransform_Container m_saoguang;

    private DYBattlePassMgr m_BattlePassMgr;
    /// <summary>
    /// Icon nodes parented under the three button rects. They are kept so a later OnInit can
    /// destroy them and so a tap can show their details.
    /// </summary>
    private ItemIconNode m_FreeItemIconNode;
    private ItemIconNode m_PaidItemIconNode;
    private ItemIconNode m_PaidTopItemIconNode;
    /// <summary>
    /// Group id, used both as the BattlePassGroup config key and for the manager's per-group lookup
    /// with GetPassItemDTOById.
    /// </summary>
    private int m_CurSelectId;

    /// <summary>
    /// Can run again on a pooled instance, so old icon nodes are destroyed and button listeners are
    /// cleared before new ones are set.
    /// </summary>
    public void OnInit(BattlePassReward passRewardUi, int curSelectId, DYBattlePassMgr battlePassMgr,
        DYFF_BattlePassItem passItemCfg)
    {
      m_CurSelectId = curSelectId;
      m_BattlePassMgr = battlePassMgr;
      m_PassRewardUi = passRewardUi;
      PassItemCfg = passItemCfg;
      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();

      // The group config supplies the gearbg sprite shared by every row in the group.
      var info = Global.gApp.gGameData.BattlePassGroup.Get(m_CurSelectId);
      passbg.SetSprite(passRewardUi.LoadSprite(info.gearbg));
      // Without these three destroys, a repeated OnInit would leave the previous icons under the
      // same parents next to the new ones.
      if (m_FreeItemIconNode != null)
      {
        Destroy(m_FreeItemIconNode.gameObject);
        m_FreeItemIconNode = null;
      }

      if (m_PaidItemIconNode != null)
      {
        Destroy(m_PaidItemIconNode.gameObject);
        m_PaidItemIconNode = null;
      }

      if (m_PaidTopItemIconNode != null)
      {
        Destroy(m_PaidTopItemIconNode.gameObject);
        m_PaidTopItemIconNode = null;
      }

      // The shown amount is DropGoldCount(id, raw count). ReceivesItemRewards applies the same
      // conversion when it grants the item, so the label and the grant come from the same call.
      m_FreeItemIconNode = CreateItemNode(true, ItemNodeFree.rectTransform, passItemCfg.freeReward[0],
          DYDropMgr.DropGoldCount(passItemCfg.freeReward[0], passItemCfg.freeReward[1]));
      m_PaidItemIconNode = CreateItemNode(true, ItemNodePaid.rectTransform, passItemCfg.paidReward[0],
          DYDropMgr.DropGoldCount(passItemCfg.paidReward[0], PassItemCfg.paidReward[1]));
      m_PaidTopItemIconNode = CreateItemNode(true, ItemNodePaidTop.rectTransform, passItemCfg.ToppaidReward[0],
          DYDropMgr.DropGoldCount(passItemCfg.ToppaidReward[0], PassItemCfg.ToppaidReward[1]));

      // The rank badge is hidden on all three icons in this row.
      m_FreeItemIconNode.ItemRank.SetActive(false);
      m_PaidItemIconNode.ItemRank.SetActive(false);
      m_PaidTopItemIconNode.ItemRank.SetActive(false);
      // The label shows the condition value, which is the main pass index required for this tier.
      PassText.text.text = passItemCfg.condition.ToString();
      // RemoveAllListeners before AddListener keeps exactly one handler per button across repeated
      // OnInit calls.
      ItemNodeFree.button.onClick.RemoveAllListeners();
      ItemNodeFree.button.onClick.AddListener(OnItemNodeFree);
      ItemNodePaid.button.onClick.RemoveAllListeners();
      ItemNodePaid.button.onClick.AddListener(OnItemNodePaid);
      ItemNodePaidTop.button.onClick.RemoveAllListeners();
      ItemNodePaidTop.button.onClick.AddListener(OnItemNodePaidTop);
      // Both paid slots share one highlight rule: texiaopaid and texiaopaidTop show only when
      // keyNode is 1.
      texiaopaid.SetActive(PassItemCfg.keyNode == 1);
      texiaopaidTop.SetActive(PassItemCfg.keyNode == 1);
      saoguang.gameObject.SetActive(false);
      gameObject.SetActive(true);
      // Moves the row to the end of its parent, so rows are ordered by the order of their OnInit
      // calls.
      transform.SetAsLastSibling();
      // Lock overlay. With mainIndex 4 and condition 5 it is shown; at mainIndex 5 it is hidden.
      chapterBgClose.SetActive(mainIndex < PassItemCfg.condition);
      RefreshUI();
    }

    public void RefreshUI()
    {
    }

    public void PlayUnLockAni(int type)
    {
      if (type == 1)
      {
      }
      else if (type == 2)
      {
      }
    }

    /// <summary>
    /// Slot 0 uses reward record 0 and freeReward. The claimed check comes first, so a claimed
    /// reward only shows details and is never granted twice through this path.
    /// </summary>
    private void OnItemNodeFree()
    {
      if (m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId).GetRewardDTO(0).IsReceives(PassItemCfg.id))
      {
        ShowItemTips(m_FreeItemIconNode);
        return;
      }

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      if (mainIndex < PassItemCfg.condition)
      {
        ShowItemTips(m_FreeItemIconNode);
        return;
      }

      // The claim is recorded before the parent refreshes and before the item is granted, so the
      // refreshed UI already sees this slot as claimed.
      m_BattlePassMgr.UpdateRewardReceives(m_CurSelectId, 0, PassItemCfg.id);
      m_PassRewardUi.RefreshUI();
      ReceivesItemRewards(DYBehaviorTypeConstVal.Battle_Pass_Reward_Free, PassItemCfg.freeReward[0],
          PassItemCfg.freeReward[1]);
      // Lets listeners re-evaluate the reward red-dot state after the claim.
      Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckPassRewardRed);
    }

    /// <summary>
    /// Slot 1 uses reward record 1 and paidReward. The token check comes after the lock check, so a
    /// locked tier shows details instead of offering the purchase.
    /// </summary>
    private void OnItemNodePaid()
    {
      DYBattlePassItemDTO battlePassItemDTO = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
      if (battlePassItemDTO.GetRewardDTO(1).IsReceives(PassItemCfg.id))
      {
        // 已领取
        ShowItemTips(m_PaidItemIconNode);
        return;
      }

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      if (mainIndex < PassItemCfg.condition)
      {
        ShowItemTips(m_PaidItemIconNode);
        return;
      }

      // A slot that is unlocked and unclaimed but has no token opens the buy-token UI and grants
      // nothing.
      if (!battlePassItemDTO.GetRewardDTO(1).IsBuyToken())
      {
        m_PassRewardUi.OpenBuyTokenUi();
        return;
      }

      m_BattlePassMgr.UpdateRewardReceives(m_CurSelectId, 1, PassItemCfg.id);
      m_PassRewardUi.RefreshUI();
      ReceivesItemRewards(DYBehaviorTypeConstVal.Battle_Pass_Reward_Paid, PassItemCfg.paidReward[0],
          PassItemCfg.paidReward[1]);
      Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckPassRewardRed);
    }

    /// <summary>
    /// Same flow as OnItemNodePaid, using record 2 and ToppaidReward, but still with the
    /// Battle_Pass_Reward_Paid behavior type.
    /// </summary>
    private void OnItemNodePaidTop()
    {
      DYBattlePassItemDTO battlePassItemDTO = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
      if (battlePassItemDTO.GetRewardDTO(2).IsReceives(PassItemCfg.id))
      {
        // 已领取
        ShowItemTips(m_PaidTopItemIconNode);
        return;
      }

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      if (mainIndex < PassItemCfg.condition)
      {
        ShowItemTips(m_PaidTopItemIconNode);
        return;
      }

      if (!battlePassItemDTO.GetRewardDTO(2).IsBuyToken())
      {
        m_PassRewardUi.OpenBuyTokenUi();
        return;
      }

      m_BattlePassMgr.UpdateRewardReceives(m_CurSelectId, 2, PassItemCfg.id);
      m_PassRewardUi.RefreshUI();
      ReceivesItemRewards(DYBehaviorTypeConstVal.Battle_Pass_Reward_Paid, PassItemCfg.ToppaidReward[0],
          PassItemCfg.ToppaidReward[1]);
      Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckPassRewardRed);
    }

    /// <summary>
    /// Gets an icon node under parent from DYUIResCfg, initializes it with the id and the already
    /// converted count, and toggles its background image. Every call in this class passes true.
    /// </summary>
    private ItemIconNode CreateItemNode(bool isShowBg, RectTransform parent, int rewardId, double rewardCount)
    {
      ItemIconNode itemIconNode = DYUIResCfg.GetItemIconNode(parent);
      itemIconNode.Init(rewardId, rewardCount);
      itemIconNode.ItemBg.image.enabled = isShowBg;
      return itemIconNode;
    }

    /// <summary>
    /// Builds one item DTO with the converted count and passes it with an empty list to AddItem.
    /// The same list then goes to ShowReward on CommonGetItemUI, which is opened through the UI
    /// manager and cast with as.
    /// </summary>
    private void ReceivesItemRewards(int behaviorType, int rewardId, double rewardCount)
    {
      List<DYItemDTO> itemDtoList = new List<DYItemDTO>();

      DYItemDTO itemDTO = DYItemDTO.CreateItemDto(rewardId, DYDropMgr.DropGoldCount(rewardId, rewardCount),
          behaviorType);
      Global.gApp.gGameItemFactory.AddItem(itemDTO, itemDtoList);
      CommonGetItemUI commonGetItemUi =
          Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
      commonGetItemUi.ShowReward(itemDtoList);
    }

    private void ShowItemTips(ItemIconNode itemIconNode)
    {
      itemIconNode.ShowDetails();
    }
  }
}
