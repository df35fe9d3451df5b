/*
 * Stores trigger gift pack state: a string-keyed map of TriggerGiftPackItem entries, each with an
 * id and a start time, and one first-charge record. The constructors set every value to 0.
 */
using System.Collections.Generic;

public class TriggerGiftPackItem
{
    public int Id;
    public double StartTime;
    public TriggerGiftPackItem()
    {
        Id = 0;
        StartTime = 0;
    }
}
public class FirstChargeTriggerGift
{
    public int IsTriggerGift;
    public int Id;
    public double StartTime;
    public FirstChargeTriggerGift()
    {
        IsTriggerGift = 0;
        Id = 0;
        StartTime = 0;
    }
}
public class DYTriggerGiftPackDTO : DYBaseDTO
{
    //武器触发量
    public Dictionary<string, TriggerGiftPackItem> WeaponTriggerGift;
    public FirstChargeTriggerGift FirstChargeTriggerGift;

    public DYTriggerGiftPackDTO()
    {
        WeaponTriggerGift = new Dictionary<string, TriggerGiftPackItem>();
        FirstChargeTriggerGift = new FirstChargeTriggerGift();
    }
}
