/*
 * Manages the hero recruitment lottery. Once the unlock system opens, it reads the lottery
 * settings from general config, sets a one-time end time and registers daily and end-time refresh
 * callbacks. DrawHero first tries a floor (guaranteed) reward keyed to the next draw number. After
 * the hero is exchanged, it tries a "777" diamond jackpot instead, and otherwise makes a weighted
 * normal draw. The result fills a reward-id to prize-level dictionary, which LotteryDataToItem
 * turns into items or diamond-pot credit. CashLotteryReward trades chips for the hero, and the
 * leftover chips seed the pot. Per-pool counts, flags and the pot persist in m_GameData.
 */
namespace MELVILIX.DataMgr
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using Random = UnityEngine.Random;

    /// <summary>
    /// Pool indices, used both as dictionary keys and as indices into the two-slot config arrays.
    /// </summary>
    public class HeroDrawIndex
    {
        public static int OneHero = 0;
        public static int TwoHero = 1;
    }

    /// <summary>
    /// 英雄抽奖界面状态
    /// </summary>
    public class HeroDrawState
    {
        /// <summary>
        /// 正常抽奖
        /// </summary>
        public const int Normal = 0;
        /// <summary>
        /// 第一次抽得奖
        /// </summary>
        public const int First = 1;
        /// <summary>
        /// 保底抽奖得奖
        /// </summary>
        public const int Floor = 2;
        /// <summary>
        /// 777跳动状态
        /// </summary>
        public const int Super7 = 3;
    }

    /// <summary>
    /// One floor row: the draw number that triggers it, the prize level granted and the reward id
    /// granted.
    /// </summary>
    public class LotteryFloorInfo
    {
        public int LotteryFloorCount;
        public int LotteryFloorPrizeLv;
        public int LotteryFloorID;

        public LotteryFloorInfo(int lotteryFloorCount, int lotteryFloorPrizeLv, int lotteryFloorID)
        {
            LotteryFloorCount = lotteryFloorCount;
            LotteryFloorPrizeLv = lotteryFloorPrizeLv;
            LotteryFloorID = lotteryFloorID;
        }
    }
    public class DYHeroDrawMgr : DYBaseDataMgr<DYHeroDrawDTO>
    {
        /// <summary>
        /// Product ids matched in PurchasedSucceedImp; every pay id other than
        /// OneHeroDrawTicketsPayId is treated as the ten-draw pack.
        /// </summary>
        public static int OneHeroDrawTicketsPayId = 21001;//1次招募
        public static int TenHeroDrawTicketsPayId = 21002;//10次招募

        private const int HeroDrawUnlockSystemId = 915;
        private const int HeroDrawOverRefreshType = 20009;
        /// <summary>
        /// Item type passed to every DYItemDTO.CreateItemDto call in this class.
        /// </summary>
        private const int HeroDrawItemType = 45;

        /// <summary>
        /// 招募的英雄物品Id (0：热血英雄，1：绝艺英雄)
        /// </summary>
        public int[] LotteryRewardItemIds = new int[2];
        /// <summary>
        /// 奖励碎片物品Id (0：热血英雄，1：绝艺英雄)
        /// </summary>
        public int[] LotteryRewardChipItemIds = new int[2];

        /// <summary>
        /// Floor rows per pool; LoadGeneralConfig fills only the OneHero entry.
        /// </summary>
        public Dictionary<int, List<LotteryFloorInfo>> LotteryFloor = new Dictionary<int, List<LotteryFloorInfo>>();
        /// <summary>
        /// Base jackpot chance, divided by the pot's diamond count in DrawHero.
        /// </summary>
        public float[] Lottery777Prob = new float[2];
        /// <summary>
        /// Chip count needed for the exchange; below it, with no exchange made, floor rewards are
        /// checked.
        /// </summary>
        public int[] LotteryExchangeCount = new int[2];
        public int[] LotteryTimeLimit = new int[2];
        /// <summary>
        /// 碎片兑换成钻石的比率
        /// </summary>
        public int[] ChipToDiamondCount = new int[2];
        /// <summary>
        /// 奖池的初始钻石数
        /// </summary>
        public int[] InitDiamondCount = new int[2];

        //抽奖消耗道具对应的itemID，消耗道具的数量(招募券/神秘书籍)
        public Dictionary<int, int[]> RobotLotteryPrice = new Dictionary<int, int[]>();
        //每种奖励的出现的概率，比如由3种奖励，概率越大得到得可能也越高
        public int[] LotteryRewardRatio1 = new int[3];

        /// <summary>
        /// Extra tickets added on top of 10 when the ten-draw pack is bought.
        /// </summary>
        public int RobotLotteryExtraReward;

        //根据ItemId抽奖英雄的奖池下标，每个英雄只有一个下标(数字为0或1，对应DYHeroDraw_rewards中的数据，数据只有两个)
        public Dictionary<int, List<int>> LotteryRewardItemIndex = new Dictionary<int, List<int>>();

        /// <summary>
        /// Display list returned by LotteryDataToItem. It is cleared on every call, so callers
        /// should copy it before the next draw.
        /// </summary>
        private List<DYItemDTO> m_ShowItemDTOs = new List<DYItemDTO>();

        /// <summary>
        /// Display list for the last ticket purchase, cleared at the start of each purchase.
        /// </summary>
        public List<DYItemDTO> Tickets = new List<DYItemDTO>();

        //伪随机
        private System.Random m_Random;
        /// <summary>
        /// 加载本地数据
        /// </summary>
        public override void LoadLocalData()
        {
            LoadFileImp("herodraw");
        }

        /// <summary>
        /// 初始化数据(配置读取之后调用)
        /// </summary>
        public override void InitDataImp()
        {
            // While the system is locked, InitData waits for the main-pass event. Remove-then-add
            // keeps a single subscription on re-init, and marking the message permanent keeps the
            // listener registered.
            if (!DYUnlockSystemUtils.IsUnlockSystem(HeroDrawUnlockSystemId, false))
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, InitData);
                Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, InitData);
                Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
                return;
            }
            InitData();
        }

        private void InitData()
        {
            // Rechecked because the pass event fires for every pass, not only the one that unlocks
            // the system; once unlocked, the listener is dropped.
            if (DYUnlockSystemUtils.IsUnlockSystem(HeroDrawUnlockSystemId, false))
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, InitData);

                //为复用消除一次全局事件需要
                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(DayFresh);
                Global.gApp.gSystemMgr.gDayFreshMgr.Register(DayFresh);

                // Config must load before the loop below reads LotteryRewardItemIds.
                LoadGeneralConfig();
                //保底抽奖信息
                InitOnce();

                //定时刷新监听
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(HeroDrawOverRefreshType, BroadcastOverMsg);
                // The delay is the remaining milliseconds until OverTime, and the unregister call
                // first prevents a duplicate timer.
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(HeroDrawOverRefreshType, m_GameData.OverTime - DateTimeUtil.GetMills(System.DateTime.Now), BroadcastOverMsg, true);

                for (int index = 0; index < LotteryRewardItemIds.Length; index++)
                {
                    // Registers pool data for each configured reward item; a zero id (an unfilled
                    // slot) is skipped.
                    if (LotteryRewardItemIds[index] != 0)
                        m_GameData.AddData(LotteryRewardItemIds[index], index);
                }
                SaveLocalData();
            }
        }

        private void InitOnce()
        {
            //保底奖池结束时间
            if (m_GameData.GetOverTime() < 0)
            {
                //保底时间
                int overTime = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWOVER).content);
                // Example: a config value of 4320 minutes puts the end three days from first init.
                m_GameData.SetOverTime(DateTimeUtil.GetMills(System.DateTime.Now.AddMinutes(overTime)));
                SaveLocalData();
            }
        }

        private void BroadcastOverMsg(int timeRefreshActiveTypeConstVal)
        {
            // Broadcasts only for this manager's own refresh type.
            if (timeRefreshActiveTypeConstVal == HeroDrawOverRefreshType)
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDrawOver);
        }

        private void LoadGeneralConfig()
        {
            #region 抽热血英雄
            // contents[1] is the hero item id and contents[0] is its chip item id.
            LotteryRewardItemIds[0] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWHEROMSG1).contents[1]);
            LotteryRewardChipItemIds[0] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWHEROMSG1).contents[0]);

            LotteryFloor.Clear();
            LotteryFloor.Add(HeroDrawIndex.OneHero, new List<LotteryFloorInfo>());
            string[] floorCountAndReward = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWFLOORCOUNTANDREWARD1).contents;
            // The config is a flat list of triples: count, prize level, reward id. For example,
            // "10,2,1005,30,3,1010" gives rows (10,2,1005) and (30,3,1010).
            for (int configIndex = 0; configIndex < floorCountAndReward.Length; configIndex += 3)
            {
                int lotteryFloorCount = Global.gApp.IntParse(floorCountAndReward[configIndex]);
                int lotteryFloorPrizeLv = Global.gApp.IntParse(floorCountAndReward[configIndex + 1]);
                int lotteryFloorId = Global.gApp.IntParse(floorCountAndReward[configIndex + 2]);
                LotteryFloorInfo lotteryFloorInfo = new LotteryFloorInfo(lotteryFloorCount, lotteryFloorPrizeLv, lotteryFloorId);
                LotteryFloor[HeroDrawIndex.OneHero].Add(lotteryFloorInfo);
            }

            // Only pool 0 is filled here, so the pool-1 slots of these arrays stay 0.
            ChipToDiamondCount[0] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWJACKPOTDIAMOND1).content);
            InitDiamondCount[0] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWINITIADIAMONDLCOUNT1).content);
            LotteryTimeLimit[0] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWDAYLIMTCOUNT).content);

            Lottery777Prob[0] = Global.gApp.FloatParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAW777PRO).content);
            LotteryExchangeCount[0] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWEXCHANGECOUNT).content);
            RobotLotteryPrice.Clear();
            int[] robotLotteryPriceHero1 = new int[2];
            robotLotteryPriceHero1[0] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWROLERICE1).contents[0]);
            robotLotteryPriceHero1[1] = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWROLERICE1).contents[1]);
            RobotLotteryPrice.Add(HeroDrawIndex.OneHero, robotLotteryPriceHero1);
            string[] rewardRatio1 = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWREWARDRATIO1).contents;
            // Entry i is the multiplier for prize level i+1 in LotteryDataToItem.
            for (int index = 0; index < rewardRatio1.Length; index++)
            {
                LotteryRewardRatio1[index] = Global.gApp.IntParse(rewardRatio1[index]);
            }
            RobotLotteryExtraReward = Global.gApp.IntParse(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.HERODRAWROLEEXTRAREWARD).content);
            LotteryRewardItemIndex.Clear();
            List<int> lotteryRewardItemIndex1 = new List<int>();
            List<int> lotteryRewardItemIndex2 = new List<int>();
            LotteryRewardItemIndex.Add(HeroDrawIndex.OneHero, lotteryRewardItemIndex1);
            LotteryRewardItemIndex.Add(HeroDrawIndex.TwoHero, lotteryRewardItemIndex2);
            var heroRewards = Global.gApp.gGameData.HeroDraw_Rewards.items;
            // Reward ids of 2000 and above go to the TwoHero list, and lower ids go to the OneHero
            // list.
            for (int index = 0; index < heroRewards.Length; index++)
            {
                if (heroRewards[index].id >= 2000)
                {
                    lotteryRewardItemIndex2.Add(heroRewards[index].id);
                    continue;
                }
                lotteryRewardItemIndex1.Add(heroRewards[index].id);
            }
            #endregion
        }

        /// <summary>
        /// 每日刷新
        /// </summary>
        private void DayFresh()
        {
            // Each day restores the first-day flag and resets today's draw count, then asks the UI
            // to refresh its red dot.
            m_GameData.SetFirstDay(1);

            //重置英雄招募总次数
            m_GameData.ResetTodayLotteryCount();

            SaveLocalData();

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDrawRedState);
        }

        //判断是否首日(英雄译志柜)
        public bool IsFirstDay()
        {
            // A stored value of 1 marks the first day; FirstDay sets it back to 0.
            return m_GameData.GetFirstDay() == 1;
        }

        //取消首日标记
        public void FirstDay()
        {
            m_GameData.SetFirstDay(0);
            SaveLocalData();

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.HeroDrawRedState);
        }

        /// <summary>
        /// 购买门票
        /// </summary>
        public void BuyTickets(int payID)
        {
            Global.gApp.gSdkMgr.ChargeSDKMgr.BuyProduct(payID);
        }

        public static void OnBuyProductSucess(int payID)
        {
            Global.gApp.gSystemMgr.gHeroDrawMgr.PurchasedSucceedImp(payID);
        }


        public void PurchasedSucceedImp(int payID)
        {
            // Each purchase goes to the OneHero pool's cost item: 1 ticket for the single pack, or
            // 10 + RobotLotteryExtraReward for any other pay id. Example: an extra of 1 gives 11
            // tickets.
            Tickets.Clear();
            //购买成功
            if (payID == OneHeroDrawTicketsPayId)
            {
                //1抽门票
                DYItemDTO itemDTO = DYItemDTO.CreateItemDto(RobotLotteryPrice[HeroDrawIndex.OneHero][0], 1, HeroDrawItemType);
                Global.gApp.gGameItemFactory.AddItem(itemDTO, Tickets, false);
            }
            else
            {
                //10抽门票
                DYItemDTO itemDTO = DYItemDTO.CreateItemDto(RobotLotteryPrice[HeroDrawIndex.OneHero][0], 10 + RobotLotteryExtraReward, HeroDrawItemType);
                Global.gApp.gGameItemFactory.AddItem(itemDTO, Tickets, false);
            }
        }

        //判断还有没有抽奖次数
        public bool HasCountLimit(int heroIndex)
        {
            // Delegates to the saved data, using this pool's daily limit from config.
            return m_GameData.HasCountLimit(heroIndex, LotteryTimeLimit[heroIndex]);
        }

        //是否有足够的门票或书籍
        public bool HasReduceItemrawHero(int heroIndex)
        {
            // Checks for the full price pair, for example [ticketId, 1].
            return Global.gApp.gGameItemFactory.CanReduceItem(DYItemDTO.CreateItemDto(RobotLotteryPrice[heroIndex][0], RobotLotteryPrice[heroIndex][1], HeroDrawItemType));
        }

        //抽奖消耗
        public void ReduceItemrawHero(int heroIndex)
        {
            // The cost is deducted only when it can be paid in full; otherwise nothing happens.
            if (HasReduceItemrawHero(heroIndex))
            {
                DYItemDTO itemDTO = DYItemDTO.CreateItemDto(RobotLotteryPrice[heroIndex][0], RobotLotteryPrice[heroIndex][1], HeroDrawItemType);
                Global.gApp.gGameItemFactory.ReduceItem(itemDTO);
            }
        }


        /// <summary>
        /// 英雄译志
        /// </summary>
        public bool DrawHero(out int prizeLv, out int lotteryState, int heroIndex, Dictionary<int, int> lotteryData)
        {
            // Does not deduct the cost; it only checks that the cost can be paid, so callers pair
            // it with ReduceItemrawHero. On true, lotteryData holds reward id to prize level, and
            // the total count has risen by one.
            bool drawResult = false;

            lotteryData.Clear();
            prizeLv = 0;
            lotteryState = HeroDrawState.Normal;

            if (!HasReduceItemrawHero(heroIndex))
                return false;
            if (m_GameData.DataIsNull(heroIndex))
                return false;
            // A fresh seed for every draw, taken from Unity's global generator.
            m_Random = new System.Random(Random.Range(0, int.MaxValue));
            double countNum = Global.gApp.gGameItemFactory.GetItemCount(LotteryRewardChipItemIds[heroIndex]);
            // Floor rewards apply only before the exchange and while chips are below the exchange
            // count. A row matches when its count equals the draw about to happen, so with a total
            // of 9, a row with count 10 fires.
            if (!IsExchange(heroIndex) && countNum < LotteryExchangeCount[heroIndex])
            {
                for (int index = 0; index < LotteryFloor[heroIndex].Count; index++)
                {
                    if (LotteryFloor[heroIndex][index].LotteryFloorCount == m_GameData.GetTotalLotteryCount(heroIndex) + 1)
                    {
                        drawResult = RoleLotteryFloor(heroIndex, out prizeLv, lotteryData, LotteryFloor[heroIndex][index]);
                        lotteryState = HeroDrawState.Floor;
                    }
                }
            }
            else if (IsExchange(heroIndex) && Random.Range(0.001f, 1) <= (Lottery777Prob[heroIndex] / m_GameData.GetDiamondCount(heroIndex)))
            {
                // 钻石数量判断
                lotteryState = HeroDrawState.Super7;
                prizeLv = 1;
                drawResult = true;
            }
            // A failed floor draw, or no special case at all, falls back to the normal weighted
            // draw; a Floor state is then replaced by Normal.
            if (!drawResult)
            {
                lotteryState = HeroDrawState.Normal;
                drawResult = RobotNormalLottery(heroIndex, out prizeLv, lotteryData);
            }
            if (drawResult)
            {
                AddLotteryCount(heroIndex);
            }
            return drawResult;
        }

        /// <summary>
        /// Increments and saves immediately, so floor matching in the next draw sees the new total.
        /// </summary>
        private void AddLotteryCount(int heroIndex)
        {
            if (m_GameData.DataIsNull(heroIndex))
                return;
            m_GameData.AddLotteryCount(heroIndex);
            SaveLocalData();
        }

        /// <summary>
        /// 机器人保底抽奖
        /// </summary>
        private bool RoleLotteryFloor(int heroIndex, out int prizeLv, Dictionary<int, int> lotteryData, LotteryFloorInfo lotteryFloorInfo)
        {
            prizeLv = 0;
            // Only the OneHero pool has floor rows. For any other pool, prizeLv stays 0 and the
            // draw succeeds with no rewards.
            if (heroIndex == HeroDrawIndex.OneHero)
            {
                prizeLv = lotteryFloorInfo.LotteryFloorPrizeLv;
                int rewardId = lotteryFloorInfo.LotteryFloorID;
                lotteryData.Add(rewardId, prizeLv);
            }
            // The floor reward fills one slot, and level-3 rewards fill the rest: level 1 gives 1
            // reward, level 2 gives 2 and level 3 gives 3. The floor reward's id is already in
            // lotteryData, so it cannot be picked again.
            if (prizeLv == 2)
            {
                int rewardId = GetLotteryRewardIdByPrizeLv(heroIndex, 3, lotteryData);
                if (rewardId == 0)
                    return false;
                lotteryData.Add(rewardId, 3);
            }
            else if (prizeLv == 3)
            {
                for (int index = 0; index < 2; index++)
                {
                    int rewardId = GetLotteryRewardIdByPrizeLv(heroIndex, 3, lotteryData);
                    if (rewardId == 0)
                        return false;
                    lotteryData.Add(rewardId, 3);
                }
            }
            return true;
        }


        private bool RobotNormalLottery(int heroIndex, out int prizeLv, Dictionary<int, int> lotteryData)
        {
            // Normal draws always yield level-matched sets: level 1 gives one level-1 reward,
            // level 2 gives a level-2 plus a level-3, and level 3 gives three level-3 rewards. Any
            // failed pick aborts the draw with false.
            prizeLv = GetPrizeLvByTotalCount(heroIndex);
            if (prizeLv == 1)
            {
                int rewardId = GetLotteryRewardIdByPrizeLv(heroIndex, 1, lotteryData);
                if (rewardId == 0)
                    return false;
                lotteryData.Add(rewardId, 1);
            }
            else if (prizeLv == 2)
            {
                int rewardId = GetLotteryRewardIdByPrizeLv(heroIndex, 2, lotteryData);
                if (rewardId == 0)
                    return false;
                lotteryData.Add(rewardId, 2);
                rewardId = GetLotteryRewardIdByPrizeLv(heroIndex, 3, lotteryData);
                if (rewardId == 0)
                    return false;
                lotteryData.Add(rewardId, 3);
            }
            else if (prizeLv == 3)
            {
                for (int index = 0; index < 3; index++)
                {
                    int rewardId = GetLotteryRewardIdByPrizeLv(heroIndex, 3, lotteryData);
                    if (rewardId == 0)
                        return false;
                    lotteryData.Add(rewardId, 3);
                }
            }
            return true;
        }

        //根据招募次数确定奖励等级
        private int GetPrizeLvByTotalCount(int index)
        {
            DYHeroDraw_count hd_counts = Global.gApp.gGameData.HeroDraw_Count;
            DYHeroDraw_countItem hd_cout = null;
            for (int configIndex = 0; configIndex < hd_counts.items.Length; configIndex++)
            {
                var tt_cout = hd_counts.items[configIndex];
                // Among the rows whose count is at least the current total, this keeps the one
                // with the smallest count. If none qualifies, the last row is used. For example,
                // with rows 10 and 50 and a total of 5, row 10 is kept.
                if (m_GameData.GetTotalLotteryCount(index) <= tt_cout.count)
                {
                    if (hd_cout == null)
                    {
                        hd_cout = tt_cout;
                    }
                    else if (tt_cout.count < hd_cout.count)
                    {
                        hd_cout = tt_cout;
                    }
                }
            }
            if (hd_cout == null)
                hd_cout = hd_counts.items[hd_counts.items.Length - 1];

            // A weighted roll over the row's three weights. Example: 50, 30 and 20 give a total of
            // 100 and a roll from 1 to 100. Rolls 1–50 give level 1, 51–80 give level 2 and 81–100
            // give level 3. The TwoHero pool always gets level 3.
            if (index == HeroDrawIndex.OneHero)
            {
                int prizeTotal = hd_cout.Prize1 + hd_cout.Prize2 + hd_cout.Prize3;
                int randomNum = m_Random.Next(1, prizeTotal + 1);
                int prize1 = 0;
                if (randomNum > prize1 && randomNum <= prize1 + hd_cout.Prize1)
                {
                    return 1;
                }
                prize1 = prize1 + hd_cout.Prize1;
                if (randomNum > prize1 && randomNum <= prize1 + hd_cout.Prize2)
                {
                    return 2;
                }
                prize1 = prize1 + hd_cout.Prize2;
                if (randomNum > prize1)
                {
                    return 3;
                }
            }
            return 3;
        }
        /// <summary>
        /// 随机某奖型的物品
        /// 英雄抽奖
        /// </summary>
        private int GetLotteryRewardIdByPrizeLv(int index, int prizeLv, Dictionary<int, int> lotteryData)
        {
            List<int[]> prizeLvs = new List<int[]>();
            // Takes the five [rewardId, weight] pairs from the first row with this prize level;
            // any pool other than OneHero gets no candidates.
            if (index == HeroDrawIndex.OneHero)
            {
                var hd_prizeLvs = Global.gApp.gGameData.HeroDra_PrizeLv;
                foreach (var tt_prizeItem in hd_prizeLvs.items)
                {
                    if (prizeLv == tt_prizeItem.prizeLv)
                    {
                        prizeLvs.Add(tt_prizeItem.reward1);
                        prizeLvs.Add(tt_prizeItem.reward2);
                        prizeLvs.Add(tt_prizeItem.reward3);
                        prizeLvs.Add(tt_prizeItem.reward4);
                        prizeLvs.Add(tt_prizeItem.reward5);
                        break;
                    }
                }
            }
            //筛掉不满足条件的
            int weightTotal = 0;
            for (int prizeLvsIndex = 0; prizeLvsIndex < prizeLvs.Count; prizeLvsIndex++)
            {
                var prizeInfo = prizeLvs[prizeLvsIndex];
                if (!lotteryData.ContainsKey(prizeInfo[0]))
                {
                    weightTotal += prizeInfo[1];
                }
            }
            // Example: weights 10, 20 and 30, with the first id already drawn, give a total of 50.
            // Rolls 1–20 pick the second id and 21–50 the third. With no candidates left, the
            // total is 0, nothing matches and 0 is returned.
            int randomNum = m_Random.Next(1, weightTotal + 1);
            int prizeWeight = 0;
            for (int prizeLvsIndex = 0; prizeLvsIndex < prizeLvs.Count; prizeLvsIndex++)
            {
                var prizeInfo = prizeLvs[prizeLvsIndex];
                if (!lotteryData.ContainsKey(prizeInfo[0]))
                {
                    if (randomNum > prizeWeight && randomNum <= prizeWeight + prizeInfo[1])
                    {
                        return prizeInfo[0];
                    }
                    prizeWeight = prizeWeight + prizeInfo[1];
                }
            }
            Debug.LogError(index.ToString() + " prizeLv " + prizeLv.ToString() + " 抽奖失败");
            // 0 signals failure to every caller.
            return 0;
        }

        /// <summary>
        /// 抽奖后处理
        /// </summary>
        public List<DYItemDTO> LotteryDataToItem(int heroIndex, int lotteryState, Dictionary<int, int> lotteryData)
        {
            // The return value depends on the path: an empty new list when the pool data is
            // missing, the jackpot list for Super7, null for a pool other than OneHero, and
            // otherwise the shared m_ShowItemDTOs.
            List<DYItemDTO> itemDtos = new List<DYItemDTO>(3);
            m_ShowItemDTOs.Clear();
            if (m_GameData.DataIsNull(heroIndex))
                return itemDtos;
            //777跳动处理
            if (lotteryState == HeroDrawState.Super7)
            {
                // The jackpot pays the whole pot in diamonds, then resets it to the configured
                // starting count.
                DYItemDTO itemDTO = DYItemDTO.CreateItemDto(DYSpecialItemIdConstVal.Diamond, m_GameData.GetDiamondCount(heroIndex), HeroDrawItemType);
                Global.gApp.gGameItemFactory.AddItem(itemDTO, null, false);

                m_GameData.SetDiamondCount(heroIndex, InitDiamondCount[heroIndex]);
                SaveLocalData();
                itemDtos.Add(itemDTO);

                return itemDtos;
            }
            int[] lotteryRewardRatio;
            if (heroIndex == HeroDrawIndex.OneHero)
            {
                lotteryRewardRatio = LotteryRewardRatio1;
            }
            else
            {
                return null;
            }
            bool isChangeChips = false;
            // 转换/存储物品
            foreach (var lottery in lotteryData)
            {
                var reward = Global.gApp.gGameData.HeroDraw_Rewards.Get(lottery.Key);
                int itemId;
                double count;
                if (lottery.Value == 1)
                {
                    itemId = reward.prize1[0];
                    count = reward.prize1[1];
                }
                else if (lottery.Value == 2)
                {
                    itemId = reward.prize2[0];
                    count = reward.prize2[1];
                }
                else
                {
                    itemId = reward.prize3[0];
                    count = reward.prize3[1];
                }
                // The per-level multiplier scales the configured count: a level-2 reward of 5 with
                // ratios [1,2,3] yields 10.
                count = lotteryRewardRatio[lottery.Value - 1] * count;
                if (itemId == DYSpecialItemIdConstVal.GOLD)
                {
                    count = DYDropMgr.DropGoldCount(itemId, count);
                }
                // 兑换过英雄后碎片转为钻石
                else if (itemId == LotteryRewardChipItemIds[heroIndex])
                {
                    // After the exchange, chips are not granted. Each chip adds ChipToDiamondCount
                    // diamonds to the pot and is still listed for display.
                    if (m_GameData.IsExchange(heroIndex))
                    {
                        isChangeChips = true;
                        m_GameData.AddDiamondCount(heroIndex, ChipToDiamondCount[heroIndex] * count);
                        m_ShowItemDTOs.Add(DYItemDTO.CreateItemDto(itemId, count, HeroDrawItemType));
                        continue;
                    }

                }
                DYItemDTO itemDTO = DYItemDTO.CreateItemDto(itemId, count, HeroDrawItemType);
                itemDtos.Add(itemDTO);
            }
            // The pot changed in memory only, so it is saved once after the loop.
            if (isChangeChips)
                SaveLocalData();
            if (itemDtos.Count > 0)
            {
                for (int index = 0; index < itemDtos.Count; index++)
                {
                    // AddItem records what was actually granted into the display list, which
                    // becomes the return value.
                    Global.gApp.gGameItemFactory.AddItem(itemDtos[index], m_ShowItemDTOs, false);
                }
            }
            return m_ShowItemDTOs;
        }
        /// <summary>
        /// 兑换碎片 (注意，只有英雄抽奖使用到了)
        /// </summary>
        public bool CashLotteryReward(int heroIndex, out double residueChipCount)
        {
            residueChipCount = 0;
            if (m_GameData.DataIsNull(heroIndex))
                return false;
            // Exchanging is one-time per pool; once done, chips feed the pot instead.
            if (IsExchange(heroIndex))
                return false;
            DYHeroMgr tt_heroMgr = Global.gApp.gSystemMgr.gHeroMgr;
            DYHeroItem tt_item = Global.gApp.gGameData.HeroDataN.Get(LotteryRewardItemIds[heroIndex]);
            if (tt_item == null)
            {
                return false;
            }
            double countNum = Global.gApp.gGameItemFactory.GetItemCount(LotteryRewardChipItemIds[heroIndex]);
            if (countNum < LotteryExchangeCount[heroIndex])
            {
                return false;
            }
            // All chips are removed at once, not only the exchange cost.
            DYItemDTO itemDTO = DYItemDTO.CreateItemDto(LotteryRewardChipItemIds[heroIndex], countNum, HeroDrawItemType);
            Global.gApp.gGameItemFactory.ReduceItem(itemDTO);

            // The hero costs LotteryExchangeCount chips only if it is not owned yet. If it is
            // owned, every chip converts.
            if (tt_heroMgr.GetHeroInfoById(tt_item.id) == null)
            {
                countNum = countNum - LotteryExchangeCount[heroIndex];
            }
            // Example: 130 chips, a cost of 100, a rate of 5 and a start of 1000 give a pot of
            // 1000 + 30×5 = 1150, with 30 reported back. An owned hero gives 1000 + 650.
            m_GameData.SetDiamondCount(heroIndex, InitDiamondCount[heroIndex]);
            if (countNum > 0)
            {
                residueChipCount = countNum;
                m_GameData.AddDiamondCount(heroIndex, ChipToDiamondCount[heroIndex] * countNum);
            }
            m_GameData.SetExchange(heroIndex);
            // Checked again to decide whether to add the hero; the check must come before AddHero,
            // since the hero is owned afterwards.
            if (tt_heroMgr.GetHeroInfoById(tt_item.id) == null)
            {
                tt_heroMgr.AddHero(tt_item.id);
            }
            SaveLocalData();

            return true;
        }
        public int GetLotteryRewardItemIndex(int index, int id)
        {
            // Returns the position of id in the pool's reward list. An absent id returns 0, the
            // same as the first position.
            for (int rewardIndex = 0; rewardIndex < LotteryRewardItemIndex[index].Count; rewardIndex++)
            {
                if (LotteryRewardItemIndex[index][rewardIndex] == id)
                {
                    return rewardIndex;
                }
            }
            return 0;
        }

        public bool IsExchange(int heroIndex)
        {
            return m_GameData.IsExchange(heroIndex);
        }

        //返回对应奖池类型钻石（标志大奖）
        public double GetDiamondCount(int index)
        {
            if (!m_GameData.DataIsNull(index))
                return m_GameData.GetDiamondCount(index);
            return 0;
        }
        //返回对应奖池类型抽奖总次数
        public int GetTotalLotteryCount(int index)
        {
            if (!m_GameData.DataIsNull(index))
                return m_GameData.GetTotalLotteryCount(index);
            return 0;
        }

        public void SetAniSkip(int index, bool isSkip)
        {
            if (isSkip)
            {
                // Saved as 1 for skip and 0 for play.
                m_GameData.SetAniSkip(index, 1);
            }
            else
            {
                m_GameData.SetAniSkip(index, 0);
            }
            SaveLocalData();
        }

        public bool IsAniSkip(int index)
        {
            return m_GameData.IsSkip(index);
        }

        //判断机器时间是否在结束之后
        public bool CheckOver()
        {
            // Compares epoch milliseconds with the saved end time; true from the end time onward.
            if (DateTimeUtil.GetMills(DateTime.Now) >= m_GameData.OverTime)
            {
                return true;
            }
            return false;
        }

        public override bool IsActive()
        {
            // The manager counts as active only until the end time.
            return !CheckOver();
        }

        //未开启或者没有结束
        public bool IsLockAndNoOver()
        {
            // True while the system is locked, even after the end time, or while the lottery is
            // still running.
            return !DYUnlockSystemUtils.IsUnlockSystem(HeroDrawUnlockSystemId, false) || !CheckOver();
        }

        public string GetHeroDrawDt()
        {
            // Remaining time from the refresh timer, clamped at 0 before formatting.
            double surplusTime = Math.Max(Global.gApp.gSystemMgr.gTimeFreshMgr.GetLeftMillisecond(HeroDrawOverRefreshType), 0);
            return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(surplusTime);
        }
    }
}
