using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    /// <summary>
    /// One grid the token passes on a roll, in the order it is visited.
    /// </summary>
    public class FlyingChessGrid
    {
        public int Grid; //格子的lattice

        public FlyingChessGrid(int grid)
        {
            Grid = grid;
        }
    }

    /// <summary>
    /// Runs the flying chess event (activity type 11). The board is the cycle row's GridReward in
    /// board order; a roll moves the token 1 to 6 grids, going past the end starts a new round,
    /// and the grid it lands on grants its reward for the current board level. Position, rounds,
    /// roll count, claimed round rewards and the red flag are stored per activity id.
    /// </summary>
    public class DYFlyingChessMgr : DYBaseDataMgr<DYFlyingChessDTO>, IActivityMgr
    {
        private const int DiceMax = 6;

        private int m_NowActivityId = -1;
        public int NowActiveId
        {
            get
            {
                if (m_NowActivityId == -1 && CheckOpen(out DYEvent_EventListItem event_EventListItem))
                {
                    m_NowActivityId = event_EventListItem.id;
                }
                return m_NowActivityId;
            }
        }

        private DYEvent_FlyChessCycleItem m_InvalidFlyChessCycleItem = null;

        /// <summary>
        /// Cycle row of the open event (its paramID[0]), or null when no event is open.
        /// </summary>
        public DYEvent_FlyChessCycleItem InvalidFlyChessCycleItem
        {
            get
            {
                if (m_InvalidFlyChessCycleItem == null)
                {
                    var item = Global.gApp.gGameData.EventListData.Get(NowActiveId);
                    if (item != null && item.paramID.Length > 0)
                    {
                        m_InvalidFlyChessCycleItem = Global.gApp.gGameData.FlyChessCycle.Get(item.paramID[0]);
                    }
                }
                return m_InvalidFlyChessCycleItem;
            }
        }

        /// <summary>
        /// Grids passed by the last roll, ending with the one landed on.
        /// </summary>
        public List<FlyingChessGrid> FlyingChessPassGrids { get; private set; } = new List<FlyingChessGrid>();

        public override void LoadLocalData()
        {
            LoadFileImp("flyingChess");
        }

        public override void InitDataImp()
        {
            if (NowActiveId != -1)
            {
                TryCreateActivityData();
            }
        }

        public void InitActivity()
        {
            // Removing before adding keeps repeated InitActivity calls from registering the
            // handler twice.
            Global.gApp.gMsgDispatcher.RemoveListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.AddListener<List<int>>(MsgIds.ActivityOpen, OnActivityOpen);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.ActivityOpen);
        }

        private void OnActivityOpen(List<int> activityIDs)
        {
            m_NowActivityId = -1;
            m_InvalidFlyChessCycleItem = null;
            if (activityIDs.Contains(NowActiveId))
            {
                TryCreateActivityData();
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityFlyChess);
            }
        }

        /// <summary>
        /// The first time an event is seen the token is put on the start grid and the cycle's
        /// initial items ([id, count] pairs) are granted.
        /// </summary>
        private void TryCreateActivityData()
        {
            if (InvalidFlyChessCycleItem == null || m_GameData.GridDataMapContainsKey(NowActiveId))
            {
                return;
            }

            m_GameData.SetTheCurrentGrid(NowActiveId, GetStartLattice());

            int[] initItems = InvalidFlyChessCycleItem.Initialitme;
            if (initItems != null)
            {
                for (int i = 0; i + 1 < initItems.Length; i += 2)
                {
                    Global.gApp.gGameItemFactory.AddItem(DYItemDTO.CreateItemDto(initItems[i], initItems[i + 1], DYBehaviorTypeConstVal.Eevent_FlyChess));
                }
            }
            SaveLocalData();
        }

        /// <summary>
        /// Board rows in board order.
        /// </summary>
        private List<DYEvent_FlyChessItemItem> GetBoard()
        {
            var board = new List<DYEvent_FlyChessItemItem>();
            if (InvalidFlyChessCycleItem == null)
            {
                return board;
            }
            foreach (int id in InvalidFlyChessCycleItem.GridReward)
            {
                var item = Global.gApp.gGameData.FlyChessItem.Get(id);
                if (item != null)
                {
                    board.Add(item);
                }
            }
            return board;
        }

        /// <summary>
        /// The start grid (start == 2), else the first grid of the board.
        /// </summary>
        private int GetStartLattice()
        {
            var board = GetBoard();
            foreach (var item in board)
            {
                if (item.start == 2)
                {
                    return item.lattice;
                }
            }
            return board.Count > 0 ? board[0].lattice : 1;
        }

        public int GetNowLattice()
        {
            if (!m_GameData.GridDataMapContainsKey(NowActiveId))
            {
                return GetStartLattice();
            }
            return m_GameData.GetGirdID(NowActiveId);
        }

        public DYEvent_FlyChessItemItem GetNowLatticeItemItem()
        {
            int lattice = GetNowLattice();
            return GetBoard().Find(x => x.lattice == lattice);
        }

        /// <summary>
        /// Rounds completed; 0 before the first roll.
        /// </summary>
        public int GetRound()
        {
            if (!m_GameData.GridDataMapContainsKey(NowActiveId))
            {
                return 0;
            }
            return m_GameData.GetRound(NowActiveId);
        }

        public int GetCount()
        {
            return m_GameData.GetCount(NowActiveId);
        }

        /// <summary>
        /// Board level: the highest tableLv among the cycle's round rows already reached, at least
        /// 1.
        /// </summary>
        public int GetNowShopLv()
        {
            int lv = 1;
            int round = GetRound();
            foreach (var item in GetRoundItems())
            {
                if (item.round <= round && item.tableLv > lv)
                {
                    lv = item.tableLv;
                }
            }
            return lv;
        }

        /// <summary>
        /// The first round row that brings the board to level lv, or null.
        /// </summary>
        public DYEvent_FlyChessRoundItem GetNextlvData(int lv)
        {
            foreach (var item in GetRoundItems())
            {
                if (item.tableLv == lv)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Hint under the board level: how many rounds are left to the next level, or the plain
        /// level text when no next level is configured.
        /// </summary>
        public string GetRoundTips()
        {
            var next = GetNextlvData(GetNowShopLv() + 1);
            if (next == null)
            {
                return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(2009), GetNowShopLv());
            }
            int left = Mathf.Max(0, next.round - GetRound());
            return string.Format(Global.gApp.gGameData.GetTipsInCurLanguage(2010), left, next.tableLv);
        }

        private List<DYEvent_FlyChessRoundItem> GetRoundItems()
        {
            var items = new List<DYEvent_FlyChessRoundItem>();
            if (InvalidFlyChessCycleItem == null)
            {
                return items;
            }
            foreach (int id in InvalidFlyChessCycleItem.RoundReward)
            {
                var item = Global.gApp.gGameData.FlyChessRound.Get(id);
                if (item != null)
                {
                    items.Add(item);
                }
            }
            return items;
        }

        /// <summary>
        /// Fill of the round bar, which runs from the first to the last round reward node (rows
        /// with a reward), the nodes evenly spaced. Between two nodes it fills in proportion to
        /// the rounds done.
        /// </summary>
        public float GetProgress()
        {
            var rounds = new List<int>();
            foreach (var item in GetRoundItems())
            {
                if (item.reward.Length > 1)
                {
                    rounds.Add(item.round);
                }
            }
            if (rounds.Count == 0)
            {
                return 0f;
            }

            int round = GetRound();
            if (rounds.Count == 1)
            {
                return round >= rounds[0] ? 1f : 0f;
            }
            if (round <= rounds[0])
            {
                return 0f;
            }
            for (int i = 0; i < rounds.Count - 1; i++)
            {
                if (round < rounds[i + 1])
                {
                    float part = (float)(round - rounds[i]) / Mathf.Max(1, rounds[i + 1] - rounds[i]);
                    return (i + part) / (rounds.Count - 1);
                }
            }
            return 1f;
        }

        /// <summary>
        /// 0: not reached, 1: reached and not claimed, 2: claimed.
        /// </summary>
        public int GetRoundSate(DYEvent_FlyChessRoundItem roundItem)
        {
            if (m_GameData.WhetherGetRoundReward(NowActiveId, roundItem.id))
            {
                return 2;
            }
            if (m_GameData.HasGetRoundReward(NowActiveId, roundItem.id, roundItem.round))
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Claims a reached round reward. Returns the granted items, or null when it cannot be
        /// claimed.
        /// </summary>
        public List<DYItemDTO> GetRoundReward(DYEvent_FlyChessRoundItem roundItem)
        {
            if (GetRoundSate(roundItem) != 1)
            {
                return null;
            }

            m_GameData.GetRoundRewad(NowActiveId, roundItem.id);
            var showList = new List<DYItemDTO>();
            for (int i = 0; i + 1 < roundItem.reward.Length; i += 2)
            {
                var itemDto = DYDropMgr.DropGoldNewItemDTO(EZMath.IDFloatToInt(roundItem.reward[i]), roundItem.reward[i + 1], DYBehaviorTypeConstVal.Eevent_FlyChess);
                Global.gApp.gGameItemFactory.AddItem(itemDto, showList);
            }
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityFlyChess);
            return showList;
        }

        /// <summary>
        /// Reward of a grid at the current board level: the first [id, count] pair of its
        /// lvNReward, falling back to the highest level filled below it.
        /// </summary>
        public DYItemDTO GetGridReward(DYEvent_FlyChessItemItem item)
        {
            float[][] rewards = new float[][] { item.lv1Reward, item.lv2Reward, item.lv3Reward, item.lv4Reward, item.lv5Reward };
            int lv = Mathf.Clamp(GetNowShopLv(), 1, rewards.Length);
            for (int i = lv - 1; i >= 0; i--)
            {
                var reward = rewards[i];
                if (reward != null && reward.Length > 1)
                {
                    return DYItemDTO.CreateItemDto(EZMath.IDFloatToInt(reward[0]), reward[1], DYBehaviorTypeConstVal.Eevent_FlyChess);
                }
            }
            return null;
        }

        public string GetGridIconPath(DYEvent_FlyChessItemItem item)
        {
            var reward = GetGridReward(item);
            if (reward == null)
            {
                return string.Empty;
            }
            var itemItem = Global.gApp.gGameData.ItemDataN.Get(reward.itemId);
            if (itemItem == null)
            {
                return string.Empty;
            }
            return DYUIResCfg.GetWeaponIcon(itemItem);
        }

        private DYItemDTO GetCostItem()
        {
            int[] cost = InvalidFlyChessCycleItem.Consumeitme;
            return DYItemDTO.CreateItemDto(cost[0], cost.Length > 1 ? cost[1] : 1, DYBehaviorTypeConstVal.Eevent_FlyChess);
        }

        /// <summary>
        /// True while the event is open and the player holds one roll's cost.
        /// </summary>
        public bool CanReduce()
        {
            if (InvalidFlyChessCycleItem == null || !CheckOpen(out _))
            {
                return false;
            }
            return Global.gApp.gGameItemFactory.CanReduceItem(GetCostItem());
        }

        /// <summary>
        /// Pays one roll, rolls 1 to 6 and moves the token. FlyingChessPassGrids then holds the
        /// grids passed; the landed grid's reward is granted and returned in reward.
        /// </summary>
        public bool TryStarDraw(out List<DYItemDTO> reward, out int dice)
        {
            reward = new List<DYItemDTO>();
            dice = 0;
            if (!CanReduce())
            {
                return false;
            }
            var board = GetBoard();
            if (board.Count == 0 || !Global.gApp.gGameItemFactory.ReduceItem(GetCostItem()))
            {
                return false;
            }

            TryCreateActivityData();
            dice = Random.Range(1, DiceMax + 1);

            int lattice = GetNowLattice();
            int index = Mathf.Max(0, board.FindIndex(x => x.lattice == lattice));
            FlyingChessPassGrids = new List<FlyingChessGrid>(dice);
            for (int i = 0; i < dice; i++)
            {
                index++;
                if (index >= board.Count)
                {
                    // Going past the last grid finishes a round.
                    index = 0;
                    m_GameData.AddRound(NowActiveId);
                }
                FlyingChessPassGrids.Add(new FlyingChessGrid(board[index].lattice));
            }

            var landed = board[index];
            m_GameData.SetTheCurrentGrid(NowActiveId, landed.lattice);
            m_GameData.AddCount(NowActiveId);

            if (landed.start != 2)
            {
                var gridReward = GetGridReward(landed);
                if (gridReward != null)
                {
                    Global.gApp.gGameItemFactory.AddItem(gridReward, reward);
                }
            }

            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityFlyChess);
            return true;
        }

        public void SetRed(int red)
        {
            TryCreateActivityData();
            m_GameData.SetRed(NowActiveId, red);
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.ActivityFlyChess);
        }

        /// <summary>
        /// Red while the event is open and either it was not looked at yet or a round reward waits
        /// to be claimed.
        /// </summary>
        public bool IsRed()
        {
            if (!CheckOpen(out _))
            {
                return false;
            }
            if (!m_GameData.GridDataMapContainsKey(NowActiveId) || m_GameData.IsRed(NowActiveId))
            {
                return true;
            }
            foreach (var item in GetRoundItems())
            {
                if (GetRoundSate(item) == 1)
                {
                    return true;
                }
            }
            return false;
        }

        public string GetDt()
        {
            if (CheckOpen(out DYEvent_EventListItem event_EventListItem))
            {
                var timeLeft = Global.gApp.gSystemMgr.gActivityMgr.GetActiveDayTimeLeft(event_EventListItem);
                return Global.gApp.gGameData.GetTimeDayHourOrHourMinuteInCurLanguage(timeLeft);
            }
            return Global.gApp.gGameData.GetTipsInCurLanguage(3145);
        }

        public bool CheckOpen(out DYEvent_EventListItem event_EventListItem)
        {
            event_EventListItem = null;
            List<DYEvent_EventListItem> eventListItems;
            if (Global.gApp.gSystemMgr.gActivityMgr.CheckOpenedByType(ActivityType.FlyChess, out eventListItems))
            {
                event_EventListItem = eventListItems[0];
                return true;
            }
            return false;
        }
    }
}
