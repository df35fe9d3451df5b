namespace MELVILIX
{
    /// <summary>
    /// Pass layout version kept as an int under GameConstVal.PassVersionType. Clearing a main pass
    /// stores V3, and NMainUi plays the stage transition once while the value is positive.
    /// </summary>
    public enum PassVersionType
    {
        V3 = 3
    }
}
