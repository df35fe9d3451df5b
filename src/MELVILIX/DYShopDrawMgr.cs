/*
 * Runs the shop's equipment and weapon-upgrade-prop draws, paid with tickets, diamonds or ads, and
 * keeps the draw counters that decide fixed rewards and guaranteed drops. Draw and ADDraw are the
 * entry points: they route into DrawEquip or DrawWeaponUpgradeProp, which count each single draw,
 * add its reward to AllDrawReward, save, and rebuild the merged m_SortReward list the UI reads
 * back. Prices, per-draw counts, guarantee tables, daily ad limits and cooldowns are read once
 * from general config in LoadData2, so InitDataImp must run before any draw. Daily ad counters are
 * cleared by ResetData through the day-refresh manager, and ad cooldown timers are kept by the
 * time-refresh manager under two fixed refresh types.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;


using MELVILIX.SDK;

namespace MELVILIX
{
    namespace DataMgr
    {
        public class DYShopDrawMgr : DYBaseDataMgr<DYShopDrawDTO>
        {
            /// <summary>
            /// Behavior ids attached to every item DTO taken or granted by equipment draws and
            /// weapon-upgrade-prop draws.
            /// </summary>
            private const int EQUIP_DRAW_BEHAVIOR = 9;
            private const int WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR = 10;
            /// <summary>
            /// Behavior id given only to the merged DTOs that SortReward builds, so they are kept
            /// apart from the DTOs of the draws themselves.
            /// </summary>
            private const int SORT_REWARD_BEHAVIOR = 10012;

            /// <summary>
            /// Keys for the ad cooldown timers. They are registered, queried and unregistered under
            /// these keys, and TimeFreshCallBack switches on them.
            /// </summary>
            private const int AD_DRAW_EQUIP_REFRESH_TYPE = 20003;
            private const int AD_DRAW_WEAPON_UPGRADE_PROP_REFRESH_TYPE = 20004;

            public int OnceDrawWeaponUpgradePropDiamond { get; private set; }
            public int TenDrawWeaponUpgradePropDiamond { get; private set; }

            public int OnceDrawEquipDiamond { get; private set; }
            public int TenDrawEquipDiamond { get; private set; }

            /// <summary>
            /// Number of single draws that one ad or one diamond purchase grants. Ten-draws
            /// multiply the diamond value by 10, and the broadcasts divide by it again to count
            /// purchases rather than single draws.
            /// </summary>
            public int ADOnceDrawEquipCount { get; private set; }
            public int DiamondOnceDrawEquipCount { get; private set; }

            public int ADOnceDrawWeaponUpgradePropCount { get; private set; }
            public int DiamondOnceDrawWeaponnUpgradePropCount { get; private set; }

            /// <summary>
            /// Cycle length for the AD equipment guarantee: every draw whose cumulative AD count is
            /// a multiple of this takes the second drop table. It must not be zero, because it is
            /// used as a modulus.
            /// </summary>
            private int ADDrawEquipGuaranteesCount;

            /// <summary>
            /// Flat pairs [period, dropId, period, dropId, ...]. EquipGuarantees and ChipGuarantees
            /// step through them two at a time, and the count getters read index 0 or 2 as a
            /// period.
            /// </summary>
            private int[] DiamonDrawEquipGuaranteesCfg;
            private int[] DiamonDrawChipGuaranteesCfg;

            /// <summary>
            /// Daily number of ad sessions allowed. The stored daily counters count single draws,
            /// so limits compare them against this times the per-ad draw count.
            /// </summary>
            public int ADDrawEquipDailyCount { get; private set; }
            /// <summary>
            /// Ad cooldown in the millisecond unit used by the time-refresh manager; LoadData2
            /// scales the config value by 1000.
            /// </summary>
            private int m_ADDrawEquipCD;
            public int ADDrawWeaponnUpgradePropDailyCount { get; private set; }
            private int m_ADDrawWeaponnUpgradePropCD;

            public int[] EquipToggleIds { get; private set; }

            /// <summary>
            /// Items won by the latest draw call. It is cleared at the start of each DrawEquip or
            /// DrawWeaponUpgradeProp, so it never holds results from more than one call.
            /// </summary>
            public List<DYItemDTO> AllDrawReward { get; private set; }

            /// <summary>
            /// AllDrawReward merged by item id and sorted ascending. It is rebuilt after every
            /// draw, and GetSortReward hands out this same list.
            /// </summary>
            private List<DYItemDTO> m_SortReward;

            /// <summary>
            /// Cached result of the weapon manager's check, refreshed only after
            /// weapon-upgrade-prop draws.
            /// </summary>
            private bool m_IsNowWeaponNeedWeaponUpgradeProp = false;

            public override void InitDataImp()
            {
                LoadData2();

                // Unregistering first means a repeated InitDataImp does not stack a second
                // ResetData handler on the daily refresh.
                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
                Global.gApp.gSystemMgr.gDayFreshMgr.Register(ResetData);
            }
            protected override void ClearLocalDataImp()
            {
                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(ResetData);
            }

            /// <summary>
            /// Runs on the daily refresh. It resets the daily counters in the saved data and drops
            /// any pending ad cooldown timers, so both ad draws become available again at once. The
            /// result is then saved.
            /// </summary>
            private void ResetData()
            {
                m_GameData.ResetDailyData();

                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(AD_DRAW_EQUIP_REFRESH_TYPE, TimeFreshCallBack);
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(AD_DRAW_WEAPON_UPGRADE_PROP_REFRESH_TYPE, TimeFreshCallBack);

                SaveLocalData();
            }

            public override void LoadLocalData()
            {
                LoadFileImp("shopDraw");
            }

            private void LoadData2()
            {
                // Equipment toggle ids come from a multi-value config entry. Every string is
                // parsed to an int in the same order.
                string[] contents = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.EQUIPTOOGGLEIDS).contents;

                EquipToggleIds = new int[contents.Length];
                for (int i = 0; i < contents.Length; i++)
                {
                    EquipToggleIds[i] = Global.gApp.IntParse(contents[i]);
                }


                OnceDrawEquipDiamond = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1008).content);
                TenDrawEquipDiamond = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1009).content);
                OnceDrawWeaponUpgradePropDiamond = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1006).content);
                TenDrawWeaponUpgradePropDiamond = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1007).content);

                ADOnceDrawEquipCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1012).content);
                DiamondOnceDrawEquipCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1013).content);
                ADOnceDrawWeaponUpgradePropCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1010).content);
                DiamondOnceDrawWeaponnUpgradePropCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1011).content);

                // The guarantee tables are multi-value entries parsed element by element. Their
                // pair layout is assumed later, so an odd-length table would make EquipGuarantees
                // or ChipGuarantees index past the end.
                ADDrawEquipGuaranteesCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1014).content);
                string[] tempDiamonDrawGuaranteesCfg = Global.gApp.gGameData.GeneralConfigData.Get(1015).contents;

                DiamonDrawEquipGuaranteesCfg = new int[tempDiamonDrawGuaranteesCfg.Length];
                for (int i = 0; i < tempDiamonDrawGuaranteesCfg.Length; i++)
                {
                    DiamonDrawEquipGuaranteesCfg[i] = Global.gApp.IntParse(tempDiamonDrawGuaranteesCfg[i]);
                }

                string[] tempGeneralConfigData = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.SHOPDRAWCHIPGUARANTEESCFG).contents;
                DiamonDrawChipGuaranteesCfg = new int[tempGeneralConfigData.Length];
                for (int i = 0; i < tempGeneralConfigData.Length; i++)
                {
                    DiamonDrawChipGuaranteesCfg[i] = Global.gApp.IntParse(tempGeneralConfigData[i]);
                }

                // Scaled by 1000 so that it matches the millisecond values the time-refresh
                // manager returns from GetLeftMillisecond.
                m_ADDrawEquipCD = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1028).content) * 1000;
                ADDrawEquipDailyCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1029).content);

                m_ADDrawWeaponnUpgradePropCD = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1026).content) * 1000;
                ADDrawWeaponnUpgradePropDailyCount = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1027).content);

                // Both reward lists are created here and reused afterward. Draw methods clear them
                // instead of replacing them, so references handed out earlier stay the same list.
                AllDrawReward = new List<DYItemDTO>();
                m_SortReward = new List<DYItemDTO>();
            }

            /// <summary>
            /// Returns how many purchases are left until the next multiple of the first guarantee
            /// period, index 0 of the table for the given kind. Example: period 50, one draw per
            /// purchase, DrawEquipCount 123: 123 % 50 = 23, 23 / 1 = 23, 50 - 23 = 27. Right after
            /// a guaranteed draw, for example at count 150, the modulus is 0 and the full cycle of
            /// 50 comes back rather than 0. Any other drawEnum returns 0.
            /// </summary>
            public int GetDrawHeightGuaranteesCount(int drawEnum)
            {
                int tempCount = 0;
                switch (drawEnum)
                {
                    case DrawEnum.Weapon:
                        tempCount = Mathf.FloorToInt((m_GameData.DrawWeaponUpgradePropCount % DiamonDrawChipGuaranteesCfg[0]) / DiamondOnceDrawWeaponnUpgradePropCount);
                        return DiamonDrawChipGuaranteesCfg[0] / DiamondOnceDrawWeaponnUpgradePropCount - Mathf.FloorToInt(tempCount);
                    case DrawEnum.Equip:
                        tempCount = Mathf.FloorToInt((m_GameData.DrawEquipCount % DiamonDrawEquipGuaranteesCfg[0]) / DiamondOnceDrawEquipCount);
                        return DiamonDrawEquipGuaranteesCfg[0] / DiamondOnceDrawEquipCount - Mathf.FloorToInt(tempCount);
                }
                return 0;
            }

            /// <summary>
            /// Same countdown as GetDrawHeightGuaranteesCount, but against the second period of the
            /// equipment table (index 2). The table therefore needs at least three entries. Only
            /// the equipment draw types give a nonzero answer.
            /// </summary>
            public int GetDrawGuaranteesCount(int drawEnum)
            {
                switch (drawEnum)
                {
                    case DrawType.OnceDrawEquip:
                    case DrawType.TenDrawEquip:
                        int tempCount = Mathf.FloorToInt((m_GameData.DrawEquipCount % DiamonDrawEquipGuaranteesCfg[2]) / DiamondOnceDrawEquipCount);
                        return DiamonDrawEquipGuaranteesCfg[2] / DiamondOnceDrawEquipCount - Mathf.FloorToInt(tempCount);
                }
                return 0;
            }

            /// <summary>
            /// True when any of the four paid draws could be paid with tickets alone. Because a
            /// single draw needs only one ticket, one ticket of either kind is enough.
            /// </summary>
            private bool HasTicketsRed()
            {
                if (HasTickets(DrawType.TenDrawEquip) || HasTickets(DrawType.OnceDrawEquip) || HasTickets(DrawType.OnceDrawWeaponUpgradeProp) || HasTickets(DrawType.TenDrawWeaponUpgradeProp))
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Maps a draw type to its ticket kind and the number of tickets it needs: 1 for a
            /// single draw, 10 for a ten-draw. Ad draw types and unknown types give false.
            /// </summary>
            public bool HasTickets(int drawType)
            {
                bool isHasTicket = false;
                switch (drawType)
                {
                    case DrawType.OnceDrawWeaponUpgradeProp:
                        isHasTicket = HasTickets(DrawEnum.Weapon, 1);
                        break;
                    case DrawType.TenDrawWeaponUpgradeProp:
                        isHasTicket = HasTickets(DrawEnum.Weapon, 10);
                        break;
                    case DrawType.OnceDrawEquip:
                        isHasTicket = HasTickets(DrawEnum.Equip, 1);
                        break;
                    case DrawType.TenDrawEquip:
                        isHasTicket = HasTickets(DrawEnum.Equip, 10);
                        break;
                }
                return isHasTicket;
            }

            /// <summary>
            /// Compares the owned count of the matching ticket item against the required count, so
            /// a ten-draw with 9 tickets reports false.
            /// </summary>
            private bool HasTickets(int drawEnum, int count)
            {
                switch (drawEnum)
                {
                    case DrawEnum.Weapon:
                        return Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.WeaponUpgradePropTickets) >= count;
                    case DrawEnum.Equip:
                        return Global.gApp.gGameItemFactory.GetItemCount(DYSpecialItemIdConstVal.EquipTickets) >= count;
                }
                return false;
            }

            /// <summary>
            /// Rebuilds m_SortReward first, because the weapon manager inspects the merged rewards.
            /// The flag is set to false up front so it never keeps an old value while the list is
            /// being rebuilt.
            /// </summary>
            private void CheckNowWeaponNeedWeaponUpgradeProp()
            {
                m_IsNowWeaponNeedWeaponUpgradeProp = false;
                SortReward();
                m_IsNowWeaponNeedWeaponUpgradeProp = Global.gApp.gSystemMgr.gWeaponMgr.CheckNowWeaponNeedWeaponUpgradeProp(m_SortReward);
            }

            /// <summary>
            /// Merges AllDrawReward by itemId into new DTOs, adding up nums. Example: entries
            /// (5,2), (7,1), (5,3) give (5,5), (7,1). The merged DTOs come from CreateItemDto, so
            /// the nums added here go into those new objects rather than into AllDrawReward's
            /// entries. The result is sorted by ascending itemId.
            /// </summary>
            private void SortReward()
            {
                m_SortReward.Clear();

                for (int i = 0; i < AllDrawReward.Count; i++)
                {
                    DYItemDTO item = m_SortReward.Find(x => x.itemId == AllDrawReward[i].itemId);
                    if (item != null)
                    {
                        item.num += AllDrawReward[i].num;
                    }
                    else
                    {
                        item = DYItemDTO.CreateItemDto(AllDrawReward[i].itemId, AllDrawReward[i].num, SORT_REWARD_BEHAVIOR);
                        m_SortReward.Add(item);
                    }
                }
                m_SortReward.Sort((x, y) => x.itemId.CompareTo(y.itemId));
            }

            public bool GetIsNowWeaponNeedWeaponUpgradeProp()
            {
                return m_IsNowWeaponNeedWeaponUpgradeProp;
            }

            /// <summary>
            /// Returns the live list, which the next draw clears and refills.
            /// </summary>
            public List<DYItemDTO> GetSortReward()
            {
                return m_SortReward;
            }

            /// <summary>
            /// Pays for one paid draw and runs it. Tickets are used when enough of them are held;
            /// otherwise the diamond price is used. If ReduceItem reports failure, nothing is drawn
            /// and false is returned. A ten-draw with fewer than ten tickets falls back to the full
            /// diamond price. Ad draw types are not handled here and return false.
            /// </summary>
            public bool Draw(int drawType)
            {
                DYItemDTO decItemDto;
                switch (drawType)
                {
                    case DrawType.OnceDrawEquip:
                        if (HasTickets(drawType))
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.EquipTickets, 1, EQUIP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Equip", (int)decItemDto.num, 0, "normal equipment");
                        }
                        else
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, OnceDrawEquipDiamond, EQUIP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Equip", 0, (int)decItemDto.num, "normal equipment");
                        }
                        if (Global.gApp.gGameItemFactory.ReduceItem(decItemDto))
                        {
                            AllDrawReward.Clear();
                            // The number of single draws is the per-purchase count. Ten-draws pass
                            // 10 times that, for example 10 * 1 = 10 single draws.
                            DrawEquip(DiamondOnceDrawEquipCount, drawType);
                            return true;
                        }
                        return false;

                    case DrawType.TenDrawEquip:
                        if (HasTickets(drawType))
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.EquipTickets, 10, EQUIP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Equip", (int)decItemDto.num, 0, "normal equipment");
                        }
                        else
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, TenDrawEquipDiamond, EQUIP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Equip", 0, (int)decItemDto.num, "normal equipment");
                        }
                        if (Global.gApp.gGameItemFactory.ReduceItem(decItemDto))
                        {
                            DrawEquip(10 * DiamondOnceDrawEquipCount, drawType);
                            return true;
                        }
                        return false;

                    case DrawType.OnceDrawWeaponUpgradeProp:
                        if (HasTickets(drawType))
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.WeaponUpgradePropTickets, 1, WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Weapon", (int)decItemDto.num, 0, "normal weapon");
                        }
                        else
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, OnceDrawWeaponUpgradePropDiamond, WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Weapon", 0, (int)decItemDto.num, "normal weapon");
                        }
                        if (Global.gApp.gGameItemFactory.ReduceItem(decItemDto))
                        {
                            DrawWeaponUpgradeProp(DiamondOnceDrawWeaponnUpgradePropCount, drawType);
                            return true;
                        }
                        return false;

                    case DrawType.TenDrawWeaponUpgradeProp:
                        if (HasTickets(drawType))
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.WeaponUpgradePropTickets, 10, WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Weapon", (int)decItemDto.num, 0, "normal weapon");
                        }
                        else
                        {
                            decItemDto = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, TenDrawWeaponUpgradePropDiamond, WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR);
                            DYThinkingLog.LotteryEvent("Weapon", 0, (int)decItemDto.num, "normal weapon");
                        }
                        if (Global.gApp.gGameItemFactory.ReduceItem(decItemDto))
                        {
                            DrawWeaponUpgradeProp(10 * DiamondOnceDrawWeaponnUpgradePropCount, drawType);
                            return true;
                        }
                        return false;
                }
                return false;
            }

            /// <summary>
            /// An ad draw is possible only while the daily limit has room and the cooldown timer
            /// reports a negative remaining time.
            /// </summary>
            public bool CanAdDraw(int drawType)
            {
                switch (drawType)
                {
                    case DrawType.AdDrawEquip:
                        return CheckADCount(drawType) && Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(AD_DRAW_EQUIP_REFRESH_TYPE) < 0;
                    case DrawType.AdDrawWeaponUpgradeProp:
                        return CheckADCount(drawType) && Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(AD_DRAW_WEAPON_UPGRADE_PROP_REFRESH_TYPE) < 0;
                }
                return false;
            }

            /// <summary>
            /// Runs count single weapon-upgrade-prop draws. Each one first advances the lifetime
            /// counter, so the first draw ever is number 1. A fixed reward from
            /// HasSucceedPseudorandom for that exact number wins; if there is none, a chip
            /// guarantee is tried (paid path only); if that also fails, a normal drop is rolled.
            /// Counters are saved, and the merged list and weapon flag are rebuilt after.
            /// </summary>
            private void DrawWeaponUpgradeProp(int count, int drawType)
            {
                AllDrawReward.Clear();
                int drawWeaponReward = 10012;
                switch (drawType)
                {
                    case DrawType.OnceDrawWeaponUpgradeProp:
                    case DrawType.TenDrawWeaponUpgradeProp:
                        for (int i = 0; i < count; i++)
                        {
                            m_GameData.DrawWeaponUpgradePropCount++;
                            if (!HasSucceedPseudorandom(m_GameData.DrawWeaponUpgradePropCount, DYGeneralConfigConstVal.ONCEDRAWWEAPUPGRADEPROPREWARD, WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR))
                            {
                                if (!ChipGuarantees())
                                {
                                    AddReward(DYDropMgr.NormalDrop(drawWeaponReward), WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR);
                                }
                            }
                        }
                        // count is divided back by the per-purchase size, so a ten-draw of 10
                        // single draws reports 10 purchases to quest and filter listeners.
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.DRAWWEAPONUPGRADEPROPCOUNT, count / DiamondOnceDrawWeaponnUpgradePropCount);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.LOTTERY_COUNT, count / DiamondOnceDrawWeaponnUpgradePropCount, 0, 0, 0, 0));
                        break;
                    // The ad path advances both the lifetime ad counter, which is keyed for fixed
                    // rewards, and the daily counter, which is checked by CheckADCount and cleared
                    // by ResetData. It never applies the chip guarantee.
                    case DrawType.AdDrawWeaponUpgradeProp:
                        for (int i = 0; i < count; i++)
                        {
                            m_GameData.ADDrawWeaponUpgradePropSumCount++;
                            m_GameData.DailyADDrawWeaponUpgradePropCount++;
                            if (!HasSucceedPseudorandom(m_GameData.ADDrawWeaponUpgradePropSumCount, DYGeneralConfigConstVal.ONCEDRAWADWEAPUPGRADEPROPREWARD, WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR))
                            {
                                AddReward(DYDropMgr.NormalDrop(10011), WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR);
                            }
                        }
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.DRAWWEAPONUPGRADEPROPCOUNT, count / ADOnceDrawWeaponUpgradePropCount);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.LOTTERY_COUNT, count / ADOnceDrawWeaponUpgradePropCount, 0, 0, 0, 0));
                        break;
                }
                SaveLocalData();

                CheckNowWeaponNeedWeaponUpgradeProp();
            }

            /// <summary>
            /// The equipment version of the draw loop: the counter is advanced first, then the
            /// fixed reward for that draw number, then the guarantee table, then a normal drop.
            /// Unlike the weapon path, it only rebuilds m_SortReward at the end and leaves the
            /// weapon flag alone.
            /// </summary>
            private void DrawEquip(int count, int drawType)
            {
                AllDrawReward.Clear();
                int drawEquipReward = 10003;
                switch (drawType)
                {
                    case DrawType.OnceDrawEquip:
                    case DrawType.TenDrawEquip:
                        for (int i = 0; i < count; i++)
                        {
                            m_GameData.DrawEquipCount++;
                            if (!HasSucceedPseudorandom(m_GameData.DrawEquipCount, DYGeneralConfigConstVal.ONCEDRAWEQUIPREWARD, EQUIP_DRAW_BEHAVIOR))
                            {
                                if (!EquipGuarantees())
                                {
                                    AddReward(DYDropMgr.NormalDrop(drawEquipReward), EQUIP_DRAW_BEHAVIOR);
                                }
                            }
                        }

                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.DRAWEQUIPCOUNT, count / DiamondOnceDrawEquipCount);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.LOTTERY_COUNT, count / DiamondOnceDrawEquipCount, 0, 0, 0, 0));
                        // Only the paid equipment path sends ShopDrawUpPool, with the number of
                        // purchases made.
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopDrawUpPool, 21, count / DiamondOnceDrawEquipCount, 0, 0);
                        break;
                    case DrawType.AdDrawEquip:
                        for (int i = 0; i < count; i++)
                        {
                            m_GameData.ADDrawEquipSumCount++;
                            m_GameData.DailyADDrawEquipCount++;
                            if (!HasSucceedPseudorandom(m_GameData.ADDrawEquipSumCount, DYGeneralConfigConstVal.ADONCEDRAWEQUIPREWARD, EQUIP_DRAW_BEHAVIOR))
                            {
                                // Cumulative AD draws that are not a multiple of
                                // ADDrawEquipGuaranteesCount roll drop 10001; every multiple rolls
                                // 10002 instead. Example: with 10, draws 10, 20, 30 use 10002.
                                if (m_GameData.ADDrawEquipSumCount % ADDrawEquipGuaranteesCount != 0)
                                {
                                    AddReward(DYDropMgr.NormalDrop(10001), EQUIP_DRAW_BEHAVIOR);
                                }
                                else
                                {
                                    AddReward(DYDropMgr.NormalDrop(10002), EQUIP_DRAW_BEHAVIOR);
                                }
                            }
                        }

                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.QuestChange, DYFilterTypeConstVal.DRAWEQUIPCOUNT, count / ADOnceDrawEquipCount);
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.FilterDataChange, FilterDataChange.GetNewStruct(DYFilterTypeConstVal.LOTTERY_COUNT, count / ADOnceDrawEquipCount, 0, 0, 0, 0));
                        break;
                }
                SaveLocalData();

                SortReward();
            }

            /// <summary>
            /// Walks the [period, dropId] pairs in array order and grants the drop of the first
            /// period that divides DrawEquipCount. Example: with [10, x, 50, y], draw 50 matches 10
            /// first and gets x. Returns false when no period divides the count, and the caller
            /// then rolls a normal drop.
            /// </summary>
            private bool EquipGuarantees()
            {
                for (int i = 0; i < DiamonDrawEquipGuaranteesCfg.Length; i += 2)
                {
                    if (m_GameData.DrawEquipCount % DiamonDrawEquipGuaranteesCfg[i] == 0)
                    {
                        AddReward(DYDropMgr.NormalDrop(DiamonDrawEquipGuaranteesCfg[i + 1]), EQUIP_DRAW_BEHAVIOR);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Same pair walk as EquipGuarantees, run against the weapon-upgrade-prop counter and
            /// the chip table.
            /// </summary>
            private bool ChipGuarantees()
            {
                for (int i = 0; i < DiamonDrawChipGuaranteesCfg.Length; i += 2)
                {
                    if (m_GameData.DrawWeaponUpgradePropCount % DiamonDrawChipGuaranteesCfg[i] == 0)
                    {
                        AddReward(DYDropMgr.NormalDrop(DiamonDrawChipGuaranteesCfg[i + 1]), WEAPON_UPGRADE_PROP_DRAW_BEHAVIOR);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Converts each drop into an item DTO with the given behavior and grants it.
            /// AllDrawReward is handed to AddItem, and SortReward later reads whatever that list
            /// holds.
            /// </summary>
            private void AddReward(List<DropInfo> dropInfos, int behavior)
            {
                for (int i = 0; i < dropInfos.Count; i++)
                {
                    DYItemDTO itemDto = DYItemDTO.GetItemDto(dropInfos[i].DropItem, dropInfos[i].DropCount, behavior);
                    Global.gApp.gGameItemFactory.AddItem(itemDto, AllDrawReward, false);
                }
            }

            /// <summary>
            /// The config entry is read as triples [drawNumber, itemId, num]. If a triple's
            /// drawNumber equals count exactly, that item is granted and true is returned, which
            /// skips the guarantee and the normal drop for this draw. Only the first matching
            /// triple is used. The entry is read and parsed again on every single draw.
            /// </summary>
            private bool HasSucceedPseudorandom(int count, int generalConfigConstVal, int behavior)
            {
                string[] tempGeneralConfigData = Global.gApp.gGameData.GeneralConfigData.Get(generalConfigConstVal).contents;
                for (int i = 0; i < tempGeneralConfigData.Length; i += 3)
                {
                    if (Global.gApp.IntParse(tempGeneralConfigData[i]) == count)
                    {
                        DYItemDTO itemDto = DYItemDTO.GetItemDto(Global.gApp.IntParse(tempGeneralConfigData[i + 1]), Global.gApp.IntParse(tempGeneralConfigData[i + 2]), behavior);
                        Global.gApp.gGameItemFactory.AddItem(itemDto, AllDrawReward, false);
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// Does not check CanAdDraw itself, so callers must do so for the daily limit and
            /// cooldown to hold. ShopStateChange is broadcast for every type passed in, including
            /// types it does not handle.
            /// </summary>
            public void ADDraw(int drawType)
            {
                switch (drawType)
                {
                    case DrawType.AdDrawEquip:
                        AdDrawEquip();
                        break;
                    case DrawType.AdDrawWeaponUpgradeProp:
                        AdDrawWeaponUpgradeProp();
                        break;
                }
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopStateChange);
            }

            /// <summary>
            /// The cooldown timer is registered only while daily ad uses remain. After the last
            /// allowed ad no timer is started, so CanAdDraw stays false through CheckADCount until
            /// ResetData.
            /// </summary>
            private void AdDrawEquip()
            {
                DrawEquip(ADOnceDrawEquipCount, DrawType.AdDrawEquip);
                if (CheckADCount(DrawType.AdDrawEquip))
                {
                    Global.gApp.gSystemMgr.gTimeFreshMgr.Register(AD_DRAW_EQUIP_REFRESH_TYPE, m_ADDrawEquipCD, TimeFreshCallBack, true);
                }
            }

            private void AdDrawWeaponUpgradeProp()
            {
                DrawWeaponUpgradeProp(ADOnceDrawWeaponUpgradePropCount, DrawType.AdDrawWeaponUpgradeProp);
                if (CheckADCount(DrawType.AdDrawWeaponUpgradeProp))
                {
                    Global.gApp.gSystemMgr.gTimeFreshMgr.Register(AD_DRAW_WEAPON_UPGRADE_PROP_REFRESH_TYPE, m_ADDrawWeaponnUpgradePropCD, TimeFreshCallBack, true);
                }
            }

            /// <summary>
            /// Fired by the time-refresh manager when an ad cooldown ends. It broadcasts
            /// ShopStateChange so shop views can re-enable the ad button.
            /// </summary>
            private void TimeFreshCallBack(int timeRefreshActiveTypeConstVal)
            {
                switch (timeRefreshActiveTypeConstVal)
                {
                    case AD_DRAW_EQUIP_REFRESH_TYPE:
                    case AD_DRAW_WEAPON_UPGRADE_PROP_REFRESH_TYPE:
                        Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopStateChange);
                        break;
                }
            }

            /// <summary>
            /// Both sides are in single draws. Example: 5 ads a day with 2 draws each gives a limit
            /// of 10, so after 5 ads the counter is 10 and the check fails.
            /// </summary>
            public bool CheckADCount(int drawType)
            {
                switch (drawType)
                {
                    case DrawType.AdDrawEquip:
                        return m_GameData.DailyADDrawEquipCount < ADDrawEquipDailyCount * ADOnceDrawEquipCount;
                    case DrawType.AdDrawWeaponUpgradeProp:
                        return m_GameData.DailyADDrawWeaponUpgradePropCount < ADDrawWeaponnUpgradePropDailyCount * ADOnceDrawWeaponUpgradePropCount;
                }
                return false;
            }

            /// <summary>
            /// Remaining ad cooldown in milliseconds, clamped to 0 so a finished or absent timer
            /// never shows a negative value.
            /// </summary>
            public double GetDrawAdCd(int drawType)
            {
                switch (drawType)
                {
                    case DrawType.AdDrawEquip:
                        return Math.Max(Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(AD_DRAW_EQUIP_REFRESH_TYPE), 0);
                    case DrawType.AdDrawWeaponUpgradeProp:
                        return Math.Max(Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(AD_DRAW_WEAPON_UPGRADE_PROP_REFRESH_TYPE), 0);
                }
                return 0;
            }

            /// <summary>
            /// Formats remaining versus total daily ad uses. Example: daily 5, per ad 2, counter 6:
            /// 5 - 6 / 2 = 2, giving "2/5". Unknown types give an empty string.
            /// </summary>
            public string GetADDrawCountProgressString(int drawType)
            {
                switch (drawType)
                {
                    case DrawType.AdDrawEquip:
                        return (ADDrawEquipDailyCount - m_GameData.DailyADDrawEquipCount / ADOnceDrawEquipCount) + "/" + ADDrawEquipDailyCount;
                    case DrawType.AdDrawWeaponUpgradeProp:
                        return (ADDrawWeaponnUpgradePropDailyCount - m_GameData.DailyADDrawWeaponUpgradePropCount / ADOnceDrawWeaponUpgradePropCount) + "/" + ADDrawWeaponnUpgradePropDailyCount;
                }
                return "";
            }

            /// <summary>
            /// Same remaining-uses arithmetic as the progress string, returned as an int. Unknown
            /// types give 0.
            /// </summary>
            public int GetADDrawCount(int drawType)
            {
                switch (drawType)
                {
                    case DrawType.AdDrawEquip:
                        return ADDrawEquipDailyCount - m_GameData.DailyADDrawEquipCount / ADOnceDrawEquipCount;
                    case DrawType.AdDrawWeaponUpgradeProp:
                        return ADDrawWeaponnUpgradePropDailyCount - m_GameData.DailyADDrawWeaponUpgradePropCount / ADOnceDrawWeaponUpgradePropCount;
                }
                return 0;
            }

            public string GetADDrawCountString(int drawType)
            {
                switch (drawType)
                {
                    case DrawType.AdDrawEquip:
                        return (ADDrawEquipDailyCount - m_GameData.DailyADDrawEquipCount / ADOnceDrawEquipCount).ToString();
                    case DrawType.AdDrawWeaponUpgradeProp:
                        return (ADDrawWeaponnUpgradePropDailyCount - m_GameData.DailyADDrawWeaponUpgradePropCount / ADOnceDrawWeaponUpgradePropCount).ToString();
                }
                return "";
            }

            /// <summary>
            /// Shop badge: system 400 must be unlocked first. After that, an equipment ad also
            /// needs system 401 unlocked, while a weapon-prop ad or ticket-payable draw is enough
            /// on its own.
            /// </summary>
            public bool CheckShopRed()
            {
                if (DYUnlockSystemUtils.IsUnlockSystem(400, false))
                {
                    if ((CanAdDraw(DrawType.AdDrawEquip) && DYUnlockSystemUtils.IsUnlockSystem(401, false))
                        || CanAdDraw(DrawType.AdDrawWeaponUpgradeProp) || HasTicketsRed())
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary>
            /// True once lifetime paid equipment draws plus paid weapon-upgrade-prop draws reach
            /// the threshold in config entry 1111. Ad draws use separate counters and do not count
            /// toward it. The threshold is re-read on each call.
            /// </summary>
            public bool CanSkip()
            {
                int skipDrawCountValue = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(1111).content);
                return (m_GameData.DrawEquipCount + m_GameData.DrawWeaponUpgradePropCount) >= skipDrawCountValue;
            }
        }
    }
}
