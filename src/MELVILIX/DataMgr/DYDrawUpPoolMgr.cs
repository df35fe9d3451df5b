/*
 * Tracks draw counts for draw-up-pool activities (event type 21) and pays milestone rewards once
 * the count reaches each milestone. Shop draws arrive through the ShopDrawUpPool message and add
 * to the count of the open event, GetReward claims one milestone directly, and when an event
 * closes ReissueReward mails every milestone still claimable. RewardDataMap is built once from the
 * event list and general config and then kept. Per-event counts, claimed milestones and opened-UI
 * flags live in m_GameData.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{

    /// <summary>
    /// One milestone: the event id as a string, the draw count needed and the reward as [itemId,
    /// amount].
    /// </summary>
    public class DrawUpPoolInfo
    {
        public string ActiveId;
        public int Count;
        public int[] Reward;
    }

    public class DYDrawUpPoolMgr : DYBaseDataMgr<DYDrawUpPoolDTO>, IActivityMgr
    {
        /// <summary>
        /// Keyed by event type, then event id, to the milestone list; only type 21 is filled.
        /// </summary>
        private Dictionary<int, Dictionary<int, List<DrawUpPoolInfo>>> m_RewardDataMap;
        public Dictionary<int, Dictionary<int, List<DrawUpPoolInfo>>> RewardDataMap
        {
            get
            {
                // Built on first access only and cached after that.
                if (m_RewardDataMap == null)
                {
                    m_RewardDataMap = new Dictionary<int, Dictionary<int, List<DrawUpPoolInfo>>>();
                    DYEvent_EventListItem[] event_EventList = Global.gApp.gGameData.EventListData.items;
                    List<DYEvent_EventListItem> event_EventList1 = new List<DYEvent_EventListItem>();
                    for (int i = 0; i < event_EventList.Length; i++)
                    {
                        if (event_EventList[i].type == 21)
                        {
                            event_EventList1.Add(event_EventList[i]);
                        }
                    }
                    m_RewardDataMap.Add(21, new Dictionary<int, List<DrawUpPoolInfo>>());
                    foreach (var item in event_EventList1)
                    {
                        // The event's first paramID names a config row of flat triples: [10, 1001,
                        // 5, 30, 1002, 1] gives milestones at 10 draws (item 1001, amount 5) and
                        // at 30 draws (item 1002, amount 1).
                        string[] ss = Global.gApp.gGameData.GeneralConfigData.Get(item.paramID[0]).contents;
                        m_RewardDataMap[21].Add(item.id, new List<DrawUpPoolInfo>());
                        for (int i = 0; i < ss.Length; i += 3)
                        {
                            List<DrawUpPoolInfo> Reward = m_RewardDataMap[21][item.id];
                            DrawUpPoolInfo data = new DrawUpPoolInfo
                            {
                                ActiveId = item.id.ToString(),
                                Count=Global.gApp.IntParse(ss[i]),
                                Reward = new int[] { Global.gApp.IntParse(ss[i + 1]), Global.gApp.IntParse(ss[i + 2]) }
                            };
                            Reward.Add(data);
                        }
                    }
                    
                    return m_RewardDataMap;
                }
                return m_RewardDataMap;
            }
        }

        #region 子类重载

        public override void LoadLocalData()
        {
            LoadFileImp("drawUpPool");
        }

        /// <summary>
        /// ResetOpenUI runs and is saved on every init, before the draw listener is hooked.
        /// </summary>
        public override void InitDataImp()
        {
            m_GameData.ResetOpenUI();
            SaveLocalData();
            Global.gApp.gMsgDispatcher.AddListener<int, int, int, int>(MsgIds.ShopDrawUpPool, AddDrawUpPool);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ShopDrawUpPool);
        }
        #endregion

        #region 外部函数
        /// <summary>
        /// Remove-then-add keeps repeated calls from hooking the close handler twice.
        /// </summary>
        public void InitActivity()
        {
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityClosed, ReissueReward);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityClosed, ReissueReward);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityClosed);
        }
        #endregion

        #region 事件
        /// <summary>
        /// Adds count only to the event picked by CheckOpen, matched against the valid items of its
        /// type; nothing happens when that type is not open.
        /// </summary>
        private void AddDrawUpPool(int activeType, int count,int value1, int value2)
        {
            DYEvent_EventListItem event_EventListItem;
            if (CheckOpen(activeType, out event_EventListItem))
            {
                List<DYEvent_EventListItem> event_EventListItems = Global.gApp.gSystemMgr.gActivityMgr.GetValidItemsByType(activeType);
                foreach (var item in event_EventListItems)
                {
                    if (event_EventListItem.id == item.id)
                    {
                        m_GameData.Add(item.id.ToString(), count);
                    }
                }
                SaveLocalData();
            }
        }

        #region 数据处理
        /// <summary>
        /// Claims a milestone only when GetState reports 1: grants the reward pairs, records the
        /// claim, saves and broadcasts a state change. Returns null otherwise, so callers must test
        /// for null.
        /// </summary>
        public List<DYItemDTO> GetReward(DrawUpPoolInfo drawUpPoolInfo)
        {
            if (GetState(drawUpPoolInfo) == 1)
            {
                List<DYItemDTO> rewards = new List<DYItemDTO>();
                for (int j = 0; j < drawUpPoolInfo.Reward.Length; j += 2)
                {
                    DYItemDTO Reward = DYDropMgr.DropGoldNewItemDTO(drawUpPoolInfo.Reward[0], (double)drawUpPoolInfo.Reward[j + 1], DYBehaviorTypeConstVal.ShopDrawUpPool);
                    Global.gApp.gGameItemFactory.AddItem(Reward, rewards, false);
                }
                m_GameData.GetReward(drawUpPoolInfo.ActiveId, drawUpPoolInfo.Count);
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ShopDrawUpPoolState);
                return rewards;
            }
            return null;
        }

        /// <summary>
        /// For each id the activity manager reports closed, looks up its event type and collects
        /// every still-claimable milestone of that event into one merged mail. Types not in
        /// RewardDataMap are skipped.
        /// </summary>
        private void ReissueReward(List<int> activeIds)
        {
            foreach (var activeId in activeIds)
            {
                if (Global.gApp.gSystemMgr.gActivityMgr.CheckCloseById(activeId))
                {
                    DYEvent_EventListItem dYEvent_EventListItem = Global.gApp.gGameData.EventListData.Get(activeId);
                    if (dYEvent_EventListItem == null)
                    {
                        return;
                    }
                    int activeType = dYEvent_EventListItem.type;
                    if (RewardDataMap.ContainsKey(activeType))
                    {
                        Dictionary<int, double> awards = new Dictionary<int, double>();
                        foreach (var kvp0 in RewardDataMap[activeType])
                        {
                            if (kvp0.Key == activeId)//这个activeType的活动有所有活动ID，所以这里只检测当前ID
                            {                             
                                foreach (var dataItem in kvp0.Value)
                                {
                                    int iState = GetState(dataItem);
                                    if (iState == 1)
                                    {
                                        for (int i = 0; i < dataItem.Reward.Length; i += 2)
                                        {
                                            int itemId = dataItem.Reward[0];
                                            double count = dataItem.Reward[i + 1];
                                            DYItemItem item = Global.gApp.gGameData.ItemDataN.Get(itemId);
                                            // An optional-box reward is mailed as the item named
                                            // in param[0] with count 1 instead of the box itself.
                                            if (item.showtype == DYItemTypeConstVal.OptionalBox)
                                            {
                                                itemId = EZMath.IDFloatToInt(item.param[0]);
                                                count = 1;
                                            }
                                            if (awards.ContainsKey(itemId))
                                            {
                                                awards[itemId] += count;
                                            }
                                            else
                                            {
                                                awards.Add(itemId, count);
                                            }
                                        }
                                        // Recording each claim as it is mailed keeps a later
                                        // GetReward or reissue from paying it again.
                                        m_GameData.GetReward(dataItem.ActiveId, dataItem.Count);
                                        SaveLocalData();
                                    }
                                }
                            }
                        }
                        // No mail is sent when nothing was claimable.
                        if (awards.Count > 0)
                        {
                            Global.gApp.gSystemMgr.gMailMgr.AddMailByLocal(awards, 605, 606);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion

        #region 数据获取
        /// <summary>
        /// Takes the first open event of the type as current; false when none is open.
        /// </summary>
        private bool GetActiveEventListItem(int activeType, out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            List<DYEvent_EventListItem> event_EventListItems;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenByType(activeType, out event_EventListItems))
            {
                event_EventListItem = event_EventListItems[0];
                return true;
            }
            return event_EventListItem != null;
        }

        /// <summary>
        /// Returns only events that are valid, listed in the map and open now. Null when the type
        /// is not in the map or has no valid events; an empty dictionary when none of them is open.
        /// </summary>
        public Dictionary<int, List<DrawUpPoolInfo>> GetDrawUpPoolInfos(int activeType)
        {
            if (RewardDataMap.ContainsKey(activeType))
            {
                List<DYEvent_EventListItem> event_EventListItems = Global.gApp.gSystemMgr.gActivityMgr.GetValidItemsByType(activeType);
                if (event_EventListItems != null && event_EventListItems.Count > 0)
                {
                    Dictionary<int, List<DrawUpPoolInfo>> Reward = new Dictionary<int, List<DrawUpPoolInfo>>();
                    foreach (var item in event_EventListItems)
                    {
                        if (RewardDataMap[activeType].ContainsKey(item.id) && Global.gApp.gSystemMgr.gActivityMgr.CheckOpenById(item.id))
                        {
                            Reward.Add(item.id, RewardDataMap[activeType][item.id]);
                        }
                    }
                    return Reward;
                }
            }
            return null;
        }

        public int GetCount(int activeId)
        {
            return m_GameData.GetCount(activeId.ToString());
        }

        /// <summary>
        /// Fraction of maxCount reached, floored to two decimals: 33 draws of 40 gives 82.5,
        /// floored to 82, returned as 0.82.
        /// </summary>
        public float GetProgress(int activeId,float maxCount)
        {
            return Mathf.Floor(m_GameData.GetCount(activeId.ToString())/maxCount*100)/100;
        }

        /// <summary>
        /// Passes the milestone's event id and its count to the stored data, which decides the
        /// state.
        /// </summary>
        public int GetState(DrawUpPoolInfo drawUpPoolInfo)
        {
            return m_GameData.GetState(drawUpPoolInfo.ActiveId, drawUpPoolInfo.Count, drawUpPoolInfo.Count);
        }

        /// <summary>
        /// Marks every event in the type's map, open or not, and saves once if any flag changed;
        /// the return value says whether something changed. activeType must be a key of
        /// RewardDataMap, or the indexer throws.
        /// </summary>
        public bool OpenUI(int activeType)
        {
            if (CheckOpen(activeType))
            {
                bool isSave = false;
                Dictionary<int, List<DrawUpPoolInfo>> Reward = RewardDataMap[activeType];
                foreach (var kvp in Reward)
                {
                    isSave = m_GameData.OpenUI(kvp.Key.ToString()) || isSave;
                }
                if (isSave)
                {
                    SaveLocalData();
                }
                return isSave;
            }
            return false;
        }

        public bool CheckOpen(int activeType)
        {
            DYEvent_EventListItem event_EventListItem;
            if (GetActiveEventListItem(activeType, out event_EventListItem))
            {
                return true;
            }
            return false;
        }

        public bool CheckOpen(int activeType, out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            if (GetActiveEventListItem(activeType, out event_EventListItem))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Remaining-time text for the open event of the type, or tip 3145 when none is open.
        /// </summary>
        public string GetDt(int activeType)
        {
            DYEvent_EventListItem dYEvent_EventListItem;
            if (GetActiveEventListItem(activeType, out dYEvent_EventListItem))
            {
                double leftTime = Global.gApp.gSystemMgr.gActivityMgr.GetActiveDayTimeLeft(dYEvent_EventListItem);
                return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(5016), Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(leftTime));
            }
            return Global.gApp.gGameData.GetTipsInCurLanguage(3145);
        }
        #endregion
    }
}
