/*
 * Tracks weapon pay packs keyed by their id as a string, each with an expiry value, an open flag,
 * a buy state and an over state. The container methods convert ids with ToString and mostly skip
 * unknown ids, while SetOverDt and GetOverDt index directly. Over state 0 marks a pack as still
 * running: ResetData reopens only those packs, FindNoOverWeaponPayIds lists them, and HasOverTime
 * moves a pack from 0 to 1.
 */
using System.Collections.Generic;

public class DYWeaponPayItemDTO
{
    public int WeaponPayID;
    public double OverDt;
    public int IsOpen;
    //默认锁住
    public int BuyState;
    public int OverState;

    public DYWeaponPayItemDTO()
    {
        
    }
    
    /// <summary>
    /// A new pack starts with OverDt -1 and IsOpen 0, while the parameterless constructor leaves
    /// OverDt at 0.
    /// </summary>
    public DYWeaponPayItemDTO(int weaponPayID)
    {
        WeaponPayID = weaponPayID;
        OverDt = -1;
        Open();
    }

    public void SetOverDt(double overDt)
    {
        OverDt = overDt;
    }

    /// <summary>
    /// Open stores 0 and ResetOpen stores 1; the container's IsOpen(int) treats only 1 as open.
    /// </summary>
    public void Open()
    {
        IsOpen = 0;
    }

    public void ResetOpen()
    {
        IsOpen = 1;
    }

    public void SetBuyState(int buyState)
    {
        BuyState = buyState;
    }

    public void SetLockState(int overState)
    {
        OverState = overState;
    }
}

public class DYWeaponPayDTO : DYBaseDTO
{
    /// <summary>
    /// 武器付费礼包Id ， 武器付费礼包处理泳衣类 
    /// </summary>
    public Dictionary<string, DYWeaponPayItemDTO> WeaponPayData;

    public DYWeaponPayDTO()
    {
        WeaponPayData = new Dictionary<string, DYWeaponPayItemDTO>();
    }

    public void AddWeaponPayData(int weaponPayID)
    {
        // Dictionary.Add throws if this id was already added.
        WeaponPayData.Add(weaponPayID.ToString(), new DYWeaponPayItemDTO(weaponPayID));
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void ResetData()
    {
        foreach (var kv in WeaponPayData)
        {
            if (kv.Value.OverState == 0)
            {
                kv.Value.ResetOpen();
            }
        }
    }

    public void SetOverDt(int weaponPayID, double overDt)
    {
        // The id must already be present; a missing key throws KeyNotFoundException, as it does in
        // GetOverDt.
        WeaponPayData[weaponPayID.ToString()].SetOverDt(overDt);
    }

    public double GetOverDt(int weaponPayID)
    {
        return WeaponPayData[weaponPayID.ToString()].OverDt;
    }

    public bool ContainsKey(int weaponPayID)
    {
        if (WeaponPayData.ContainsKey(weaponPayID.ToString()))
        {
            return true;
        }

        return false;
    }

    public void ResetOpen(int weaponPayID)
    {
        if (ContainsKey(weaponPayID))
        {
            WeaponPayData[weaponPayID.ToString()].ResetOpen();
        }
    }

    public void Open(int weaponPayID)
    {
        if (ContainsKey(weaponPayID))
        {
            WeaponPayData[weaponPayID.ToString()].Open();
        }
    }

    /// <summary>
    /// Appends to the caller's list without clearing it; a null list is ignored.
    /// </summary>
    public void FindNoOverWeaponPayIds(List<int> weaponPayItems)
    {
        if (weaponPayItems == null)
        {
            return;
        }

        foreach (var kv in WeaponPayData)
        {
            if (kv.Value.OverState == 0)
            {
                weaponPayItems.Add(kv.Value.WeaponPayID);
            }
        }
    }

    /// <summary>
    /// Marks every matching running pack as over and reports whether any changed, so a second call
    /// for the same id returns false.
    /// </summary>
    public bool HasOverTime(int weaponPayID)
    {
        var hasOverTime = false;
        foreach (var kv in WeaponPayData)
        {
            if (kv.Value.WeaponPayID == weaponPayID && kv.Value.OverState == 0)
            {
                kv.Value.SetLockState(1);
                hasOverTime = true;
            }
        }

        return hasOverTime;
    }

    public void SetBuyState(int weaponPayID, int buyState)
    {
        if (ContainsKey(weaponPayID))
        {
            WeaponPayData[weaponPayID.ToString()].SetBuyState(buyState);
        }
    }

    public void SetLockState(int weaponPayID, int lockState)
    {
        if (ContainsKey(weaponPayID))
        {
            WeaponPayData[weaponPayID.ToString()].SetLockState(lockState);
        }
    }

    public int GetBuyState(int weaponPayID)
    {
        if (ContainsKey(weaponPayID))
        {
            return WeaponPayData[weaponPayID.ToString()].BuyState;
        }

        // An unknown id reads as buy state 1, the same default GetLockState uses.
        return 1;
    }

    public int GetLockState(int weaponPayID)
    {
        if (ContainsKey(weaponPayID))
        {
            return WeaponPayData[weaponPayID.ToString()].OverState;
        }

        return 1;
    }

    public bool IsOpen(int weaponPayID)
    {
        // An unknown id is not open. A fresh pack is not open either until ResetOpen or ResetData
        // sets its flag to 1.
        return ContainsKey(weaponPayID) && WeaponPayData[weaponPayID.ToString()].IsOpen == 1;
    }
}
