/*
 * Tracks a reward state for each pair of pass id and reward item id, in a two-level map keyed by
 * their decimal strings. The state is 0 on creation, 1 after ArriveReward and 2 after
 * ReceiveReward.
 */
using System.Collections.Generic;

public class DYPassRewardsDTO : DYBaseDTO
{
    public Dictionary<string, Dictionary<string, DYPassRewardsItemDTO>> Data;

    public DYPassRewardsDTO()
    {
        Data = new Dictionary<string, Dictionary<string, DYPassRewardsItemDTO>>(); ;
    }

    /// <summary>
    /// Creates the inner map for an unseen pass, then the entry for an unseen reward. It therefore
    /// never returns null, and any call may add to Data.
    /// </summary>
    public DYPassRewardsItemDTO GetPassRewardsItemDTO(int passId, int rewardItemId)
    {
        Dictionary<string, DYPassRewardsItemDTO> dic;
        if (!this.Data.TryGetValue(passId.ToString(), out dic))
        {
            dic = new Dictionary<string, DYPassRewardsItemDTO>();
            this.Data.Add(passId.ToString(), dic);
        }

        DYPassRewardsItemDTO item;
        if (!dic.TryGetValue(rewardItemId.ToString(), out item))
        {
            item = new DYPassRewardsItemDTO();
            dic.Add(rewardItemId.ToString(), item);
        }

        return item;
    }

    /// <summary>
    /// Writes 2 whatever the current state is, including straight from 0.
    /// </summary>
    public void ReceiveReward(int passId, int rewardItemId)
    {
        GetPassRewardsItemDTO(passId, rewardItemId).state = 2; // 达标并领取
    }

    public void ArriveReward(int passId, int rewardItemId)
    {
        GetPassRewardsItemDTO(passId, rewardItemId).state = 1; // 达标未领取
    }
}

public class DYPassRewardsItemDTO
{
    public int state;

    public DYPassRewardsItemDTO()
    {
        state = 0;
    }
}
