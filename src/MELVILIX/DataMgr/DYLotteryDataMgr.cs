/*
 * Runs a timed lottery behind DYUnlockSystemUtils.LotterDraw, persisting its end time, draw count,
 * drawn contents and red flag in m_GameData. On first unlock, InitData starts a countdown of
 * LOTTERY_TIME minutes and registers a daily red-flag refresh plus a timer that broadcasts
 * CheckLotteryOver at the end; while locked, it clears the end time. Each successful purchase goes
 * from OnBuyProductSucess to StartDrawImp, which picks a not-yet-drawn content from the matching
 * row's rate table, grants its reward and records it. The result is exposed through CurLottery and
 * CurLottery_contentItem, which StartRandomIndex uses to choose where the spin starts. A bonus
 * from LOTTERY_REWARD is also granted on any draw that brings the count to at least the number of
 * rows.
 */
namespace MELVILIX.DataMgr
{
    using System.Collections.Generic;

    public class DYLotteryDataMgr : DYBaseDataMgr<DYLotteryDTO>
    {
        public List<DYItemDTO> CurLottery { get; private set; }
        public DYLottery_contentItem CurLottery_contentItem { get; private set; }
        //随机滚动的位置
        public int RandomPos { get; private set; }
        /// <summary>
        /// Limit used by CheckDrawCount and CheckRed; it is a field and is not derived from the
        /// config row count.
        /// </summary>
        public int MaxCount = 8;//总可以抽取的次数

        public override void LoadLocalData()
        {
            this.LoadFileImp("lotterydata");
        }

        public override void InitDataImp()
        {
            // InitData runs before the check so an already unlocked lottery starts at once; the
            // listener is added only while locked, and InitData removes it after unlock.
            this.InitData();
            if (!DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.LotterDraw, false))
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, this.InitData);
                Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, this.InitData);
                Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);
            }
        }

        private void InitData()
        {
            if (DYUnlockSystemUtils.IsUnlockSystem(DYUnlockSystemUtils.LotterDraw, false))
            {
                Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, this.InitData);

                Global.gApp.gSystemMgr.gDayFreshMgr.UnRegister(this.DayFresh);
                Global.gApp.gSystemMgr.gDayFreshMgr.Register(this.DayFresh);

                this.FreshDayDt();
                
                #region 定时刷新的
                
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(TimeRefreshActiveTypeConstVal.LotteryDraw_Over, this.BroadcastOverMsg);
                // The delay is OverTime minus now in milliseconds, which is zero or negative once
                // the end has passed.
                Global.gApp.gSystemMgr.gTimeFreshMgr.Register(TimeRefreshActiveTypeConstVal.LotteryDraw_Over,
                    this.m_GameData.OverTime - DateTimeUtil.GetMills(System.DateTime.Now), this.BroadcastOverMsg, true);
                #endregion
            }
            else
            {
                // -1 means not started; resetting while locked makes the countdown start fresh on
                // unlock.
                if (m_GameData.OverTime != -1)
                {
                    //删除数据
                    m_GameData.OverTime = -1;
                    this.SaveLocalData();
                }
            }
        }

        #region 更新数据方法

        public void ResetCurLottery()
        {
            this.CurLottery = null;
            this.CurLottery_contentItem = null;
        }

        /// <summary>
        /// 第一次设置刷新时间
        /// </summary>
        private void FreshDayDt()
        {
            // Set only once, so later sessions keep the same end time. Example: LOTTERY_TIME 60
            // gives OverTime = now + 60 minutes, in milliseconds.
            if (m_GameData.OverTime == -1)
            {
                var time = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.LOTTERY_TIME)
                    .content;
                int t = Global.gApp.IntParse(time);
                m_GameData.OverTime = DateTimeUtil.GetMills(System.DateTime.Now.AddMinutes(t));
                this.SaveLocalData();
            }
        }

        /// <summary>
        /// Sets IsRed to 1 every day; SetRed clears it to 0.
        /// </summary>
        private void DayFresh()
        {
            //每天更新一次
            m_GameData.IsRed = 1;
            this.SaveLocalData();
        }

        /// <summary>
        /// 活动结束时广播通知刷新ui
        /// </summary>
        private void BroadcastOverMsg(int timeRefreshActiveTypeConstVal)
        {
            // Reacts only to the LotteryDraw_Over refresh type.
            if (timeRefreshActiveTypeConstVal == TimeRefreshActiveTypeConstVal.LotteryDraw_Over)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckLotteryOver);
            }
        }
        #endregion

        #region 抽奖逻辑
        public static void OnBuyProductSucess(int payId)
        {
            Global.gApp.gSystemMgr.gLotteryDataMgr.StartDrawImp(payId);
        }

        /// <summary>
        /// Uses the first row whose purchaseID matches; an unmatched payId does nothing. The row's
        /// rate pairs are filtered by HasDraw first, so a drawn content cannot be picked again.
        /// </summary>
        public void StartDrawImp(int payId)
        {
            for (var i = 0; i < Global.gApp.gGameData.Lottery_data.items.Length; i++)
            {
                if (Global.gApp.gGameData.Lottery_data.items[i].purchaseID == payId)
                {
                    var data = Global.gApp.gGameData.Lottery_data.items[i];
                    //选取对应的内容
                    var drawItem = DYDropMgr.LotteryDropItem(HasDraw(data.rate));
                    //累加抽奖次数
                    m_GameData.DrawCount++;
                    //根据抽出来的id获取内容
                    var lotteryContentItem = Global.gApp.gGameData.Lottery_content.Get(drawItem);
                    // DrawCount is incremented before AddReward, so the completion check there
                    // includes this draw.
                    this.AddReward(lotteryContentItem);
                    this.CurLottery_contentItem = lotteryContentItem;
                    //存储数据
                    m_GameData.LotteryData.Add(lotteryContentItem.id.ToString(), lotteryContentItem.pos);
                    SaveLocalData();
                    break;
                }
            }
        }
        
        /// <summary>
        /// Reuses CurLottery and clears it first, so the list only holds this draw's items.
        /// </summary>
        private void AddReward(DYLottery_contentItem lottery_contentItem)
        {
            if (this.CurLottery == null)
            {
                this.CurLottery = new List<DYItemDTO>();
            }
            else
            {
                this.CurLottery.Clear();
            }

            DYItemDTO gold = DYDropMgr.DropGoldNewItemDTO(lottery_contentItem.reward[0], lottery_contentItem.reward[1], DYBehaviorTypeConstVal.LotteryReward);
            Global.gApp.gGameItemFactory.AddItem(gold, CurLottery);

            //完成之后发送邮件
            if (this.GetDrawCount() >= Global.gApp.gGameData.Lottery_data.items.Length)
            {
                // Both contents entries are parsed as ints; the bonus is added with a null list,
                // so it does not appear in CurLottery.
                var strings = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.LOTTERY_REWARD).contents;
                gold = DYItemDTO.GetItemDto(Global.gApp.IntParse(strings[0]), Global.gApp.IntParse(strings[1]), DYBehaviorTypeConstVal.LotteryReward);
                Global.gApp.gGameItemFactory.AddItem(gold, null);
            }
        }


        /// <summary>
        /// 获取当前未抽取过的内容
        /// </summary>
        private int[] HasDraw(int[] dropData)
        {
            // Rate is read as pairs whose first number is checked with HasDraw; pairs already
            // drawn are dropped whole. Example: {5,10,6,20} with 5 drawn gives {6,20}.
            var list = new List<int>();
            //只有第二个是内容id，所以需要筛选出第二个
            for (int i = 0; i < dropData.Length; i += 2)
            {
                var index = dropData[i];
                if (!HasDraw(index))
                {
                    list.Add(dropData[i]);
                    list.Add(dropData[i + 1]);
                }
            }

            return list.ToArray();
        }

        /// <summary>
        /// 查询id是否已经抽过
        /// </summary>
        public bool HasDraw(int lotteryId)
        {
            if (m_GameData.LotteryData.ContainsKey(lotteryId.ToString()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Drawn contents count as drawn, except the one just drawn (the same reference as
        /// CurLottery_contentItem), so the spin still includes the slot it lands on.
        /// </summary>
        public bool HasCurDraw(DYLottery_contentItem lottery_contentItem)
        {
            if (m_GameData.LotteryData.ContainsKey(lottery_contentItem.id.ToString()))
            {
                //存在
                if (this.CurLottery_contentItem != null && lottery_contentItem == this.CurLottery_contentItem)
                {
                    //的连击的情况下，需要剔除新添加的
                    return false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// 随机滚动内容id
        /// </summary>
        public void StartRandomIndex()
        {
            // Collects the positions of undrawn contents plus the current one, in config order.
            List<int> poses = new List<int>();
            //先将存储的位置列表过滤掉已经抽过的
            for (var i = 0; i < Global.gApp.gGameData.Lottery_content.items.Length; i++)
            {
                if (!this.HasCurDraw(Global.gApp.gGameData.Lottery_content.items[i]))
                {
                    poses.Add(Global.gApp.gGameData.Lottery_content.items[i].pos);
                }
            }

            var nowPos = 0;
            // The start is three entries before the current position, wrapping around. Example: 5
            // positions with the current one at index 1 steps to 0, 4, then 3, so index 3 is used.
            // If the current position is not found, index 0 is used.
            for (int i = 0; i < poses.Count; i++)
            {
                if (this.CurLottery_contentItem.pos == poses[i])
                {
                    var temp = i;
                    for (int j = 0; j < 3; j++)
                    {
                        temp--;
                        if (temp < 0)
                        {
                            temp = poses.Count - 1;
                        }
                    }
                    nowPos = temp;
                }
            }

            this.RandomPos = poses[nowPos];
        }

        #endregion

        /// <summary>
        /// 获取当前已经抽取的此时
        /// </summary>
        public int GetDrawCount()
        {
            return m_GameData.DrawCount;
        }
        
        public bool CheckDrawCount()
        {
            return m_GameData.DrawCount < this.MaxCount;
        }

        /// <summary>
        /// Looks for the row whose rounds equals draws + 1; after 2 draws it looks for round 3, and
        /// it returns -1 when no row matches.
        /// </summary>
        public int GetCurPayId()
        {
            var lib = Global.gApp.gGameData.Lottery_data;
            var libItems = lib.items;
            for (var i = 0; i < libItems.Length; i++)
            {
                if (this.GetDrawCount() + 1 == libItems[i].rounds)
                {
                    return libItems[i].purchaseID;
                }
            }

            return -1;
        }

        public void SetRed()
        {
            m_GameData.IsRed = 0;
            //通知刷新红点
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckLotteryOver);
            this.SaveLocalData();
        }

        /// <summary>
        /// No red flag once LotteryData holds MaxCount entries, whatever IsRed holds.
        /// </summary>
        public bool CheckRed()
        {
            if (m_GameData.LotteryData.Count >= this.MaxCount)
            {
                return false;
            }
            return m_GameData.IsRed == 1;
        }

        /// <summary>
        /// An unset OverTime of -1 is already passed, so this returns true before the lottery has
        /// started.
        /// </summary>
        public bool CheckOver()
        {
            if (DateTimeUtil.GetMills(System.DateTime.Now) >= m_GameData.OverTime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查是否已经开始过活动并且在有效期内
        /// </summary>
        public bool CheckOpenOrOver()
        {
            // Unlike CheckOver, an unset end time returns false; the result is true only for a
            // lottery that started and has expired.
            if (m_GameData.OverTime <= 0)
            {
                return false;
            }
            
            if (DateTimeUtil.GetMills(System.DateTime.Now) >= m_GameData.OverTime)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 检查神级武器是否已经抽到
        /// </summary>
        public bool CheckGetGoodWP()
        {
            // Uses the enum value as the content id.
            return HasDraw((int)DYLottery_contentTypeVal.god_orange_weapon);
        }

        /// <summary>
        /// 获取存在时间
        /// </summary>
        public double GetCD()
        {
            // Remaining milliseconds plus 2000; the result goes negative 2 seconds after the end.
            return (m_GameData.OverTime - DateTimeUtil.GetMills(System.DateTime.Now) + 2000);
        }
    }
}
