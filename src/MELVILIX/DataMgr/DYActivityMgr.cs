using System;
using System.Collections.Generic;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// 活动type类型,与DYEvent_EventList表中type设置对应
    /// </summary>
    public class ActivityType
    {
        public const int Task = 1;                //任务
        public const int Purchase = 2;            //充值
        public const int Exchange = 3;            //兑换
        public const int FlyChess = 11;           //大富翁
        public const int Turntable = 12;          //连抽大转盘
        public const int ContinuousRecharge = 13; //连续充值
        public const int CumulativeRecharge = 14; //累积充值
        public const int ShopDrawUpPool = 21;     //抽卡伙伴卡池
        public const int ShopRobot = 22;          //机器人地图
    }

    /// <summary>
    /// 活动菜单管理类 DYEvent_EventList表结构：
    /// </summary>
    public class DYActivityMgr : DYBaseDataMgr<DYActivityDTO>
    {
        private const int TIME_REFRESH_ID_PREFIX = 100000;

        //注意：此类会根据时间状态发送各类型活动状态广播，各功能模块监听并做出相应变动。
        /// <summary>
        /// 活动管理类型--管理器字典
        /// </summary>
        private Dictionary<int, IActivityMgr> m_ActivityMgrs = new Dictionary<int, IActivityMgr>();
        public override void LoadLocalData()
        {
            LoadFileImp("activity");
        }

        public override void InitDataImp()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<FilterDataChange>(MsgIds.FilterDataChange, OnFilterDataChange);
            Global.gApp.gMsgDispatcher.AddListener<FilterDataChange>(MsgIds.FilterDataChange, OnFilterDataChange);
            InitData();
        }

        // ------------------ Data BEGIN ------------------
        //根据openday closeday activeday 不同，会将原表分类为：openButNotReach、openAndActive、activeDaying、closing、removed五种状态，这五种状态相关方法在后面封装。

        //完整数据
        private Dictionary<int, DYEvent_EventListItem> m_ValidData = new Dictionary<int, DYEvent_EventListItem>();

        private void InitData()
        {
            //数据初始化,构建M_VALIDDATA
            m_ValidData.Clear();
            var orginItems = Global.gApp.gGameData.EventListData.items;
            List<int> closedActIds = new List<int>();
            foreach (var v in orginItems)
            {
                //启动窗口后重新初始化会重新注册登陆后移除的时间刷新ID
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(GetTimeRefreshId(v), null);
                var isClosed = CheckCloseDay(v);
                if (m_GameData.OpenedList.Contains(v.id) && isClosed)
                {
                    if (m_GameData.OpenedList.Remove(v.id))
                    {
                        closedActIds.Add(v.id);
                    }
                }
                if (!isClosed)
                {
                    if (!CheckActiveDay(v))
                    {
                        //非已经关闭且未达到失效时间的数据直接可用，此字典数据在本函数执行过程中、原表数据没变化前保持基本不变、以保持数据一致性
                        m_ValidData.Add(v.id, v);
                    }
                    else
                    {
                        //达到失效时间但未关闭的数据 只要本地数据中id存在 则有效
                        if (m_GameData.OpenedList.Contains(v.id))
                        {
                            m_ValidData.Add(v.id, v);
                            continue;
                        }
                    }
                }
            }
            //检测ValidData数据已被移除 本地OpenedList依旧存在的,自动剔除本地仍然存在的数据id
            List<int> removedkeys = new List<int>();
            foreach (var v in m_GameData.OpenedList)
            {
                bool flag = false;
                for (int i = orginItems.Length - 1; i >= 0; --i)
                {
                    if (v == orginItems[i].id)
                    {
                        flag = true;
                        break;
                    }
                }
                if (!flag)
                {
                    removedkeys.Add(v);
                }
            }
            foreach (var v in removedkeys)
            {
                m_GameData.OpenedList.Remove(v);
            }
            LogValidItems();
            LogGameDataItems();

            foreach (var o in m_ActivityMgrs)
            {
                o.Value?.InitActivity();
            }
            if (closedActIds.Count > 0)
            {
                ExeActivityCloseLogic(closedActIds);
            }
            CheckActivityOpen();
            RegisterOpenDayTimer();
            RegisterCloseDayTimer();
        }

        /// <summary>
        /// 检测已经满足开启条件的活动 并广播活动开启
        /// </summary>
        /// <returns></returns>
        private void CheckActivityOpen()
        {
            List<int> openList = new List<int>();
            var openItems = GetOpenedItems();
            for (int i = 0; i < openItems.Count; ++i)
            {
                if (!m_GameData.OpenedList.Contains(openItems[i].id))
                {
                    m_GameData.OpenedList.Add(openItems[i].id);
                    openList.Add(openItems[i].id);
                }
            }
            if (openList.Count > 0)
            {
                LogList("活动开启广播：", openList);
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityOpen, openList);
                LogGameDataItems();
            }
            RegisterActiveDayTimer();
            SaveLocalData();
        }

        /// <summary>
        /// 注册已开启且未活动失效的活动倒计时
        /// </summary>
        private void RegisterActiveDayTimer()
        {
            foreach (var v in m_GameData.OpenedList)
            {
                var itemData = GetValidItemById(v);
                if (itemData != null)
                {
                    //首先移除原先定时器
                    Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(GetTimeRefreshId(itemData), null);
                    if (!CheckActiveDay(itemData))
                    {
                        Log(string.Format("活动失效计时器：itemid = {0},TimeRefreshId = {1}, 剩余时间={2}", itemData.id, GetTimeRefreshId(itemData), GetActiveDayTimeLeft(itemData)));
                        Global.gApp.gSystemMgr.gTimeFreshMgr.Register(GetTimeRefreshId(itemData), GetActiveDayTimeLeft(itemData) + 1, OnActivityInactive, true);
                    }
                }
            }
        }

        /// <summary>
        /// 到达失效倒计时间后 触发的活动失效处理,并发送全局消息 各系统各司其职处理相应数据即可
        /// </summary>
        /// <param name="timeRefreshId"></param>
        private void OnActivityInactive(int timeRefreshId)
        {
            //寻找失效的id数据，广播管理器分发
            var id = GetItemIdByTimeRefreshId(timeRefreshId);
            if (CheckInvalidById(id))
            {
                Log(string.Format("活动失效广播: itemID = {0}", id));
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityInActive, id);
                if (CheckCloseById(id))
                {
                    List<int> lis = new List<int>();
                    lis.Add(id);
                    ExeActivityCloseLogic(lis);
                }
                else
                {
                    RegisterCloseDayTimer();
                }
            }
        }

        /// <summary>
        /// 注册尚未开启的活动倒计时
        /// </summary>
        private void RegisterOpenDayTimer()
        {
            var lis = GetNotOpenItems();
            foreach (var item in lis)
            {
                //首先移除原先定时器
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(GetTimeRefreshId(item), null);
                if (!CheckOpenDay(item))
                {
                    Log(string.Format("活动开始计时器：itemid = {0},TimeRefreshId = {1}, 剩余时间={2}", item.id, GetTimeRefreshId(item), GetOpenDayTimeLeft(item)));
                    Global.gApp.gSystemMgr.gTimeFreshMgr.Register(GetTimeRefreshId(item), GetOpenDayTimeLeft(item) + 1, OnActivityReachOpenTime, true);
                }
            }
        }

        /// <summary>
        /// 到达开启倒计时间后 触发的活动开启处理,检测并发送全局消息 各系统各司其职处理相应数据即可
        /// </summary>
        /// <param name="timeRefreshId"></param>
        private void OnActivityReachOpenTime(int timeRefreshId)
        {
            Log(string.Format("活动开启倒计时结束回调触发: timeRefreshId = {0}", timeRefreshId));
            CheckActivityOpen();
        }

        /// <summary>
        /// 注册已开启但未关闭的活动倒计时
        /// </summary>
        private void RegisterCloseDayTimer()
        {
            foreach (var item in GetInvalidButNotCloseItems())
            {
                //首先移除原先定时器
                Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(GetTimeRefreshId(item), null);
                if (!CheckCloseDay(item))
                {
                    Log(string.Format("活动关闭计时器：itemid = {0},TimeRefreshId = {1}, 剩余时间={2}", item.id, GetTimeRefreshId(item), GetCloseDayTimeLeft(item)));
                    Global.gApp.gSystemMgr.gTimeFreshMgr.Register(GetTimeRefreshId(item), GetCloseDayTimeLeft(item) + 1, OnActivityClosed, true);
                }
            }
        }

        private void OnActivityClosed(int timeRefreshId)
        {
            var id = GetItemIdByTimeRefreshId(timeRefreshId);
            if (CheckCloseById(id))
            {
                List<int> lis = new List<int>();
                lis.Add(id);
                ExeActivityCloseLogic(lis);
            }
        }

        private void ExeActivityCloseLogic(List<int> actIDs)
        {
            //活动关闭逻辑处理

            LogList("活动关闭广播: ", actIDs);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityClosed, actIDs);
            CheckExchangeActItem(actIDs);
            bool modify = false;
            foreach (var v in actIDs)
            {
                if (m_GameData.OpenedList.Remove(v))
                {
                    modify = true;
                }
            }
            if (modify)
            {
                SaveLocalData();
            }
        }

        /// <summary>
        /// 活动关闭时，是否需要兑换道具
        /// </summary>
        /// <param name="actIDs"></param>
        private void CheckExchangeActItem(List<int> actIDs)
        {
            foreach (var v in actIDs)
            {
                DYEvent_EventListItem dYEvent_EventListItem = Global.gApp.gGameData.EventListData.Get(v);
                if (dYEvent_EventListItem != null)
                {
                    if (dYEvent_EventListItem.expireExchange.Length > 0 && dYEvent_EventListItem.expireExchange[0] > 0)
                    {
                        ExchangeActItem(dYEvent_EventListItem.expireExchange[0]);
                    }
                    if (dYEvent_EventListItem.expireExchange.Length > 1)
                    {
                        Global.LogError("目前活动道具转换只支持一个道具，支持多个道具需策划确认邮件显示需求");
                    }
                }
            }
        }
        private void ExchangeActItem(int preItemId)
        {
            var addGoods = new Dictionary<int, double>();
            string mailContent = string.Empty;

            var preCount = Global.gApp.gGameItemFactory.GetItemCount(preItemId);
            if (preCount > 0)
            {
                var isCanExchange = DYExchangeItemTool.TryExchangeItem(preItemId, (float)preCount, out var ret);
                if (isCanExchange)
                {
                    var itemDTO = DYItemDTO.CreateItemDto(preItemId, preCount, DYBehaviorTypeConstVal.Eevent_ExchangeItem);
                    Global.gApp.gGameItemFactory.ReduceItem(itemDTO);
                    if (!addGoods.ContainsKey(ret.ItemID))
                    {
                        addGoods.Add(ret.ItemID, ret.ItemCount);
                        var mailContentStr = Global.gApp.gGameData.GetTipsInCurLanguage(1333);
                        var preItemCfg = Global.gApp.gGameData.ItemDataN.Get(itemDTO.itemId);
                        var exchangeItemCfg = Global.gApp.gGameData.ItemDataN.Get(ret.ItemID);
                        mailContent = string.Format(mailContentStr, preItemCfg?.GetName(), itemDTO.num, exchangeItemCfg?.GetName(), ret.HasGetGoldCountStr());
                    }
                    else
                    {
                        addGoods[ret.ItemID] += ret.ItemCount;
                    }
                }
            }
            if (addGoods.Count > 0)
            {
                Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(addGoods, 605, mailContent);//失效道具兑换金币
            }
        }

        /// <summary>
        /// 注册管理类(为管理类数据更新活动管理状态)
        /// </summary>
        /// <param name="actType"></param>
        /// <param name="actMgr"></param>
        public void RegisterMgr(int actType, IActivityMgr actMgr)
        {
            if (!m_ActivityMgrs.ContainsKey(actType))
            {
                m_ActivityMgrs.Add(actType, actMgr);
            }
            else
            {
                Global.LogError($"活动管理器重复注册 type = {actType}");
            }
        }

        //此方法获取数据必须使用id校验！！ 因为已经关闭的活动类型也可能被使用 否则可能会获取失效活动！！
        /// <summary>
        /// 根据ID获取数据(备注：目前功能模块使用NotOpen、Opening除外)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public DYEvent_EventListItem GetValidItemById(int id)
        {
            if (m_ValidData.ContainsKey(id))
            {
                return m_ValidData[id];
            }
            return null;
        }

        /// <summary>
        /// 根据类型获取全部完整数据
        /// </summary>
        /// <returns></returns>
        public List<DYEvent_EventListItem> GetValidItemsByType(int type)
        {
            List<DYEvent_EventListItem> items = new List<DYEvent_EventListItem>();
            if (m_ValidData.Count > 0)
            {
                foreach (var v in m_ValidData.Values)
                {
                    if (v.type == type)
                    {
                        items.Add(v);
                    }
                }
            }
            LogList(string.Format("所有类型={0}的有效数据:", type), items);
            return items;
        }

        /// <summary>
        /// 获取全部尚未开启的数据(openDay以外)
        /// </summary>
        /// <returns></returns>
        public List<DYEvent_EventListItem> GetNotOpenItems()
        {
            List<DYEvent_EventListItem> items = new List<DYEvent_EventListItem>();
            foreach (var v in m_ValidData.Values)
            {
                if (!CheckOpenDay(v))
                {
                    items.Add(v);
                }
            }
            LogList("未达到openDay活动数据:", items);
            return items;
        }

        /// <summary>
        /// 获取全部达到开启条件的活动数据(openDay与activeDay内 且达成开启条件)
        /// </summary>
        /// <returns></returns>
        public List<DYEvent_EventListItem> GetOpenedItems()
        {
            List<DYEvent_EventListItem> items = new List<DYEvent_EventListItem>();
            foreach (var v in m_ValidData.Values)
            {
                if (CheckOpenDay(v) && !CheckActiveDay(v) && CheckFilter(v))
                {
                    items.Add(v);
                }
            }
            LogList("处于openDay与activeDay内 且达成开启条件的活动数据:", items);
            return items;
        }

        /// <summary>
        /// 获取全部未达成开启条件的活动数据(openDay与activeDay内,未达到开启条件,已失效或未开启)
        /// </summary>
        /// <returns></returns>
        public List<DYEvent_EventListItem> GetOpenButNotReachConditionItems()
        {
            List<DYEvent_EventListItem> items = new List<DYEvent_EventListItem>();
            foreach (var v in m_ValidData.Values)
            {
                if (CheckOpenDay(v) && !CheckActiveDay(v) && !CheckFilter(v))
                {
                    items.Add(v);
                }
            }
            LogList("处于openDay与activeDay内  但未达成开启条件的活动数据:", items);
            return items;
        }

        /// <summary>
        /// 获取全部已经失效但未关闭的活动数据(activeDay与closeDay之间)
        /// </summary>
        /// <returns></returns>
        public List<DYEvent_EventListItem> GetInvalidButNotCloseItems()
        {
            List<DYEvent_EventListItem> items = new List<DYEvent_EventListItem>();
            foreach (var v in m_ValidData.Values)
            {
                if (CheckActiveDay(v) && !CheckCloseDay(v) && m_GameData.OpenedList.Contains(v.id))
                {
                    items.Add(v);
                }
            }
            LogList("已经开启过 且目前处于activeDay与closeDay内的活动数据:", items);
            return items;
        }

        /// <summary>
        /// 获取全部已开启且处于已失效状态的活动数据(不判断是否关闭)
        /// </summary>
        /// <returns></returns>
        public List<DYEvent_EventListItem> GetInvalidItems()
        {
            List<DYEvent_EventListItem> items = new List<DYEvent_EventListItem>();
            foreach (var v in m_ValidData.Values)
            {
                if (CheckActiveDay(v) && m_GameData.OpenedList.Contains(v.id))
                {
                    items.Add(v);
                }
            }
            LogList("已经开启过 且目前处于已失效状态 (不判断是否关闭)的活动数据:", items);
            return items;
        }

        //------状态正向验证：类型重复的活动正向验证应使用类型而非ID --------
        /// <summary>
        /// ID验证是否处于关闭状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckCloseById(int id)
        {
            if (!m_ValidData.ContainsKey(id))
            {
                return true;
            }
            var item = m_ValidData[id];
            return CheckCloseDay(item);
        }
        /// <summary>
        /// ID验证是否处于未开启状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckNotOpenById(int id)
        {
            foreach (var v in GetNotOpenItems())
            {
                if (id == v.id)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// ID验证是否处于开启状态
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckOpenById(int id)
        {
            foreach (var v in GetOpenedItems())
            {
                if (id == v.id)
                {
                    if (!m_GameData.OpenedList.Contains(id))
                    {
                        CheckActivityOpen();
                    }
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Type验证是否处于开启状态
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckOpenByType(int type, out List<DYEvent_EventListItem> items)
        {
            items = new List<DYEvent_EventListItem>();
            var ts = GetValidItemsByType(type);
            if (ts != null)
            {
                foreach (var v in ts)
                {
                    if (CheckOpenById(v.id))
                    {
                        items.Add(v);
                    }
                }
            }
            return items.Count > 0;
        }
        /// <summary>
        /// Type验证是否处于开启状态
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckOpenedByType(int type, out List<DYEvent_EventListItem> items)
        {
            items = new List<DYEvent_EventListItem>();
            foreach (var v in GetOpenedItems())
            {
                if (v.type == type)
                {
                    items.Add(v);
                }
            }
            return items.Count > 0;
        }
        /// <summary>
        /// ID验证是否处于已经失效但未关闭的状态(查询openDay的activeDay与closeDay的区间内，注意：只有openDay后才会计入该区间)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckInvalidButNotClosedById(int id)
        {
            foreach (var v in GetInvalidButNotCloseItems())
            {
                if (id == v.id)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Type验证是否处于已经失效但未关闭的状态(查询openDay的activeDay与closeDay的区间内，注意：只有openDay后才会计入该区间)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckInvalidButNotClosedByType(int type, out List<DYEvent_EventListItem> items)
        {
            items = new List<DYEvent_EventListItem>();
            foreach (var v in GetInvalidButNotCloseItems())
            {
                if (v.type == type)
                {
                    items.Add(v);
                }
            }
            return items.Count > 0;
        }
        /// <summary>
        /// ID验证是否处于有效失效状态(查询openDay的activeDay后的状态)
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool CheckInvalidById(int id)
        {
            foreach (var v in GetInvalidItems())
            {
                if (id == v.id)
                {
                    return true;
                }
            }
            return false;
        }
        //------状态正向验证 END--------

        /// <summary>
        /// 获取还有多久到达开启时间 返回秒值
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public double GetOpenDayTimeLeft(DYEvent_EventListItem item)
        {
            if (!CheckNotOpenById(item.id))
            {
                return 0;
            }
            return GetOpenDayTimeDiff(item);
        }

        /// <summary>
        /// 获取还有多久到达失效时间 返回秒值
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public double GetActiveDayTimeLeft(DYEvent_EventListItem item)
        {
            if (!CheckOpenById(item.id))
            {
                return 0;
            }
            return GetActiveDayTimeDiff(item);
        }

        /// <summary>
        /// 获取还有多久到达关闭时间 返回秒值
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public double GetCloseDayTimeLeft(DYEvent_EventListItem item)
        {
            return GetCloseDayTimeDiff(item);
        }

        /// <summary>
        /// 根据活动id获取入口图片资源名（路径中的名字） 
        /// </summary>
        /// <returns></returns>
        public string GetEntranceIconByActID(int actID)
        {
            var temp = Global.gApp.gGameData.EventListData.Get(actID);
            if (temp != null)
            {
                if (temp.mainIcon.Length != 0)
                {
                    return temp.mainIcon[0];
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// 根据活动id获取图片资源名（路径中的名字） 
        /// </summary>
        /// <returns></returns>
        public string GetActivityBgByActID(int actID)
        {
            var temp = Global.gApp.gGameData.EventListData.Get(actID);
            if (temp != null)
            {
                return temp.UIbg[0];
            }
            return string.Empty;
        }
        /// <summary>
        /// 判断某个活动入口是否应该出现在某个UI界面
        /// </summary>
        /// <param name="actID"></param>
        /// <param name="uiName"></param>
        /// <returns></returns>
        public bool WhetherActivitEntranceInUIShow(int actID, string uiName) 
        {
            var temp = Global.gApp.gGameData.EventListData.Get(actID);
            if (temp != null)
            {
                if (temp.guideUi.Length == 0) 
                {
                    return uiName.Equals(DYUICfg.MainUI);
                }
                for (int i = 0; i < temp.guideUi.Length; i++)
                {
                    if (uiName.Equals(temp.guideUi[i])) 
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 根据活动id获取气泡提示文本 
        /// </summary>
        /// <returns></returns>
        public int GetActivityTitleTipsByActID(int actID)
        {
            var temp = Global.gApp.gGameData.EventListData.Get(actID);
            if (temp != null)
            {
                return temp.TitleTips;
            }
            return 1339;
        }

        //------------运算 逻辑私有方法 BEGIN-------------------

        private void OnFilterDataChange(FilterDataChange dataChange)
        {
            if (dataChange.ChangeType == DYFilterTypeConstVal.PASS_INDEX)
            {
                CheckActivityOpen();
            }
        }

        private bool CheckFilter(DYEvent_EventListItem item)
        {
            return Global.gApp.gFilterFactory.Filter(item.condition);
        }

        private bool CheckOpenDay(DYEvent_EventListItem item)
        {
            var date = item.openDay;
            if (date.Length < 3)
            {
                Global.LogError(string.Format("DYEvent_EventList表 id={0} openDay列 数据错误！！", item.id));
            }
            return DateTimeUtil.CheckLocalTimeByDate(date);
        }

        private bool CheckActiveDay(DYEvent_EventListItem item)
        {
            var date = item.activeDay;
            if (date.Length < 3)
            {
                Global.LogError(string.Format("DYEvent_EventList表 id={0} activeDay列 数据错误！！", item.id));
            }
            return DateTimeUtil.CheckLocalTimeByDate(date);
        }

        private bool CheckCloseDay(DYEvent_EventListItem item)
        {
            var date = item.closeDay;
            if (date.Length < 3)
            {
                Global.LogError(string.Format("DYEvent_EventList表 id={0} claseDay列 数据错误！！", item.id));
            }
            return DateTimeUtil.CheckLocalTimeByDate(date);
        }

        private double GetOpenDayTimeDiff(DYEvent_EventListItem item)
        {
            var date = item.openDay;
            if (date.Length < 3)
            {
                Global.LogError(string.Format("DYEvent_EventList表 id={0} openDay列 数据错误！！", item.id));
            }
            return DateTimeUtil.GetMills(date) - DateTimeUtil.GetMills(DateTime.Now);
        }

        private double GetActiveDayTimeDiff(DYEvent_EventListItem item)
        {
            var date = item.activeDay;
            if (date.Length < 3)
            {
                Global.LogError(string.Format("DYEvent_EventList表 id={0} activeDay列 数据错误！！", item.id));
            }
            return DateTimeUtil.GetMills(date) - DateTimeUtil.GetMills(DateTime.Now);
        }

        private double GetCloseDayTimeDiff(DYEvent_EventListItem item)
        {
            var date = item.closeDay;
            if (date.Length < 3)
            {
                Global.LogError(string.Format("DYEvent_EventList表 id={0} claseDay列 数据错误！！", item.id));
            }
            return DateTimeUtil.GetMills(date) - DateTimeUtil.GetMills(DateTime.Now);
        }
        private int GetTimeRefreshId(DYEvent_EventListItem item)
        {
            return TIME_REFRESH_ID_PREFIX + item.id;
        }

        private int GetItemIdByTimeRefreshId(int timeRefreshId)
        {
            return timeRefreshId - TIME_REFRESH_ID_PREFIX;
        }
        private void Log(string str)
        {
#if UNITY_EDITOR
            UnityEngine.Debug.LogFormat("<color=white>{0}</color>", str);
#endif
        }

        private void LogList(string str, List<int> lis)
        {
#if UNITY_EDITOR && _ACTIVITY_LIST_LOG
            var log = str;
            for (int i = 0; i < lis.Count; ++i)
            {
                log += string.Format("{0} ", lis[i]);
            }
            Global.Log(log);
#endif

        }

        private void LogList(string str, List<DYEvent_EventListItem> lis)
        {
#if UNITY_EDITOR && _ACTIVITY_LIST_LOG
            var lg = str;
            for (int i = 0; i < lis.Count; ++i)
            {
                lg += string.Format("{0} ", lis[i].id);
            }
            Global.Log(lg);
#endif
        }

        private void LogValidItems()
        {
#if UNITY_EDITOR && _ACTIVITY_LIST_LOG
            var itemLog = "valid Items: ";
            foreach (var v in m_ValidData.Values)
            {
                itemLog += string.Format("{0} ", v.id);
            }
            Global.Log(itemLog);
#endif
        }

        private void LogGameDataItems()
        {
#if UNITY_EDITOR && _ACTIVITY_LIST_LOG
            var itemLog = "gamedata Items: ";
            foreach (var v in m_GameData.OpenedList)
            {
                itemLog += string.Format("{0} ", v);
            }
            Global.Log(itemLog);
#endif
        }
        //------------运算 逻辑私有方法 END-------------------
    }
}
