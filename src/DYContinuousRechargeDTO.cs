/*
 * Keeps continuous recharge progress per activity, with one item per activity ID string holding
 * streak days, the day's amount, the reset time and the list of redeemed IDs. ActivityOpen must
 * create the entry before AddRedemptionHistory can record anything.
 */
using System.Collections.Generic;

public class DYContinuousRechargeItemDTO
{
    public int ContinuousDay; //连续充值天数
    public double DayRechargeCount; //当日充值额度
    public int TodayIsAdd; //当日是否已计入
    public double LastResetTime; //上一次重置时间
    public List<int> RedemptionHistory; //兑换历史
    public int IsSendMail; //这个是从2024年12月17号起加的，修复上线后老号活动还没过重置的问题

    public DYContinuousRechargeItemDTO()
    {
        ContinuousDay = 0;
        DayRechargeCount = 0;
        LastResetTime = 0;
        TodayIsAdd = 0;
        IsSendMail = 0;
        this.RedemptionHistory = new List<int>();
    }
}

public class DYContinuousRechargeDTO : DYBaseDTO
{
    public Dictionary<string, DYContinuousRechargeItemDTO> RechargeData;

    public DYContinuousRechargeDTO()
    {
        RechargeData = new Dictionary<string, DYContinuousRechargeItemDTO>();
    }

    /// <summary>
    /// Returns true only when it creates a new entry, so the caller can tell a first open from a
    /// repeat; existing progress is never replaced.
    /// </summary>
    public bool ActivityOpen(string activityId)
    {
        if (!RechargeData.ContainsKey(activityId.ToString()))
        {
            RechargeData.Add(activityId.ToString(), new DYContinuousRechargeItemDTO());
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取正在期间的对应活动数据
    /// </summary>
    /// <returns></returns>
    public DYContinuousRechargeItemDTO GetNowActivity(string activityId)
    {
        // Yields null for an unknown activity, and TryGetValue throws on a null key.
        RechargeData.TryGetValue(activityId, out var activity);
        return activity;
    }

    public void AddRedemptionHistory(string activityId, int addId) //添加兑换历史
    {
        DYContinuousRechargeItemDTO NowActivity = GetNowActivity(activityId.ToString());
        if (NowActivity == null)
        {
            return;
        }

        // List.Add keeps duplicates, so redeeming the same ID twice records it twice.
        NowActivity.RedemptionHistory.Add(addId);
    }
}
