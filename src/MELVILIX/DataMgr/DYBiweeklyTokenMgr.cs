/*
 * Runs a repeating two-week pass. While a cycle is started, battle time accumulates, either from
 * the BattleCumulativeTime message or bought with diamonds. Each reached tier has a free reward
 * and a paid reward, and each can be claimed once; paid rewards also need the token purchase.
 * State lives in m_GameData and is saved through SaveLocalData after changes. An end-of-cycle
 * timer, and a check at the start of each time-changing call, both go through CheckCycleData: it
 * stores unclaimed reached rewards in PastReward, advances the cycle number, resets, then starts a
 * new cycle if the system is unlocked.
 */
using DG.Tweening;
using UnityEngine;
using System;
using System.Collections.Generic;
using Spine;

namespace MELVILIX.DataMgr
{
	public class DYBiweeklyTokenMgr : DYBaseDataMgr<DYBiweeklyTokenDTO>
	{
		/// <summary>
		/// Key into BattlePassCycleIdMap for every cycle lookup in this class.
		/// </summary>
		public int ActivityCfgId = 1001;
		/// <summary>
		/// Only a pay item with this id marks the token as bought in OnBuyProductSucess.
		/// </summary>
		public int TokenPayId = 20001;
		public double BiweeklyTokenDuration;//持续时间（毫秒）
		/// <summary>
		/// Diamonds charged per unit of added time in DiamondBuyExp.
		/// </summary>
		public int BuyExpDiamondCount;
		public DYBiweeklyTokenMgr()
		{
			// Default of 14 days in milliseconds, replaced by config in LoadLocalData.
			BiweeklyTokenDuration = DateTimeUtil.Day_Mills * 14;
			BuyExpDiamondCount = 0;
		}

		public override void LoadLocalData()
		{
			LoadFileImp("biweeklytoken");
			DYGeneralConfigItem item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.BIWEEKLY_TOKEN_DURATION);
			// The config value is in minutes; e.g. "20160" × 60000 gives 1,209,600,000 ms, which
			// is 14 days.
			BiweeklyTokenDuration = Global.gApp.IntParse(item.content);
			BiweeklyTokenDuration *= 60000;
			item = Global.gApp.gGameData.GeneralConfigData.Get(DYGeneralConfigConstVal.BIWEEKLY_TOKEN_BUY_EXP);
			BuyExpDiamondCount = Global.gApp.IntParse(item.content);
		}

		public override void InitDataImp()
		{
			// Removing before adding keeps a repeated InitDataImp from registering the handler
			// twice.
			Global.gApp.gMsgDispatcher.RemoveListener<DYPassInfo, int, int>(MsgIds.BattleCumulativeTimeChange, OnBattleCumulativeTimeChange);
			Global.gApp.gMsgDispatcher.AddListener<DYPassInfo, int, int>(MsgIds.BattleCumulativeTimeChange, OnBattleCumulativeTimeChange);
			Global.gApp.gMsgDispatcher.MarkAsPermanent(MsgIds.BattleCumulativeTimeChange);
			Global.gApp.gSystemMgr.gTimeFreshMgr.UnRegister(20007, TimeFreshCallBack);
			if(m_GameData.IsStart ==1)
			{
				// Milliseconds left in the running cycle: start + duration − now. At or below
				// zero, no timer is set, and the next CheckCycleData call ends the cycle.
				double remainingTime = m_GameData.StartTime + BiweeklyTokenDuration - DateTimeUtil.GetMills(DateTime.Now);
				if (remainingTime > 0)
				{
					// The extra millisecond makes the callback fire at or past the end, so the `<`
					// test in CheckEndOrCycleLevelUp treats the cycle as expired.
					Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20007, remainingTime + 1, TimeFreshCallBack, true);
				}
			}
		}

		//功能是否开启
		public bool SystemIsOpen()
		{
			return (m_GameData.IsStart == 1) && (GetCycleCfgData() != null);
		}

		//得到本期数
		public int GetCurCycle()
		{
			return m_GameData.CurCycle;
		}

		//是否显示红点
		public bool IsShowRed()
		{
			if(!SystemIsOpen())
			{
				return false;
			}
			DYFF_BattlePassCycleItem cycleCfg =  GetCycleCfgData();
			if(cycleCfg ==null)
			{
				return false;
			}
			// Returns true as soon as any reached tier has an unclaimed free reward, or an
			// unclaimed paid reward once the token is bought.
			for (int i = 0; i < cycleCfg.condition.Length; i++)
			{
				if (m_GameData.BattleCumulativeTime >= cycleCfg.condition[i])
				{
					if (!m_GameData.TokenReceives.Contains(i) && m_GameData.IsBuyToken == 1)//如果可领取且有进阶票
					{
						return true;
					}
					if (!m_GameData.FreeReceives.Contains(i))//如果可领取
					{
						return true;
					}
				}
			}
			return false;
		}

		//购买购票成功回调
		public static void OnBuyProductSucess(int payId)
		{
			DYBiweeklyTokenMgr mgr = Global.gApp.gSystemMgr.gBiweeklyTokenMgr;
			DYFF_PayItem payItem = Global.gApp.gGameData.FF_PayData.Get(payId);
            if (payItem == null || payItem.id != mgr.TokenPayId)
            {
				return;
            }
			mgr.GetLocalData().IsBuyToken = 1;
			mgr.SaveLocalData();
			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckBiweeklyTokenRewardRed);
		}

		//得到最大期数
		public int GetMaxCycle()
		{
			// The number of cycle entries also serves as the highest cycle number.
			return Global.gApp.gGameData.BattlePassCycleIdMap[ActivityCfgId].Count;
		}

		//得到当前本期开启了几阶
		public int GetCurLevel()
		{
			DYFF_BattlePassCycleItem cycleCfg = GetCycleCfgData();
			if(cycleCfg == null)
			{
				return 0;
			}
			int passTimer = m_GameData.BattleCumulativeTime;
			int curLevel = 0;
			// Counts reached tiers; with conditions [10, 30, 60] and time 35, the result is 2.
			for (int i = 0; i < cycleCfg.condition.Length; i++)
			{
				if (passTimer >= cycleCfg.condition[i])
				{
					curLevel = i + 1;
				}
			}
			return curLevel;
		}
		//当前通过第几个难度
		public int GetCurLevelIndex()
		{
			DYFF_BattlePassCycleItem cycleCfg = GetCycleCfgData();
			int passTimer = m_GameData.BattleCumulativeTime;
			int curLevel = -1;
			// Same scan as GetCurLevel but zero-based; time 35 with [10, 30, 60] gives 1, and -1
			// when no tier is reached.
			for (int i = 0; i < cycleCfg.condition.Length; i++)
			{
				if (passTimer >= cycleCfg.condition[i])
				{
					curLevel = i;
				}
			}
			return curLevel;
		}

		//当前期数配置
		public DYFF_BattlePassCycleItem GetCycleCfgData()
		{
			int maxCycle = GetMaxCycle();
			DYFF_BattlePassCycleItem currMaxCycle = null;
			// Returns the entry matching CurCycle as soon as it is seen. Otherwise it falls back
			// to the entry whose cycle equals the entry count, or null if neither exists.
			foreach (DYFF_BattlePassCycleItem cycleItem in Global.gApp.gGameData.BattlePassCycleIdMap[ActivityCfgId])
			{
				if(cycleItem.cycle == maxCycle)
				{
					currMaxCycle = cycleItem;
				}
				if (cycleItem.cycle == m_GameData.CurCycle)
				{
					return cycleItem;
				}
			}
			return currMaxCycle;//没有期数时用当前的最大期数配置
		}

		//得到奖励组配置
		public DYFF_BattlePassCycleRewardGroupItem GetCycleRewardGroup()
        {
			DYFF_BattlePassCycleItem cycleItem =  GetCycleCfgData();
			if(cycleItem == null)
            {
				return null;
            }
			return Global.gApp.gGameData.BattlePassCycleRewardGroup.Get(cycleItem.RewardGroup[m_GameData.TokenRewardsSelect]);//根据选择的技能类型得到奖励组
		}

		//领取本期奖励
		public bool ReceiveCycleReward(bool isFree, int rewardIndex)
		{
			if (!SystemIsOpen())
			{
				return false;
			}
			DYFF_BattlePassCycleItem cycleCfg = GetCycleCfgData();
			if(cycleCfg == null)
			{
				return false;
			}
			DYFF_BattlePassCycleRewardGroupItem rewardGroup = GetCycleRewardGroup();
			if(rewardGroup == null)
			{
				return false;
			}
			// The tier index must lie within the condition array, and its threshold must already
			// be reached.
			if(rewardIndex < 0 || rewardIndex >= cycleCfg.condition.Length)
			{
				return false;
			}
			if (m_GameData.BattleCumulativeTime < cycleCfg.condition[rewardIndex])
			{
				return false;
			}
			DYFF_BattlePassCycleRewardItem rewardItem;
			if (isFree)//免费奖励
			{
				if(m_GameData.FreeReceives.Contains(rewardIndex))
				{
					return false;
				}
				rewardItem = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.freeReward[rewardIndex]);
				m_GameData.FreeReceives.Add(rewardIndex);
			}
			else//进阶奖励
			{
				if(m_GameData.IsBuyToken == 0)
				{
					return false;
				}
				if (m_GameData.TokenReceives.Contains(rewardIndex))
				{
					return false;
				}
				m_GameData.TokenReceives.Add(rewardIndex);
				rewardItem = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.paidReward[rewardIndex]);
			}
			// The claim index is recorded and saved before the reward row is checked, so a missing
			// row still uses up the claim.
			SaveLocalData();
			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckBiweeklyTokenRewardRed);
			if (rewardItem == null)//奖励为空过吧
			{
				return false;
			}
			List<DYItemDTO> itemList = new List<DYItemDTO>();
			// Reward[0] is the item id and Reward[1] the count passed to DropGoldCount.
			DYItemDTO itemDTO = DYItemDTO.CreateItemDto(rewardItem.Reward[0], DYDropMgr.DropGoldCount(rewardItem.Reward[0], rewardItem.Reward[1]), 39);
			Global.gApp.gGameItemFactory.AddItem(itemDTO, itemList, false);
			CommonGetItemUI ui = (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI);
			ui.ShowReward(itemList, null, 2006);

			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckBiweeklyTokenRewardRed);
			return true;
		}

		//补发奖励
		public void ReissueRewardReceive()
		{
			if(m_GameData.PastReward.Count <= 0)
			{
				return;
			}
			List<DYItemDTO> itemList = new List<DYItemDTO>();
			// Keys are item ids stored as strings by RoundRewardSave, so they are parsed back to
			// int before the items are granted.
			foreach (KeyValuePair<string, int> pair in m_GameData.PastReward)
			{
				DYItemDTO itemDTO = DYItemDTO.CreateItemDto(Global.gApp.IntParse(pair.Key), DYDropMgr.DropGoldCount(Global.gApp.IntParse(pair.Key), pair.Value), 39);
				Global.gApp.gGameItemFactory.AddItem(itemDTO, itemList, false);
			}
			// Clearing before saving ensures stored rewards are granted only once.
			m_GameData.PastReward.Clear();
			SaveLocalData();
			CommonGetItemUI ui = (Global.gApp.gUiMgr.OpenUI(DYUICfg.CommonGetItemUI) as CommonGetItemUI);
			ui.ShowReward(itemList, null, 2006);
			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckBiweeklyTokenRewardRed);
		}

		//检测本身是否已过了周期
		public void CheckCycleData()
		{
			// Ends an expired cycle first; that reset sets IsStart to 0, so a new cycle can start
			// in the same call.
			CheckEndOrCycleLevelUp();
			if(m_GameData.IsStart == 1)
			{
				return;
			}
			if(!DYUnlockSystemUtils.IsUnlockSystem(914, false))
			{
				return;
			}
			// Starts a new cycle from a clean state. If no cycle config exists, IsStart stays 0,
			// yet the data is still saved and both messages still broadcast.
			ResetCycleData();
			if(GetCycleCfgData()!=null)
			{
				m_GameData.IsStart = 1;
				m_GameData.StartTime = DateTimeUtil.GetMills(DateTime.Now);
				Global.gApp.gSystemMgr.gTimeFreshMgr.Register(20007, BiweeklyTokenDuration + 1, TimeFreshCallBack, true);
			}
			SaveLocalData();
			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckBiweeklyTokenRewardRed);
			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.BiweeklyTokenDataReset);
		}

		//钻石购买经验
		public bool DiamondBuyExp(int addTime)
        {
			// Expired cycles are rolled over before charging, so the bought time lands in the live
			// cycle.
			CheckCycleData();
			if(m_GameData.IsStart == 0)
            {
				return false;
            }
			// E.g. BuyExpDiamondCount 5 and addTime 3 cost 15 diamonds.
			DYItemDTO item = DYItemDTO.GetItemDto(DYSpecialItemIdConstVal.Diamond, BuyExpDiamondCount * addTime, 40);
			if(!Global.gApp.gGameItemFactory.CanReduceItem(item))
            {
				return false;
            }
			Global.gApp.gGameItemFactory.ReduceItem(item);
			m_GameData.BattleCumulativeTime += addTime;
			SaveLocalData();
			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckBiweeklyTokenRewardRed);
			return true;
		}

		private void TimeFreshCallBack(int timeRefreshActiveTypeConstVal)
		{
			if(timeRefreshActiveTypeConstVal == 20007)
            {
				CheckCycleData();
			}
		}

		private void OnBattleCumulativeTimeChange(DYPassInfo passInfo, int cumulativeTime, int addTime)
		{
			// Rolls over an expired cycle before adding the time, so time earned after expiry
			// counts toward the new cycle.
			CheckCycleData();
			if (m_GameData.IsStart == 0)
			{
				return;
			}
			m_GameData.BattleCumulativeTime += addTime;
			SaveLocalData();
			Global.gApp.gMsgDispatcher.Broadcast(MsgIds.CheckBiweeklyTokenRewardRed);
		}

		//周期到期检测
		private void CheckEndOrCycleLevelUp()
		{
			if (m_GameData.IsStart == 0)
			{
				return;
			}
			if(DateTimeUtil.GetMills(DateTime.Now) < m_GameData.StartTime + BiweeklyTokenDuration)//没到期
			{
				return;
			}
			// Must run before CycleLevelUp, because the reset there clears the time and claim
			// lists this step reads.
			RoundRewardSave();//保存本轮未领取的奖励
			CycleLevelUp();//升期判断 重置数据
			SaveLocalData();
		}

		//保存本轮剩余奖励
		private void RoundRewardSave()
		{
			DYFF_BattlePassCycleItem cycleCfg = GetCycleCfgData();
			if (cycleCfg == null)
			{
				return ;
			}
			DYFF_BattlePassCycleRewardGroupItem rewardGroup = GetCycleRewardGroup();
			if (rewardGroup == null)
			{
				return;
			}
			DYFF_BattlePassCycleRewardItem rewardItem;
			for (int i = 0; i < cycleCfg.condition.Length; i++)
			{
				if (m_GameData.BattleCumulativeTime >= cycleCfg.condition[i])
				{
					if (!m_GameData.TokenReceives.Contains(i) && m_GameData.IsBuyToken == 1)//如果可领取且有进阶票
					{
						rewardItem = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.paidReward[i]);
						if(rewardItem!=null)
						{
							int rewardCount;
							// Amounts are summed per item id; two unclaimed rewards of item 5 with
							// counts 100 and 50 become "5" → 150.
							if(!m_GameData.PastReward.TryGetValue(rewardItem.Reward[0].ToString(), out rewardCount))
							{
								m_GameData.PastReward.Add(rewardItem.Reward[0].ToString(), rewardItem.Reward[1]);
							}
							else
                            {
								m_GameData.PastReward[rewardItem.Reward[0].ToString()] = rewardCount + rewardItem.Reward[1];
							}
						}
					}
					if (!m_GameData.FreeReceives.Contains(i))//如果可领取
					{
						rewardItem = Global.gApp.gGameData.BattlePassCycleReward.Get(rewardGroup.freeReward[i]);
						if (rewardItem != null)
						{
							int rewardCount;
							if (!m_GameData.PastReward.TryGetValue(rewardItem.Reward[0].ToString(), out rewardCount))
							{
								m_GameData.PastReward.Add(rewardItem.Reward[0].ToString(), rewardItem.Reward[1]);
							}
							else
							{
								m_GameData.PastReward[rewardItem.Reward[0].ToString()] = rewardCount + rewardItem.Reward[1];
							}
						}
					}
				}
			}
			if(m_GameData.PastReward.Count >0)
            {
				SaveLocalData();
			}
		}

		private void CycleLevelUp()
		{
			// From cycle 1, the cycle advances only if the token was bought. From any later cycle
			// it advances on its own, and stops at GetMaxCycle.
			if(m_GameData.CurCycle == 1)//开启后开启的第一期 有进阶票进入下一期，其他情况不进
			{
				if(m_GameData.IsBuyToken == 1 && m_GameData.CurCycle < GetMaxCycle())
				{
					m_GameData.CurCycle =  m_GameData.CurCycle + 1;
				}
			}
			else
            {
				if(m_GameData.CurCycle < GetMaxCycle())
				{
					m_GameData.CurCycle =  m_GameData.CurCycle + 1;
				}
			}
			ResetCycleData();
		}

		//重置本期数量
		private void ResetCycleData()
		{
			// Clears per-cycle progress but keeps CurCycle and PastReward, so stored rewards
			// survive into the next cycle.
			m_GameData.IsStart = 0;
			m_GameData.StartTime = 0;
			m_GameData.IsBuyToken = 0;
			m_GameData.TokenRewardsSelect = 0;
			m_GameData.BattleCumulativeTime = 0;
			m_GameData.FreeReceives.Clear();
			m_GameData.TokenReceives.Clear();
		}

	}

}
