/*
 * Keeps the player's robots in memory and links them to saved data, equip slots, items and UI
 * screens. LoadLocalData first builds one RobotInfo per pet config entry and then loads the saved
 * file. InitDataImp copies each saved record onto the matching robot and registers message
 * listeners, and SaveDataImpl writes every robot back into the save data. Player actions such as
 * fuse, level up, quick level up, reset, rank up, equip and unequip check the robot, spend or
 * grant items, mark the robot, save, and broadcast RobotInfoChange. Four slots exist: slots 0 and
 * 2 take attack robots, slots 1 and 3 take assist robots, and each slot is unlocked by a
 * configured system id.
 */
using System;
using System.Collections.Generic;
using MELVILIX.DataMgr;
using UnityEngine;

namespace MELVILIX.DataMgr
{
    public class RobotCombatType
    {
        /// <summary>
        /// All is a wildcard: GetFreeRobotCount matches every robot when it receives 0.
        /// </summary>
        public const int All = 0;
        public const int Attack = 1;
        public const int Assist = 2;
    }

    //属性ID
    public class RobotPropertyId
    {
        public const int Level = 1; //等级
        public const int Attack = 2; //攻击力
        public const int AttackForRole = 3; //主角攻击力
        public const int RankUp = 4; //进化
    }

    //属性作用目标
    public class RobotPropertyTarget
    {
        public const int Robot = 1; //贝克
        public const int Role = 2; //主角
    }

    /// <summary>
    /// Acts as the data manager for the robot save file and as the item strategy that turns robot
    /// items into unlocks or fuse rewards.
    /// </summary>
    public class DYRobotMgr : DYBaseDataMgr<DYRobotDTO>, IItemFactoryStrategy
    {
        /// <summary>
        /// Slot indexes run from 0 to SLOT_MAX - 1; GetSlotsState rejects anything outside that
        /// range.
        /// </summary>
        private const int SLOT_MAX = 4;
        /// <summary>
        /// Keyed by robot id and filled from config in InitRobot, so it holds every configured
        /// robot, locked or not.
        /// </summary>
        private readonly Dictionary<int, RobotInfo> mRobots = new Dictionary<int, RobotInfo>();

        /// <summary>
        /// Returned by GetFreeSlotIndex when no unlocked empty slot of the requested type exists.
        /// </summary>
        public const int InvalidSlotIndex = -1; //无效槽位

        private DYRobotItemDTO[] allRobotDtoSortArray;

        /// <summary>
        /// InitRobot must run before the file loads so that InitDataImp has RobotInfo objects to
        /// copy the saved records onto.
        /// </summary>
        public override void LoadLocalData()
        {
            InitRobot(); //从配置数据初始化道具
            LoadFileImp("robot");
        }

        /// <summary>
        /// Called without a broadcast because listeners may not be ready during init.
        /// </summary>
        public override void InitDataImp()
        {
            TryUnlockSlots(false);

            // Saved records whose id has no configured robot are skipped, and robots with no saved
            // record keep their config defaults.
            foreach (var robotItemDTO in m_GameData.Datas.Values)
            {
                if (mRobots.TryGetValue(robotItemDTO.id, out var robotInfo))
                {
                    robotInfo.FormLocal(robotItemDTO);
                }
            }
            
            // Removing before adding keeps a single registration if init runs more than once.
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnPassMainPass);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.PassedMainPass, OnPassMainPass);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.PassedMainPass);

            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.FreshMainUi, OnFirstRecharge);
            Global.gApp.gMsgDispatcher.AddListener(MsgIds.FreshMainUi, OnFirstRecharge);
            Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.FreshMainUi);
        }

        protected override void ClearLocalDataImp()
        {
            // Listeners are removed here as well, so a later InitDataImp starts from a clean
            // registration.
            mRobots.Clear(); //放在LoadLocalData那边会导致HandleSetVisible报错
            
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.PassedMainPass, OnPassMainPass);
            Global.gApp.gMsgDispatcher.RemoveListener(MsgIds.FreshMainUi, OnFirstRecharge);
        }

        /// <summary>
        /// Passing a main stage or refreshing the main UI can change which slots are unlocked, so
        /// both events go through TryUnlockSlots.
        /// </summary>
        void OnPassMainPass()
        {
            TryUnlockSlots();
        }

        void OnFirstRecharge()
        {
            TryUnlockSlots();
        }

        public void AddTrialTimes()
        {
            m_GameData.TrialTimes++;
            SaveLocalData();
        }

        /// <summary>
        /// Offers the free trial only when the trial robot is still locked, the free trial is
        /// unused, and the player has more than one battle recorded.
        /// </summary>
        public bool IsPopFreeTrial()
        {
            if(PetUnlocked(PribeLorConstVal.TrialRobotId)) //已解锁
            {
                return false;
            }
            if (!HasFreeTrialTimes()) //没剩余次数
            {
                return false;
            }
            if (Global.gApp.gSystemMgr.gPassMgr.GetTotalBattleTimes() <= 1) //第一个关卡
            {
                return false;
            }
            return true;
        }

        public bool IsUnlocked(bool withTips = false) //机甲系统解锁
        {
            return DYUnlockSystemUtils.IsUnlockSystem(300, withTips);
        }

        /// <summary>
        /// Any recorded trial, or owning the trial robot item at all, uses up the single free
        /// trial.
        /// </summary>
        public bool HasFreeTrialTimes() //还有免费试用次数
        {
            if (m_GameData.TrialTimes > 0)
            {
                return false;
            }
            if (GetItemCount(PribeLorConstVal.TrialRobotId) > 0) //已拥有该道具,说明已经免费获取过
            {
                return false;
            }
            return true;
        }

        public bool PetUnlocked(int petId) //获取贝克解锁状态
        {
            RobotInfo robotInfo = GetRobot(petId);
            return robotInfo != null && !robotInfo.IsLocked();
        }

        /// <summary>
        /// For a robot item, a locked robot is unlocked and flagged as new; an already unlocked
        /// robot instead pays out its fuse reward. Items that map to no robot still cause a save
        /// and a broadcast, and the method returns true in every case.
        /// </summary>
        public bool AddItem(DYItemDTO itemDTO)
        {
            RobotInfo pet = GetRobotByItemId( itemDTO.itemId );
            if ( pet != null ) {
                if ( pet.IsLocked() ) {
                    pet.MarkUnlock();
                    pet.MarkNewFlag();
                } else {
                    pet.GetFuseReward().GiveRewardToPlayer(106);
                }
            }
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
            return true;
        }

        public bool ReduceItem(DYItemDTO itemDTO)
        {
            return false;
        }

        /// <summary>
        /// Counts only items whose showtype is Robot. param[0] holds the robot id, and the count is
        /// read from the saved data rather than from mRobots.
        /// </summary>
        public double GetItemCount(int itemId)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if(itemItem == null)
            {
                return 0;
            }
            if(itemItem.showtype != DYItemTypeConstVal.Robot)
            {
                return 0;
            }
            int roleId = (int)itemItem.param[0];

            return m_GameData.GetRobotCount(roleId);
        }

        public bool CanReduceItem(DYItemDTO itemDTO)
        {
            return false;
        }


        /// <summary>
        /// Only sends RobotInfoChange, and only when broadcastMsg is true; slot state itself is
        /// computed on demand in GetSlotsState.
        /// </summary>
        private void TryUnlockSlots(bool broadcastMsg = true)
        {
            if (broadcastMsg)
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
            }
        }

        public int HaveRobotCount()
        {
            int count = 0;
            foreach (var item in mRobots.Values)
            {
                if (!item.IsLocked())
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Returns true once per new flag: the first call clears the flag, saves and broadcasts,
        /// and every later call returns false until the flag is set again.
        /// </summary>
        public bool IsFirstOpen(RobotInfo robotInfo)
        {
            if ( robotInfo.IsNewFlag() ) {
                robotInfo.MarkNewFlag(false);
                SaveLocalData();
                Global.gApp.gMsgDispatcher.Broadcast( MsgIds.RobotInfoChange );
                return true;
            }

            return false;
        }

        /// <summary>
        /// Slot unlock rules come from the ROBOT_SLOTS_UNLOCK config entry, whose contents are
        /// indexed by slot. A value of 0 means the slot is open from the start; any other value is
        /// a system id that must be unlocked first.
        /// </summary>
        public RobotSlotState GetSlotsState(int slotIndex)
        {
            if(slotIndex < 0 || slotIndex >= DYRobotMgr.SLOT_MAX)
            {
                Debug.LogError("slotIndex error " + slotIndex);
                return RobotSlotState.Locked;
            }

            int systemId = Convert.ToInt32(Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.ROBOT_SLOTS_UNLOCK).contents[slotIndex]);
            if(systemId == 0 || DYUnlockSystemUtils.IsUnlockSystem(systemId))
            {
                return RobotSlotState.Normal;
            }

            return RobotSlotState.Locked;
        }

        /// <summary>
        /// Returns false and changes nothing when the robot has no slot. Otherwise it broadcasts
        /// RobotUnEquip with the robot before the general RobotInfoChange.
        /// </summary>
        public bool UninstallRobot(RobotInfo robot)
        {
            if (!robot.IsEquipped())
            {
                return false;
            }
            
            robot.MarkUninstall();
            SaveLocalData();
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotUnEquip, robot);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
            return true;
        }


        private void InitRobot()
        {
            // Every configured pet gets an entry. Add throws if two configs share a robot id.
            mRobots.Clear();
            
            //目前全部初始化
            foreach (var config in Global.gApp.gGameData.PetDataN.items)
            {
                RobotInfo robotInfo = new RobotInfo(config);
                mRobots.Add(robotInfo.GetRobotId(), robotInfo);
            }
        }

        /// <summary>
        /// Writes every robot, locked ones included, into the DTO that the save data returns for
        /// its id.
        /// </summary>
        protected override void SaveDataImpl()
        {
            foreach (var item in mRobots.Values)
            {
                DYRobotItemDTO dto = m_GameData.GetRobotItemDTO(item.GetRobotId());
                item.ToLocal(dto);
            }
        }


        /// <summary>
        /// Returns a new list holding only visible robots. When a comparison is given, that list is
        /// sorted in place.
        /// </summary>
        public List<RobotInfo> GetRobotAll(Comparison<RobotInfo> sortFunc = null)
        {
            List<RobotInfo> all = new List<RobotInfo>();
            foreach (var item in mRobots.Values)
            {
                if (item.IsVisible())
                {
                    all.Add(item);
                }
            }

            if (sortFunc != null)
            {
                all.Sort(sortFunc);
            }
            
            return all;
        }

        /// <summary>
        /// Builds a fresh RobotInfo from config that is not stored in mRobots, so changes to it are
        /// never saved. Unlike GetRobotByItemId, it does not check the item's showtype.
        /// </summary>
        public RobotInfo GetRobotPreviewByItemId(int itemId)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if(itemItem == null)
            {
                return null;
            }
            int roleId = (int)itemItem.param[0];
            return new RobotInfo(Global.gApp.gGameData.PetDataN.Get(roleId));
        }

        /// <summary>
        /// Maps an item to the stored robot through param[0]; returns null for unknown or non-robot
        /// items.
        /// </summary>
        public RobotInfo GetRobotByItemId(int itemId)
        {
            DYItemItem itemItem = Global.gApp.gGameData.ItemDataN.Get(itemId);
            if(itemItem == null)
            {
                return null;
            }
            if (itemItem.showtype != DYItemTypeConstVal.Robot)
            {
                return null;
            }
            int robotId = (int)itemItem.param[0];
            foreach (var item in mRobots.Values)
            {
                if (item.GetRobotId() == robotId)
                {
                    return item;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns the first robot whose slot index matches. Passing InvalidSlotIndex can match
        /// robots that report -1 as their slot.
        /// </summary>
        public RobotInfo GetRobotBySlotIndex(int slotIndex)
        {
            foreach (var item in mRobots.Values)
            {
                if (item.GetSlotIndex() == slotIndex)
                {
                    return item;
                }
            }

            return null;
        }

        public List<RobotInfo> GetCombatRobotByCombatType(int combatType)
        {
            List<RobotInfo> robotInfos = new List<RobotInfo>();
            var values = mRobots.Values;
            foreach (var item in values)
            {
                if (item.IsEquipped() && item.GetCombatType() == combatType)
                {
                    robotInfos.Add(item as RobotInfo);
                }
            }

            return robotInfos;
        }
        
        public RobotInfo GetRobot(int robotId)
        {
            if (!mRobots.TryGetValue(robotId, out var robotInfo))
            {
                return null;
            }

            return robotInfo;
        }

        /// <summary>
        /// Counts robots that are unlocked and not equipped, either of one combat type or of all
        /// types when given 0.
        /// </summary>
        public int GetFreeRobotCount(int combatType = 0)
        {
            int count = 0;
            var values = mRobots.Values;
            foreach (var item in values)
            {
                if (combatType == RobotCombatType.All || item.GetCombatType() == combatType)
                {
                    if(!item.IsLocked() && !item.IsEquipped())
                    {
                        count++;
                    }
                }
            }

            return count;
        }

        /// <summary>
        /// Counts robots that can fuse right now, using the same IsAbleToFuse(0) check as
        /// HandleFuse and HasRedTips.
        /// </summary>
        public int GetFusePetCount()
        {
            int count = 0;
            var values = mRobots.Values;
            foreach (var item in values)
            {
                if ( item.IsAbleToFuse( 0 ) )
                {
                    count++;
                }
            }

            return count;
        }

        public int GetActivePetsCount()
        {
            int count = 0;
            var values = mRobots.Values;
            foreach (var item in values)
            {
                if ( !item.IsLocked() ) {
                    count++;
                }
            }

            return count;
        }

        public List<RobotInfo> GetCombatRobots()
        {
            List<RobotInfo> robotInfos = new List<RobotInfo>();
            var values = mRobots.Values;
            foreach (var item in values)
            {
                if (item.IsEquipped())
                {
                    robotInfos.Add(item as RobotInfo);
                }
            }

            return robotInfos;
        }

        //获取主角属性加成
        public double GetAttackForRole()
        {
            Dictionary<AttrType, double> roleAttrs = GetRoleAttrs();
            foreach(var item in roleAttrs)
            {
                if(item.Key == AttrType.AttackBase)
                {
                    return item.Value;
                }
            }

            return 0;
        }

        public int GetLevelTotal()
        {
            int levelTotal = 0;

            var values = mRobots.Values;
            foreach (var item in values)
            {
                if(!item.IsLocked())
                {
                    levelTotal += item.GetLevel();
                }
            }

            return levelTotal;
        }

        /// <summary>
        /// Integer average over unlocked robots; for example, levels 3 and 4 give 7 / 2 = 3.
        /// Returns 0 when no robot is unlocked, which avoids dividing by zero.
        /// </summary>
        public int GetAverageLevel()
        {
            int levelTotal = 0;
            int count = 0;

            var values = mRobots.Values;
            foreach (var item in values)
            {
                if(!item.IsLocked())
                {
                    levelTotal += item.GetLevel();
                    count++;
                }
            }

            if (count == 0)
            {
                return 0;
            }

            return levelTotal / count;
        }

        /// <summary>
        /// Merges the role bonuses of every unlocked robot by attribute. For example, two robots
        /// giving AttackBase 10 and 5 produce AttackBase 15.
        /// </summary>
        private Dictionary<AttrType, double> GetRoleAttrs()
        {
            Dictionary<AttrType, double> result = new Dictionary<AttrType, double>();

            var values = mRobots.Values;
            foreach (var item in values)
            {
                if(!item.IsLocked())
                {
                    Dictionary<AttrType, double> itemRoleAttrs = item.GetRoleAttrs();
                    if(itemRoleAttrs.Count == 0)
                    {
                        continue;
                    }
                    foreach(var itemRoleAttr in itemRoleAttrs)
                    {
                        AttrType attrType = itemRoleAttr.Key;
                        if(result.ContainsKey(attrType))
                        {
                            result[attrType] += itemRoleAttr.Value;
                        }
                        else
                        {
                            result.Add(attrType, itemRoleAttr.Value);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Fixed layout: indexes 0 and 2 are attack slots and every other index is assist. This
        /// must match the lists used in GetFreeSlotIndex and GetUnlockSlotCount.
        /// </summary>
        public int GetSlotCombatType(int index)
        {
            if(index == 0 || index == 2)
            {
                return RobotCombatType.Attack;
            }
            return RobotCombatType.Assist;
        }

        /// <summary>
        /// Checks the type's two slots in order and returns the first one that is unlocked and
        /// empty. For example, with slot 0 filled and slot 2 open, an attack request gets 2. Any
        /// other type gets InvalidSlotIndex.
        /// </summary>
        private int GetFreeSlotIndex(int slotType)
        {
            List<int> slots = new List<int>();

            if(slotType == RobotCombatType.Attack)
            {
                slots.Add(0);
                slots.Add(2);
            }
            else if(slotType == RobotCombatType.Assist)
            {
                slots.Add(1);
                slots.Add(3);
            }

            foreach(var slot in slots)
            {
                if(GetSlotsState(slot) == RobotSlotState.Normal)
                {
                    if(GetRobotBySlotIndex(slot) == null)
                    {
                        return slot;
                    }
                }
            }

            return DYRobotMgr.InvalidSlotIndex;
        }

        //获取可用倍攻 核心槽位数量
        public int GetUnlockSlotCount(int slotType)
        {
            List<int> slots = new List<int>();

            if(slotType == RobotCombatType.Attack)
            {
                slots.Add(0);
                slots.Add(2);
            }
            else if(slotType == RobotCombatType.Assist)
            {
                slots.Add(1);
                slots.Add(3);
            }

            int count = 0;
            foreach(var slot in slots)
            {
                if(GetSlotsState(slot) == RobotSlotState.Normal)
                {
                    count++;
                }
            }

            return count;
        }

        public List<int> GetMaskCiTiaoGroup()
        {
            return m_GameData.MaskCiTiaoGroup;
        }

        /// <summary>
        /// Adding or removing a group is idempotent, so repeated calls leave the list without
        /// duplicates. The broadcast and save happen even when nothing changed.
        /// </summary>
        public void HandleCiTiaoMask( int ciTiaoGroupId, bool mask ) {
            if (mask)
            {
                if (!m_GameData.MaskCiTiaoGroup.Contains(ciTiaoGroupId))
                {
                    m_GameData.MaskCiTiaoGroup.Add(ciTiaoGroupId);
                }
            } else
            {
                if (m_GameData.MaskCiTiaoGroup.Contains(ciTiaoGroupId))
                {
                    m_GameData.MaskCiTiaoGroup.Remove(ciTiaoGroupId);
                }
            }
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
            SaveLocalData();
        }

        //融合
        public bool HandleFuse(RobotInfo robotInfo)
        {
            if (!robotInfo.IsAbleToFuse(0))
            {
                return false;
            }
            if ( robotInfo.GetFuseConsume().ConsumeProps(107) )
            {
                robotInfo.MarkUnlock();
                robotInfo.MarkNewFlag();

                SaveLocalData();

                OnRobotFuse(robotInfo);
                return true;
            }

            return false;
        }

        //普通升级
        public bool HandleLevelUp(RobotInfo robot)
        {
            if (robot.IsLevelMax())
            {
                return false;
            }

            ConsumeGroup consumeGroup = robot.GetLevelUpConsume();
            if ( TryPopExchange(consumeGroup) )
            {
                return false;
            }

            if ( consumeGroup.ConsumeProps(103) )
            {
                NoticePowerChangeEvent();

                robot.MarkLevelUp();
                SaveLocalData();

                OnRobotLevelUp(robot);
                return true;
            }

            UiTools.Tips(1267);
            return false;
        }

        //融合成功
        private void OnRobotFuse(RobotInfo robot)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
            CommonGetItemUI commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
            DYItemDTO itemDTO = DYItemDTO.GetItemDto( robot.GetItemId(), 1, 107 );
            commonGetItemUI.ShowReward(itemDTO, 2006);
        }

        //普通升级成功
        private void OnRobotLevelUp(RobotInfo robot)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);

            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotLevelUp);
        }

        //升级重置成功
        private void OnRobotReset(RobotInfo robot, RewardGroup rewardGroup)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
            CommonGetItemUI commonGetItemUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI;
                        
            if (commonGetItemUI != null)
            {
                commonGetItemUI.ShowReward(rewardGroup.GetItemDTOs(104), titleTipsId: 2006);
            }
        }

        //进化成功
        private void OnRobotRankUp(RobotInfo robot)
        {
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
        }

        private void NoticePowerChangeEvent()
        {
            Global.gApp.gDelayEvent.PushEvent(new PlayerPowerChangeEvent());
        }

        /// <summary>
        /// Opens the diamond exchange for the missing amount of one prop, then returns false
        /// whether or not the screen opened.
        /// </summary>
        private bool PopExchangeGold(PropInfo propInfo)
        {
            CurrencyExchangeUI ui = Global.gApp.gUiMgr.OpenUI(DYUICfg.CurrencyExchangeUI) as CurrencyExchangeUI;
            if (ui != null)
            {
                List<DYItemDTO> items = new List<DYItemDTO>();
                items.Add(DYItemDTO.CreateItemDto(propInfo.GetItemId(), propInfo.GetScarceCount(),
                    42));
                ui.DiamondsForItems(items, 42);
            }
            
            return false;
        }

        /// <summary>
        /// Returns true whenever something has to be bought, which callers read as "stop". One
        /// missing prop opens the currency exchange; several open the purchase screen with the
        /// whole consume group.
        /// </summary>
        private bool TryPopExchange(ConsumeGroup consume)
        {
            List<PropInfo> allPurchase = consume.GetPurchaseProps();
            if (allPurchase.Count == 0)
            {
                return false;
            }

            if (allPurchase.Count == 1)
            {
                PopExchangeGold(allPurchase[0]);
                return true;
            }

            ItemPurchaseUI itemPurchaseUI = Global.gApp.gUiMgr.OpenUI(DYUICfg.ItemPurchase) as ItemPurchaseUI;
            if (itemPurchaseUI != null)
            {
                itemPurchaseUI.ShowProps(consume, 103);
            }

            return true;
        }

        //一键升级
        public bool HandleQuickLevelUp(RobotInfo robot)
        {
            if (robot.IsLevelMax())
            {
                return false;
            }
            
            int curLevel = robot.GetLevel();
            int goalLevel = robot.GetLevelLimit();

            ConsumeGroup consumeGroup = new ConsumeGroup();
            int calcLevel = curLevel;
            for(int i = curLevel; i < goalLevel; i++)
            {
                var consumeTemp = robot.GetLevelUpConsume(i);
                consumeGroup.CombineByOther(consumeTemp, true);

                if(!consumeGroup.CanConsumeProps())
                {
                    if(i <= curLevel)
                    {
                        break;
                    }

                    // The step that broke affordability is passed again with false before
                    // stopping, and calcLevel has not counted it.
                    consumeGroup.CombineByOther(consumeTemp, false);
                    break;
                }

                calcLevel++;
            }

            if ( TryPopExchange(consumeGroup) )
            {
                return false;
            }

            if( consumeGroup.ConsumeProps(103) )
            {
                NoticePowerChangeEvent();

                robot.MarkQuickLevelUp(calcLevel);
                SaveLocalData();

                OnRobotLevelUp(robot);
                return true;
            }

            UiTools.Tips(1267);
            return false;
        }

        //升级重置
        public bool HandleReset(RobotInfo robot)
        {
            if (robot.GetLevel() <= 1)
            {
                return false;
            }
            
            NoticePowerChangeEvent();
            
            RewardGroup refund = robot.GetResetRefund();
            refund.GiveRewardToPlayer(104);

            robot.MarkReset();
            SaveLocalData();

            OnRobotReset(robot, refund);
            return true;
        }

        //进化
        public bool HandleRankUp(RobotInfo robot)
        {
            if (robot.IsRankMax())
            {
                return false;
            }

            if ( robot.GetRankUpConsume().ConsumeProps(105) )
            {
                NoticePowerChangeEvent();

                robot.MarkRankUp();
                SaveLocalData();

                OnRobotRankUp(robot);
                return true;
            }

            UiTools.Tips(1267);
            return false;
        }

        //上阵贝克
        public bool HandleRobotCombat(RobotInfo robot, RobotInfo replace = null)
        {
            if(robot.IsEquipped() || robot.IsLocked())
            {
                return false;
            }
            
            if (replace != null)
            {
                if (!replace.IsEquipped())
                {
                    return false;
                }
                
                robot.MarkInstall(replace.GetSlotIndex());
                replace.MarkUninstall();
            }
            else
            {
                int unlockSlotCount = GetUnlockSlotCount(robot.GetCombatType());
                // When the type has only one unlocked slot, every equipped robot of that type is
                // uninstalled first so GetFreeSlotIndex can find that slot empty.
                if (unlockSlotCount == 1)//只有一个可用槽位，顶替
                {
                    var robots = GetCombatRobotByCombatType(robot.GetCombatType());
                    foreach(var uninstallRobot in robots)
                    {
                        uninstallRobot.MarkUninstall();
                    }
                }
                
                int index = GetFreeSlotIndex(robot.GetCombatType());
                if(index == DYRobotMgr.InvalidSlotIndex)
                {
                    return false;
                }
            
                robot.MarkInstall(index);
            }           
            

            SaveLocalData();
            
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotInfoChange);
            Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotEquip, robot);

            return true;
        }

        /// <summary>
        /// Broadcasts RobotBuy only when the diamond exchange reports Success. Unlocking the robot
        /// is left to that exchange.
        /// </summary>
        public void HandleUnlockByDiamond(RobotInfo robotInfo)
        {
            if ( ExchangeResult.Success == Global.gApp.gGameCtrl.DiamondExchange(robotInfo.GetItemId(), 1, DYBehaviorTypeConstVal.RobotBuy, true, true) )
            {
                Global.gApp.gMsgDispatcher.Broadcast(MsgIds.RobotBuy);
            }
        }

        public bool HasPromoteTips() {
            if (!IsUnlocked()) {
                return false;
            }

            foreach (var info in mRobots.Values) {
                if (info.IsAbleToLevelUp() || info.IsAbleToRankUp()) {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The red dot shows only after the robot system unlocks, either for a visible robot that
        /// can fuse or when a free robot and a free slot of the same type both exist.
        /// </summary>
        public override bool HasRedTips()
        {
            if (!IsUnlocked())
            {
                return false;
            }

            foreach (var info in mRobots.Values)
            {
                if (info.IsVisible() &&  info.IsAbleToFuse(0) )
                {
                    return true;
                }
            }

            return HasRobotForFight();
        }

        public bool HasNewTips()
        {
            if (!IsUnlocked())
            {
                return false;
            }

            foreach (var info in mRobots.Values)
            {
                if ( info.IsNewFlag() )
                {
                    return true;
                }
            }

            return false;
        }

        public bool HasRobotForFight()
        {
            if ( HasRobotForFight(RobotCombatType.Attack) )
            {
                return true;
            }

            if (HasRobotForFight(RobotCombatType.Assist))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Needs a free slot and an unequipped, unlocked robot of the same combat type.
        /// </summary>
        private bool HasRobotForFight(int combatType)
        {
            return HasFreeSlot(combatType) && GetFreeRobotCount(combatType) > 0;
        }

        public bool HasFreeSlot(int combatType)
        {
            return GetFreeSlotIndex(combatType) != DYRobotMgr.InvalidSlotIndex;
        }

        /// <summary>
        /// Static entry that reads the role bonuses from the global robot manager and rebuilds
        /// attrAddition from zero, so repeated calls never stack.
        /// </summary>
        public static void CalcAttr(AttrAddition attrAddition)
        {
            attrAddition.Reset();
            
            foreach (var attr in Global.gApp.gSystemMgr.gRobotMgr.GetRoleAttrs())
            {
                attrAddition.PlusAttr( attr.Key, attr.Value );
            }
        }
    }
}
