/*
 * Holds battle pass save data: the token flag, claimed ID lists for the free and token tracks, and
 * per-level items whose reward slots each keep a token state and the IDs claimed from that slot.
 */
using System;
using System.Collections.Generic;


public class DYBattlePassRewardTyoe
{
    public const int Free = 0; //免费
    public const int Paid = 1; //付费
    public const int PaidTop = 2; //付费
}

public class DYBattlePassRewardDTO{
    public int BuyTokenState;//0免费，1付费
    public List<int> RewardReceives;
    
    public DYBattlePassRewardDTO()
    {
        BuyTokenState = 0;
        RewardReceives = new List<int>();
    }
    public bool IsBuyToken() {
        return BuyTokenState == 1;
    }

    public bool IsReceives(int id) {
        return RewardReceives.Contains(id);
    }
}

public class DYBattlePassItemDTO
{
    public int Id;
    public List<DYBattlePassRewardDTO> RewardItems;
    public DYBattlePassItemDTO()
    {
        RewardItems = new List<DYBattlePassRewardDTO>();
    }
    
    /// <summary>
    /// Builds the three slots up front so GetRewardDTO can index them by the DYBattlePassRewardTyoe
    /// values 0 to 2; only the slot at index 0 starts with BuyTokenState 1, so only its IsBuyToken
    /// is true.
    /// </summary>
    public DYBattlePassItemDTO(int id)
    {
        Id = id;
        RewardItems = new List<DYBattlePassRewardDTO>();
        RewardItems.Add(new DYBattlePassRewardDTO());
        RewardItems.Add(new DYBattlePassRewardDTO());
        RewardItems.Add(new DYBattlePassRewardDTO());//默认
        RewardItems[0].BuyTokenState = 1;
    }

    /// <summary>
    /// Indexes the list directly, so a type outside 0 to RewardItems.Count - 1 throws; the
    /// parameterless constructor leaves the list empty.
    /// </summary>
    public DYBattlePassRewardDTO GetRewardDTO(int type) {
        return RewardItems[type];
    }
}

public class DYBattlePassDTO : DYBaseDTO
{
    public int IsBuyToken;//0免费，1付费
    
    public List<int> FreeReceives;
    public List<int> TokenReceives;
    public List<DYBattlePassItemDTO> BattlePassItemDTOs;

    public DYBattlePassDTO()
    {
        IsBuyToken = 0;
        FreeReceives = new List<int>();
        TokenReceives = new List<int>();
        BattlePassItemDTOs = new List<DYBattlePassItemDTO>();
    }
}
