/*
 * Manages time-limited trigger gift packs that come in two kinds, per-weapon packs and a
 * first-charge pack, and keeps their state in persisted local data. CheckWeaponLvUp starts or
 * refreshes a weapon's gift when the weapon reaches the max level for its quality. InitDataImp and
 * CheckFirstChargeTriggerGift start the first-charge gift once. Expiry is worked out on each read
 * from StartTime plus the config countdown in minutes. BuyWeaponTriggerGiftPack must record the
 * weapon before OnBuyProductSucess runs, because that method clears the matching state and grants
 * rewards.
 */
using System;
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// Values compared against the type field of each trigger gift pack config item.
    /// </summary>
    public class TriggerGiftType
    {

        public const int WeaponTrigger = 1;
        public const int FirstChargeTrigger = 2;
    }
    /// <summary>
    /// Stores WeaponTriggerGift, keyed by weapon id as a string, and the single
    /// FirstChargeTriggerGift record, saving after each change.
    /// </summary>
    public class DYTriggerGiftPackMgr : DYBaseDataMgr<DYTriggerGiftPackDTO>
    {

        /// <summary>
        /// Weapon whose gift is being bought. It is reset to 0 only on load, so it stays set after
        /// a purchase.
        /// </summary>
        private int m_CurBuyWeaponId;

        public int CurBuyWeaponId
        {
            get { return m_CurBuyWeaponId; }
        }

        public override void LoadLocalData()
        {
            m_CurBuyWeaponId = 0;
            LoadFileImp("triggergift");
        }

        public override void InitDataImp()
        {
            // Starts the first-charge gift at init only if the player has already charged and the
            // gift was never triggered.
            if (Global.gApp.gSystemMgr.gFirstChargeGiftMgr.IsCharged() && m_GameData.FirstChargeTriggerGift.IsTriggerGift == 0)
            {
                CheckFirstChargeTriggerGift();
            }
        }

        public TriggerGiftPackItem GetWeaponTriggerGift(int weaponId)
        {
            TriggerGiftPackItem v_trigger;
            m_GameData.WeaponTriggerGift.TryGetValue(weaponId.ToString(), out v_trigger);
            if (v_trigger != null)
            {
                double millsNow = DateTimeUtil.GetMills(DateTime.Now);
                DYFF_TriggerGiftPackItem triggerCfg = Global.gApp.gGameData.TriggerGiftPack.Get(v_trigger.Id);
                // Countdown is in minutes and is converted to milliseconds, so a countdown of 30
                // ends 30 × m_Minute_Secs × m_Sec_Mills ms after StartTime.
                double endMills = v_trigger.StartTime + triggerCfg.countdown * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
                // An expired entry is reported as null but stays in the dictionary.
                return millsNow >= endMills ? null : v_trigger;
            }
            return null;
        }

        public void CheckWeaponLvUp(DYWeaponItemDTO weaponDTO)
        {
            double millsNow = DateTimeUtil.GetMills(DateTime.Now);
            DYFF_TriggerGiftPack cfg = Global.gApp.gGameData.TriggerGiftPack;
            for (int i = 0; i < cfg.items.Length; i++)
            {
                DYFF_TriggerGiftPackItem triggerGiftPackItem = cfg.items[i];
                if (triggerGiftPackItem.type == TriggerGiftType.WeaponTrigger)
                {
                    //满足条件
                    if (triggerGiftPackItem.condition[0] == 1001 && weaponDTO.GetQuality() == triggerGiftPackItem.condition[1] && weaponDTO.GetQuality() < DYWeaponMgr.WeaponMaxQualityLv)
                    {
                        DYItemItem weaponItem = Global.gApp.gGameData.ItemDataN.Get(weaponDTO.Id);
                        // Skips the item when condition[2] is 2 and rank is at least 2, or when
                        // condition[2] is 3 and rank is below 2; any other condition[2] applies to
                        // every rank.
                        if (!(triggerGiftPackItem.condition[2] == 2 && weaponItem.rank >= 2 || triggerGiftPackItem.condition[2] == 3 && weaponItem.rank < 2))
                        {
                            int maxLv = Global.gApp.gSystemMgr.gWeaponMgr.GetWeaponMaxLvByQuality(weaponDTO.GetQuality());
                            // Triggers only at exactly the max level for the current quality.
                            // Qualities at WeaponMaxQualityLv were already excluded above.
                            if (weaponDTO.Lv == maxLv)
                            {
                                TriggerGiftPackItem v_tItem;
                                if (m_GameData.WeaponTriggerGift.TryGetValue(weaponDTO.Id.ToString(), out v_tItem))
                                {
                                    DYFF_TriggerGiftPackItem cfgItem = Global.gApp.gGameData.TriggerGiftPack.Get(v_tItem.Id);
                                    double endMills = v_tItem.StartTime + cfgItem.countdown * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
                                    // Replaces the stored gift only when this config id is higher
                                    // or the stored one has expired. For example, stored id 5
                                    // still running with config id 7 is replaced and its timer
                                    // restarts. Because the loop continues over all items, the
                                    // highest matching id wins.
                                    if (v_tItem.Id < triggerGiftPackItem.id || endMills < millsNow)
                                    {
                                        v_tItem.Id = triggerGiftPackItem.id;
                                        v_tItem.StartTime = millsNow;
                                    }
                                }
                                else
                                {
                                    v_tItem = new TriggerGiftPackItem();
                                    v_tItem.Id = triggerGiftPackItem.id;
                                    v_tItem.StartTime = millsNow;
                                    m_GameData.WeaponTriggerGift.Add(weaponDTO.Id.ToString(), v_tItem);
                                }
                                // Saves even when the existing entry was left unchanged.
                                SaveLocalData();
                            }
                        }
                    }
                }
            }
        }

        public void BuyWeaponTriggerGiftPack(int weaponId)
        {
            m_CurBuyWeaponId = weaponId;
        }

        //检测首充礼包是否可以显示
        public void CheckFirstChargeTriggerGift()
        {
            // Once IsTriggerGift is 1 the gift never starts again, including after it has been
            // bought.
            if (m_GameData.FirstChargeTriggerGift.IsTriggerGift == 1)
            {
                return;
            }
            double millsNow = DateTimeUtil.GetMills(DateTime.Now);
            DYFF_TriggerGiftPack cfg = Global.gApp.gGameData.TriggerGiftPack;
            for (int i = 0; i < cfg.items.Length; i++)
            {
                DYFF_TriggerGiftPackItem item = cfg.items[i];
                // Only the first FirstChargeTrigger item in the config is used.
                if (item.type == TriggerGiftType.FirstChargeTrigger)
                {
                    m_GameData.FirstChargeTriggerGift.IsTriggerGift = 1;
                    m_GameData.FirstChargeTriggerGift.Id = item.id;
                    m_GameData.FirstChargeTriggerGift.StartTime = millsNow;
                    SaveLocalData();
                    return;
                }
            }
        }

        public void CheckOpenFirstChargeTriggerGiftUi()
        {
            if (!IsFirstChargeTriggerGiftData())
            {
                return;
            }
            Global.gApp.gUiMgr.OpenUI(DYUICfg.FirstChargeUpgradeGiftUI);
        }

        public bool IsFirstChargeTriggerGiftData()
        {
            // Each guard rejects a missing, bought or unknown record. A purchase leaves
            // IsTriggerGift 1 but Id 0, so it stops here.
            if (m_GameData.FirstChargeTriggerGift.IsTriggerGift == 0)
            {
                return false;
            }
            if (m_GameData.FirstChargeTriggerGift.Id == 0)
            {
                return false;
            }
            if (EZMath.DoubleEquals(m_GameData.FirstChargeTriggerGift.StartTime, 0))
            {
                return false;
            }
            DYFF_TriggerGiftPackItem triggerCfg = Global.gApp.gGameData.TriggerGiftPack.Get(m_GameData.FirstChargeTriggerGift.Id);
            if (triggerCfg == null)
            {
                return false;
            }
            double millsNow = DateTimeUtil.GetMills(DateTime.Now);
            double endMills = m_GameData.FirstChargeTriggerGift.StartTime + triggerCfg.countdown * DateTimeUtil.m_Minute_Secs * DateTimeUtil.m_Sec_Mills;
            // True only while the countdown is still running.
            return millsNow < endMills;
        }

        public static void OnBuyProductSucess(int payId)
        {
            DYTriggerGiftPackMgr mgr = Global.gApp.gSystemMgr.gTriggerGiftPackMgr;
            DYFF_TriggerGiftPackItem v_cfg = null;
            // The loop does not break, so if several items share a payId the last one is used.
            for (int i = 0; i < Global.gApp.gGameData.TriggerGiftPack.items.Length; i++)
            {
                if (Global.gApp.gGameData.TriggerGiftPack.items[i].payId == payId)
                {
                    v_cfg = Global.gApp.gGameData.TriggerGiftPack.items[i];
                }
            }
            // A payId that belongs to no trigger gift is ignored.
            if(v_cfg == null)
            {
                return;
            }
            if (v_cfg.type == TriggerGiftType.WeaponTrigger)
            {
                // Zero means no weapon was recorded by BuyWeaponTriggerGiftPack, so nothing is
                // removed.
                if (mgr.CurBuyWeaponId != 0)
                {
                    if (mgr.GetLocalData().WeaponTriggerGift.ContainsKey(mgr.CurBuyWeaponId.ToString()))
                    {
                        mgr.GetLocalData().WeaponTriggerGift.Remove(mgr.CurBuyWeaponId.ToString());
                        mgr.SaveLocalData();
                    }
                }
            }
            else if (v_cfg.type == TriggerGiftType.FirstChargeTrigger)
            {
                // Keeping IsTriggerGift at 1 while clearing Id and StartTime hides the gift and
                // blocks it from being triggered again.
                mgr.GetLocalData().FirstChargeTriggerGift.IsTriggerGift = 1;
                mgr.GetLocalData().FirstChargeTriggerGift.Id = 0;
                mgr.GetLocalData().FirstChargeTriggerGift.StartTime = 0;
                mgr.SaveLocalData();
            }
            List<DYItemDTO> items = new List<DYItemDTO>();
            List<DYItemDTO> gotItems = new List<DYItemDTO>();
            // Rewards are flat id/count pairs, so {a, 100, b, 1} yields two items. The count is
            // passed through DYDropMgr.DropGoldCount.
            for (int i = 0; i < v_cfg.rewards.Length; i += 2)
            {
                DYItemDTO v_dto = DYItemDTO.CreateItemDto(EZMath.IDDoubleToInt(v_cfg.rewards[i]),
                    DYDropMgr.DropGoldCount(EZMath.IDDoubleToInt(v_cfg.rewards[i]), v_cfg.rewards[i + 1]), DYBehaviorTypeConstVal.Trigger_Gift_Pack);
                // AddItem fills gotItems, which is the list the reward UI shows.
                Global.gApp.gGameItemFactory.AddItem(v_dto, gotItems, false);
                items.Add(v_dto);
            }
            (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI).ShowReward(gotItems, null, MsgIds.FreshMainUi);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FreshMainUi);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.WeaponDataChange);
        }
    }
}
