/*
 * Tracks up-pool draws per key. Each entry holds a running draw count, the list of claimed reward
 * IDs, and a flag for whether the draw UI was opened since the last ResetOpenUI. GetState combines
 * the count and the claims into a state of 0, 1 or 2 for a reward threshold.
 */
using System;
using System.Collections.Generic;

public class DYDrawUpPoolDTO : DYBaseDTO
{
    public Dictionary<string, DYDrawUpPoolItemDTO> UpPoolData;

    public DYDrawUpPoolDTO()
    {
        UpPoolData = new Dictionary<string, DYDrawUpPoolItemDTO>();
    }

    public void Add(string key, int count)
    {
        if (UpPoolData.ContainsKey(key) == false)
        {
            UpPoolData.Add(key, new DYDrawUpPoolItemDTO());
        }

        UpPoolData[key].AddCount(count);
    }

    public void GetReward(string key, int count)
    {
        DYDrawUpPoolItemDTO result;
        if (UpPoolData.TryGetValue(key, out result))
        {
            result.GetReward(count);
        }
    }

    /// <summary>
    /// A missing key yields a temporary empty item, so 0 is returned and nothing is added to
    /// UpPoolData.
    /// </summary>
    public int GetCount(string activeId) //key Id
    {
        DYDrawUpPoolItemDTO result;
        if (UpPoolData.TryGetValue(activeId, out result) == false)
        {
            result = new DYDrawUpPoolItemDTO();
        }

        return result.Count;
    }

    public int GetState(string key, int Idcount , int count)
    {
        DYDrawUpPoolItemDTO result;
        if (UpPoolData.TryGetValue(key, out result))
        {
            return result.GetState(Idcount,count);
        }
        
        return 0;
    }

    public void ResetOpenUI()
    {
        foreach (KeyValuePair<string, DYDrawUpPoolItemDTO> item in UpPoolData)
        {
            item.Value.OpenUI = 0;
        }
    }

    /// <summary>
    /// Returns true the first time per key after a reset or after creation, and false on later
    /// calls; an unknown key gets a new entry with OpenUI already set to 1.
    /// </summary>
    public bool OpenUI(string key)
    {
        DYDrawUpPoolItemDTO result;
        if (UpPoolData.TryGetValue(key, out result))
        {
            bool isFirst = result.OpenUI == 0;
            result.OpenUI = 1;
            return isFirst;
        }
        
        UpPoolData.Add(key, new DYDrawUpPoolItemDTO());
        UpPoolData[key].OpenUI = 1;
        
        return true;

    }
}

public class DYDrawUpPoolItemDTO
{
    public int Count;//抽取累计次数
    public List<int> RewardItemDTOs;//信物ID
    public int OpenUI;//本轮抽奖UI是否打开过
    
    public DYDrawUpPoolItemDTO()
    {
        Count = 0;
        RewardItemDTOs = new List<int>();
    }

    public void AddCount(int count)
    {
        Count += count;
    }

    /// <summary>
    /// Records the given ID as claimed; the list allows duplicates and the draw count is left
    /// unchanged.
    /// </summary>
    public void GetReward(int count)
    {
        RewardItemDTOs.Add(count);
    }

    /// <summary>
    /// 0 不可以领取 1 可以领取 2已领取
    /// </summary>
    /// <param name="idCount"></param>
    /// <param name="count"></param>
    /// <returns></returns>
    public int GetState(int idCount, int count)
    {
        // For example, with Count 10, a threshold of 15 gives 0. A threshold of 5 gives 2 if
        // idCount is already claimed, and 1 otherwise.
        if (count <= Count)
        {
            if (RewardItemDTOs.Contains(idCount))
            {
                return 2;
            }

            return 1;
        }
        
        return 0;
    }
}
