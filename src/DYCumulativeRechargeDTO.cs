/*
 * Keeps cumulative recharge totals and redeemed IDs per activity, with one item per activity ID
 * string; ActivityOpen must run before redemptions are recorded.
 */
using System.Collections.Generic;

public class DYCumulativeRechargeItemDTO
{
    public double CumulativeRecharge; //累计充值额度
    public List<int> RedemptionHistory; //兑换历史
    public int IsSendMail; //这个是从2024年12月17号起加的，修复上线后老号活动还没过重置的问题

    public DYCumulativeRechargeItemDTO()
    {
        this.CumulativeRecharge = 0;
        this.RedemptionHistory = new List<int>();
        IsSendMail = 0;
    }
}

public class DYCumulativeRechargeDTO : DYBaseDTO
{
    public Dictionary<string, DYCumulativeRechargeItemDTO> RechargeData;

    public DYCumulativeRechargeDTO()
    {
        RechargeData = new Dictionary<string, DYCumulativeRechargeItemDTO>();
    }

    /// <summary>
    /// Adds a fresh entry with a zero total and returns true only on first open; an existing entry
    /// is kept and false is returned.
    /// </summary>
    public bool ActivityOpen(string activityId)
    {
        if (!RechargeData.ContainsKey(activityId.ToString()))
        {
            RechargeData.Add(activityId.ToString(), new DYCumulativeRechargeItemDTO());
            return true;
        }

        return false;
    }

    /// <summary>
    /// 获取正在期间的对应活动数据
    /// </summary>
    /// <returns></returns>
    public DYCumulativeRechargeItemDTO GetNowActivity(string activityId)
    {
        RechargeData.TryGetValue(activityId, out var activity);
        return activity;
    }

    public void AddRedemptionHistory(string activityId, int addId) //添加兑换历史
    {
        // An unknown activity is skipped silently, so redemption history needs ActivityOpen to
        // have run first; duplicate IDs are appended again.
        DYCumulativeRechargeItemDTO NowActivity = GetNowActivity(activityId.ToString());
        if (NowActivity == null)
        {
            return;
        }

        NowActivity.RedemptionHistory.Add(addId);
    }
}
