/*
 * Keeps bag item counts as doubles keyed by the item ID's decimal string, plus two per-item flag
 * maps that SetRedTipsState and SetHasShowRedTips write.
 */
using System.Collections.Generic;

public class DYBagItemDTO : DYBaseDTO
{
    public Dictionary<string, double> Datas = new Dictionary<string, double>();

    public Dictionary<string, bool> RedTipsTag = new Dictionary<string, bool>();
    public Dictionary<string, bool> HasShowRedTips = new Dictionary<string, bool>();

    /// <summary>
    /// 设置该背包物品是否显示红点标记, false: 取消标记, true: 添加标记
    /// </summary>
    /// <param name="itemId"></param>
    /// <param name="state"></param>
    public bool SetRedTipsState(int itemId, bool state)
    {
        // Setting true writes true into both maps. Setting false removes only the RedTipsTag key
        // and returns whether it was there, leaving HasShowRedTips unchanged.
        if (state)
        {
            RedTipsTag[itemId.ToString()] = state;
            SetHasShowRedTips(itemId,state);
            return true;
        }
        else
        {
            //寻找移除
            return RedTipsTag.Remove(itemId.ToString());
        }
    }
    
    public void SetHasShowRedTips(int itemId,bool state)
    {
        HasShowRedTips[itemId.ToString()] = state;
    }

    public double GetItemCount(int itemId)
    {
        double resultCount = 0;
        // When the key is missing, TryGetValue sets resultCount to 0, so unknown items read as 0.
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
