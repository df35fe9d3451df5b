/*
 * Keeps one counter record per gift pack and activity pair, holding watched ads and purchases.
 * Every public method goes through GetPurchaseData, which searches the list and creates the record
 * on a miss. It only creates one if both the gift pack and the activity exist in the game data;
 * otherwise it yields null and callers return 0 or false. The pack's type then decides which
 * counter is read or changed: type 1 uses adCount and type 2 uses buyCount.
 */
using System.Collections.Generic;
using MELVILIX;

public class DYActivityPurchaseDTO : DYBaseDTO
{
    public List<DYActivityPurchaseData> purchaseDatas;

    public DYActivityPurchaseDTO()
    {
        this.purchaseDatas = new List<DYActivityPurchaseData>();
    }

    private DYActivityPurchaseData AddPurchaseData(int purID, int actID)
    {
        DYActivityPurchaseData dta = null;
        var data = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
        var act = Global.gApp.gGameData.EventListData.Get(actID);
        if (data != null && act != null)
        {
            dta = new DYActivityPurchaseData();
            dta.id = purID;
            dta.activityId = actID;
            this.purchaseDatas.Add(dta);
        }

        return dta;
    }

    /// <summary>
    /// Reading also writes: a lookup for a pair not seen before appends a new zeroed record.
    /// </summary>
    public DYActivityPurchaseData GetPurchaseData(int purID, int actID)
    {
        DYActivityPurchaseData dta = null;
        foreach (var item in this.purchaseDatas)
        {
            if (item.id == purID && item.activityId == actID)
            {
                dta = item;
                break;
            }
        }

        if (dta == null)
        {
            dta = this.AddPurchaseData(purID, actID);
        }

        return dta;
    }

    public int GetBuyCount(int purID, int actID)
    {
        var dta = this.GetPurchaseData(purID, actID);
        if (dta == null)
            return 0;
        var data = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
        if (data.type == 1) // 广告
        {
            if (data.payId <= 0)
                return 0;
            // Integer division turns watched ads into completed buys, so 7 ads with payId 3 count
            // as 2; a payId of 0 or less is caught first so there is no division by zero.
            return dta.adCount / data.payId;
        }
        else if (data.type == 2) // 充值
        {
            return dta.buyCount;
        }

        return 0;
    }

    public bool AddADCount(int purID, int actID)
    {
        var dta = this.GetPurchaseData(purID, actID);
        if (dta == null)
            return false;
        var data = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
        if (data.type == 1)
        {
            dta.adCount++;
            return true;
        }

        return false;
    }

    public bool AddPurchaseCount(int purID, int actID)
    {
        var dta = this.GetPurchaseData(purID, actID);
        if (dta == null)
            return false;
        var data = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
        if (data.type == 2)
        {
            dta.buyCount++;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Zeroes whichever counter matches the pack type, and returns false for any other type.
    /// </summary>
    public bool ClearBuyCount(int purID, int actID)
    {
        var dta = this.GetPurchaseData(purID, actID);
        if (dta == null)
            return false;
        var data = Global.gApp.gGameData.EventPurchaseGiftPack.Get(purID);
        if (data.type == 2)
        {
            dta.buyCount = 0;
            return true;
        }
        else if (data.type == 1)
        {
            dta.adCount = 0;
            return true;
        }

        return false;
    }
}
