/*
 * Stores item counts as doubles keyed by the item ID's decimal string; GetItemCount reads a
 * missing item as 0, and SetItemCount adds or overwrites the entry.
 */
using System.Collections.Generic;
public class DYCommonItemDTO : DYBaseDTO
{

    public Dictionary<string, double> Datas = new Dictionary<string, double>();

    public double GetItemCount(int itemId)
    {
        double resultCount = 0;
        Datas.TryGetValue(itemId.ToString(), out resultCount);
        return resultCount;
    }

    public void SetItemCount(int itemId, double count)
    {
        var itemIdStr = itemId.ToString();

        if (!Datas.ContainsKey(itemIdStr))
        {
            Datas.Add(itemIdStr, count);
        }
        else
        {
            Datas[itemIdStr] = count;
        }

    }
}
