/// <summary>
/// Counts draws of two kinds, each with a running total and an ad total that persist, plus per-day
/// ad counts.
/// </summary>
public class DYShopDrawDTO:DYBaseDTO
{
    public int DrawWeaponUpgradePropCount;
    public int ADDrawWeaponUpgradePropSumCount;
    public int DrawEquipCount;
    public int ADDrawEquipSumCount;
    //每天重置
    public int DailyADDrawEquipCount;
    public int DailyADDrawWeaponUpgradePropCount;

    public DYShopDrawDTO()
    {
        DrawWeaponUpgradePropCount = 0;
        ADDrawWeaponUpgradePropSumCount = 0;
        DrawEquipCount = 0;
        ADDrawEquipSumCount = 0;
        DailyADDrawEquipCount = 0;
        DailyADDrawWeaponUpgradePropCount = 0;
    }

    /// <summary>
    /// Zeroes only the two daily ad counters; the running totals stay.
    /// </summary>
    public void ResetDailyData()
    {
        DailyADDrawEquipCount = 0;
        DailyADDrawWeaponUpgradePropCount = 0;
    }
}
