/*
 * Holds three lists of gift ids, each starting empty, and DYPassItemDTO, the per-pass score record
 * that DYPassDTO stores and sums by Tt.
 */
using System.Collections.Generic;

public class DYPassGiftDTO : DYBaseDTO
{
    public List<int> PurchasedGift;
    public List<int> TriggerGift;
    public List<int> TriggerGiftShow;

    public DYPassGiftDTO()
    {
        PurchasedGift = new List<int>();
        TriggerGift = new List<int>();
        TriggerGiftShow = new List<int>();
    }
}

public class DYPassItemDTO
{
    public int St;// 起始分数
    public int Lt;// 最高分数
    public int Tt;// 分数(当次+多次累加）
    public int PlayTime;// 游戏时长毫秒

    public DYPassItemDTO()
    {
        St = 0;
        Lt = 0;
        Tt = 0;
        PlayTime = 0;
    }
}
