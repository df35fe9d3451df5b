/*
 * Shows one battle-pass tier as three reward slots (free, paid and top paid). Each slot has a
 * claim button, a received mark, a rank badge and, for the paid slots, a lock image. RefreshUI
 * rebuilds every slot from the manager's reward record and the main pass index. A slot counts as
 * claimable when it is not yet received, the main pass index is at least the tier's condition, and
 * its record reports IsBuyToken. Only a claimable slot shows its button and a prefab instance
 * created the first time it becomes claimable. The tap handlers repeat the same checks before
 * recording the claim, refreshing the parent panel, granting the item and broadcasting
 * CheckPassRewardRed. PlayUnLockAni replays the unlock tweens of one paid slot and restores its
 * button after 1.2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using UnityEngine.EventSystems;
using MELVILIX.DataMgr;

namespace MELVILIX
{
  public class BattlePassReward_TopPassItem : DYBaseResUI
  {
    /// <summary>
    /// Tier config. freeReward, paidReward and ToppaidReward are [item id, raw count] pairs, and
    /// condition is the main pass index required.
    /// </summary>
    public DYFF_BattlePassItem PassItemCfg;
    private BattlePassReward m_PassRewardUi;

    public RectTransform_Container freeBg => m_freeBg;

    public RectTransform_Button_Image_Container FreeBtn => m_FreeBtn;

    public RectTransform_Image_Container FreeRecived => m_FreeRecived;

    public RectTransform_Container Freeget => m_Freeget;

    public RectTransform_Image_Container FreeRank => m_FreeRank;

    public RectTransform_Container paidBg => m_paidBg;

    public RectTransform_Button_Image_Container PaidBtn => m_PaidBtn;

    public RectTransform_Image_Container ImgLock => m_ImgLock;

    public RectTransform_Container jiesuopaid => m_jiesuopaid;

    public RectTransform_Image_Container paidRecived => m_paidRecived;

    public RectTransform_Container paidget => m_paidget;

    public RectTransform_Image_Container paidRank => m_paidRank;

    public RectTransform_Container paidTopBg => m_paidTopBg;

    public RectTransform_Button_Image_Container PaidBtnTop => m_PaidBtnTop;

    public RectTransform_Image_Container ImgLockTop => m_ImgLockTop;

    public RectTransform_Container jiesuopaidTo => m_jiesuopaidTo;

    public RectTransform_Image_Container paidTopRecived => m_paidTopRecived;

    public RectTransform_Container paidTopget => m_paidTopget;

    public RectTransform_Image_Container paidTopgetRank => m_paidTopgetRank;

    public RectTransform_Image_Container passbgLock => m_passbgLock;

    /// <summary>
    /// Prefab instances created only the first time their slot is claimable. After that they are
    /// kept and toggled with the slot's claimable state on each refresh.
    /// </summary>
    private GameObject m_freeTexiao;
    private GameObject m_paidTexiao;
    private GameObject m_paidTopTexiao;

    [SerializeField] private RectTransform_Container m_freeBg;
    [SerializeField] private RectTransform_Button_Image_Container m_FreeBtn;
    [SerializeField] private RectTransform_Image_Container m_FreeRecived;
    [SerializeField] private RectTransform_Container m_Freeget;
    [SerializeField] private RectTransform_Image_Container m_FreeRank;

    [SerializeField] private RectTransform_Container m_paidBg;
    [SerializeField] private RectTransform_Button_Image_Container m_PaidBtn;
    [SerializeField] private RectTransform_Image_Container m_ImgLock;
    [SerializeField] private RectTransform_Container m_jiesuopaid;
    [SerializeField] private RectTransform_Image_Container m_paidRecived;
    [SerializeField] private RectTransform_Container m_paidget;
    [SerializeField] private RectTransform_Image_Container m_paidRank;

    [SerializeField] private RectTransform_Container m_paidTopBg;
    [SerializeField] private RectTransform_Button_Image_Container m_PaidBtnTop;
    [SerializeField] private RectTransform_Image_Container m_ImgLockTop;
    [SerializeField] private RectTransform_Container m_jiesuopaidTo;
    [SerializeField] private RectTransform_Image_Container m_paidTopRecived;
    [SerializeField] private RectTransform_Container m_paidTopget;
    [SerializeField] private RectTransform_Image_Container m_paidTopgetRank;
    [SerializeField] private RectTransform_Image_Container m_passbgLock;

    private DYBattlePassMgr m_BattlePassMgr;
    /// <summary>
    /// Group id used to look up this group's reward records through the manager.
    /// </summary>
    private int m_CurSelectId;

    /// <summary>
    /// Safe to repeat on the same instance: every button's listeners are cleared before its handler
    /// is added.
    /// </summary>
    public void OnInit(BattlePassReward passRewardUi, int curSelectId, DYBattlePassMgr battlePassMgr,
        DYFF_BattlePassItem passItemCfg)
    {
      m_CurSelectId = curSelectId;
      m_BattlePassMgr = battlePassMgr;
      m_PassRewardUi = passRewardUi;
      PassItemCfg = passItemCfg;

      FreeBtn.button.onClick.RemoveAllListeners();
      FreeBtn.button.onClick.AddListener(OnFreeBtn);
      PaidBtn.button.onClick.RemoveAllListeners();
      PaidBtn.button.onClick.AddListener(OnPaidBtn);

      // A rank badge shows only when the item's rank is above 1. A rank-1 item hides it, and rank
      // 2 or more shows it.
      var agetemCfg = Global.gApp.gGameData.ItemDataN.Get(passItemCfg.freeReward[0]);
      FreeRank.SetActive(agetemCfg.rank > 1);
      var agetemCfg2 = Global.gApp.gGameData.ItemDataN.Get(passItemCfg.paidReward[0]);
      paidRank.SetActive(agetemCfg2.rank > 1);
      var agetemCfg3 = Global.gApp.gGameData.ItemDataN.Get(passItemCfg.ToppaidReward[0]);
      paidTopgetRank.SetActive(agetemCfg3.rank > 1);

      PaidBtnTop.button.onClick.RemoveAllListeners();
      PaidBtnTop.button.onClick.AddListener(OnPaidTopBtn);


      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      // passbgLock is shown while the main pass index is below condition. For example, with index
      // 2 and condition 3 it is visible.
      passbgLock.SetActive(mainIndex < PassItemCfg.condition);
      // The slot state is set here. The jiesuopaid containers are hidden next so that only
      // PlayUnLockAni turns them on.
      RefreshUI();

      // 解锁动效
      jiesuopaid.gameObject.SetActive(false);
      jiesuopaidTo.gameObject.SetActive(false);
      gameObject.SetActive(true);
      transform.SetAsLastSibling();
    }

    /// <summary>
    /// Each slot is refreshed on its own from a fresh manager lookup, so the three calls can run in
    /// any order.
    /// </summary>
    public void RefreshUI()
    {
      UpdateFreeUi();
      UpdatePaidUi();
      UpdatePaidTopUi();
    }

    private void UpdateFreeUi()
    {
      DYBattlePassItemDTO battlePassItemDto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      // b is the received state of record 0 and drives only the FreeRecived mark.
      var b = battlePassItemDto.GetRewardDTO(0).IsReceives(PassItemCfg.id);
      // 通关章节数  领取  解锁
      var isShowFreeTexiao = !battlePassItemDto.GetRewardDTO(0).IsReceives(PassItemCfg.id) &&
                             mainIndex >= PassItemCfg.condition && battlePassItemDto.GetRewardDTO(0).IsBuyToken();
      // The free slot uses the same three-part test as the paid slots, IsBuyToken on record 0
      // included. The instance is created once, centered under Freeget, and passed to
      // UiTools.AdaptParticlesLayer.
      if (isShowFreeTexiao && m_freeTexiao == null)
      {
        m_freeTexiao = Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/UI/UI_lingqutishi", Freeget.rectTransform);
        m_freeTexiao.transform.localPosition = Vector3.zero;
        UiTools.AdaptParticlesLayer(m_freeTexiao);
      }

      FreeRecived.gameObject.SetActive(b);
      // The button is visible only while the slot is claimable, so a tap reaches OnFreeBtn only in
      // that state.
      FreeBtn.gameObject.SetActive(isShowFreeTexiao);
      if (m_freeTexiao != null)
      {
        m_freeTexiao.gameObject.SetActive(isShowFreeTexiao);
      }
    }

    /// <summary>
    /// The lock image follows the token alone, not the pass progress. For example, with the token
    /// bought but mainIndex below condition, the lock is hidden, the button is hidden and no
    /// received mark shows.
    /// </summary>
    private void UpdatePaidUi()
    {
      DYBattlePassItemDTO battlePassItemDto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      var isShowPaidTexiao = !battlePassItemDto.GetRewardDTO(1).IsReceives(PassItemCfg.id) &&
                             mainIndex >= PassItemCfg.condition && battlePassItemDto.GetRewardDTO(1).IsBuyToken();
      // Hiding the button whenever the slot is not claimable means the buy-token branch of
      // OnPaidBtn can only run if the button is shown some other way.
      PaidBtn.gameObject.SetActive(isShowPaidTexiao);

      var isBuyToken = battlePassItemDto.GetRewardDTO(1).IsBuyToken();
      ImgLock.gameObject.SetActive(!isBuyToken);

      if (isShowPaidTexiao && m_paidTexiao == null)
      {
        m_paidTexiao = Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/UI/UI_lingqutishi", paidget.rectTransform);
        m_paidTexiao.transform.localPosition = Vector3.zero;
        UiTools.AdaptParticlesLayer(m_paidTexiao);
      }

      if (m_paidTexiao != null)
      {
        m_paidTexiao.gameObject.SetActive(isShowPaidTexiao);
      }

      // The received mark depends only on record 1's received state for this tier id.
      paidRecived.gameObject.SetActive(
          battlePassItemDto.GetRewardDTO(1).IsReceives(PassItemCfg.id));
    }

    /// <summary>
    /// Same logic as UpdatePaidUi, using record 2 and the Top widgets under paidTopget.
    /// </summary>
    private void UpdatePaidTopUi()
    {
      DYBattlePassItemDTO battlePassItemDto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      var isShowPaidTopTexiao = !battlePassItemDto.GetRewardDTO(2).IsReceives(PassItemCfg.id) &&
                                mainIndex >= PassItemCfg.condition && battlePassItemDto.GetRewardDTO(2).IsBuyToken();
      PaidBtnTop.gameObject.SetActive(isShowPaidTopTexiao);

      var isBuyToken = battlePassItemDto.GetRewardDTO(2).IsBuyToken();
      ImgLockTop.gameObject.SetActive(!isBuyToken);

      if (isShowPaidTopTexiao && m_paidTopTexiao == null)
      {
        m_paidTopTexiao =
            Global.gApp.gResMgr.InstantiateObj("PrefabsN/Effect/UI/UI_lingqutishi", paidTopget.rectTransform);
        m_paidTopTexiao.transform.localPosition = Vector3.zero;
        UiTools.AdaptParticlesLayer(m_paidTopTexiao);
      }

      if (m_paidTopTexiao != null)
      {
        m_paidTopTexiao.gameObject.SetActive(isShowPaidTopTexiao);
      }

      paidTopRecived.gameObject.SetActive(
          battlePassItemDto.GetRewardDTO(2).IsReceives(PassItemCfg.id));
    }

    /// <summary>
    /// Type 1 animates the paid slot, type 2 the top paid slot, and any other value does nothing.
    /// The claimable state is computed when the method is called and then used after the delay.
    /// </summary>
    public void PlayUnLockAni(int type)
    {
      DYBattlePassItemDTO battlePassItemDto = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);

      if (type == 1)
      {
        var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
        var isShowPaidTexiao = !battlePassItemDto.GetRewardDTO(1).IsReceives(PassItemCfg.id) &&
                               mainIndex >= PassItemCfg.condition && battlePassItemDto.GetRewardDTO(1).IsBuyToken();
        // The lock image is turned on so its child DOTweenAnimations can replay with DORestart and
        // DOPlay. This method does not hide it again; a later RefreshUI sets it from the token
        // state.
        ImgLock.gameObject.SetActive(true);
        DOTweenAnimation[] restartList = ImgLock.gameObject.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < restartList.Length; i++)
        {
          restartList[i].DORestart();
          restartList[i].DOPlay();
        }

        // jiesuopaid stays visible after the animation. Only OnInit hides it again.
        jiesuopaid.gameObject.SetActive(true);
        PaidBtn.gameObject.SetActive(false);
        // A sequence with a 1.2 second delay and one appended callback. The button stays hidden
        // until then and is then set to the value captured above.
        DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
        DG.Tweening.TweenSettingsExtensions.SetDelay<DG.Tweening.Sequence>(sequence, 1.2f);
        DG.Tweening.TweenSettingsExtensions.AppendCallback(sequence, () =>
        {
          PaidBtn.gameObject.SetActive(isShowPaidTexiao);
        });
      }
      else if (type == 2)
      {
        // Same as the type 1 branch, using record 2, ImgLockTop, jiesuopaidTo and PaidBtnTop.
        var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
        var isShowPaidTexiao = !battlePassItemDto.GetRewardDTO(2).IsReceives(PassItemCfg.id) &&
                               mainIndex >= PassItemCfg.condition && battlePassItemDto.GetRewardDTO(2).IsBuyToken();

        ImgLockTop.gameObject.SetActive(true);
        DOTweenAnimation[] restartList = ImgLockTop.gameObject.GetComponentsInChildren<DOTweenAnimation>();
        for (int i = 0; i < restartList.Length; i++)
        {
          restartList[i].DORestart();
          restartList[i].DOPlay();
        }

        jiesuopaidTo.gameObject.SetActive(true);
        PaidBtnTop.gameObject.SetActive(false);
        DG.Tweening.Sequence sequence = DG.Tweening.DOTween.Sequence();
        DG.Tweening.TweenSettingsExtensions.SetDelay<DG.Tweening.Sequence>(sequence, 1.2f);
        DG.Tweening.TweenSettingsExtensions.AppendCallback(sequence, () =>
        {
          PaidBtnTop.gameObject.SetActive(isShowPaidTexiao);
        });
      }
    }

    /// <summary>
    /// Unlike UpdateFreeUi, this handler does not check IsBuyToken. A claimed or locked slot
    /// returns with no feedback.
    /// </summary>
    private void OnFreeBtn()
    {
      DYBattlePassItemDTO battlePassItemDTO = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
      if (battlePassItemDTO.GetRewardDTO(0).IsReceives(PassItemCfg.id))
      {
        return;
      }

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      if (mainIndex < PassItemCfg.condition)
      {
        return;
      }

      // Same order as the other handlers: record the claim, refresh the parent, grant the item,
      // then broadcast.
      m_BattlePassMgr.UpdateRewardReceives(m_CurSelectId, 0, PassItemCfg.id);
      m_PassRewardUi.RefreshUI();
      ReceivesItemRewards(DYBehaviorTypeConstVal.Battle_Pass_Reward_Free, PassItemCfg.freeReward[0],
          PassItemCfg.freeReward[1]);
      Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckPassRewardRed);
    }

    /// <summary>
    /// Uses record 1 and paidReward. A slot that is unlocked and unclaimed but has no token opens
    /// the buy-token UI instead of claiming.
    /// </summary>
    private void OnPaidBtn()
    {
      DYBattlePassItemDTO battlePassItemDTO = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
      if (battlePassItemDTO.GetRewardDTO(1).IsReceives(PassItemCfg.id))
      {
        // 已领取
        return;
      }

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      if (mainIndex < PassItemCfg.condition)
      {
        return;
      }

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
    /// Same as OnPaidBtn, using record 2 and ToppaidReward with the Battle_Pass_Reward_Paid
    /// behavior type.
    /// </summary>
    private void OnPaidTopBtn()
    {
      DYBattlePassItemDTO battlePassItemDTO = m_BattlePassMgr.GetPassItemDTOById(m_CurSelectId);
      if (battlePassItemDTO.GetRewardDTO(2).IsReceives(PassItemCfg.id))
      {
        // 已领取
        return;
      }

      var mainIndex = Global.gApp.gSystemMgr.gPassMgr.GetMainPassIndex();
      if (mainIndex < PassItemCfg.condition)
      {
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
    /// Grants one item with the count converted by DropGoldCount. It then passes the list given to
    /// AddItem to CommonGetItemUI.ShowReward.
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
  }
}
