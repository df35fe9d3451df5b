namespace MELVILIX
{
    /// <summary>
    /// Item ids of the currencies in the top bar (the same ids as DYSpecialItemIdConstVal):
    /// CommonUI keys its fly-to icons and currency counters by them.
    /// </summary>
    public enum dy_item
    {
        enItemType_chip = 2101,
        enItemType_sTesseract = 2103,
        enItemType_wood = 4001,
        enItemType_Iron = 4002,
        enItemType_SkillCoreY = 4003,
        enItemType_SkillCoreB = 4004,
        enItemType_coin = 7001,
        enItemType_diamond = 7002,
        enItemType_energy = 7006,
    }
}
