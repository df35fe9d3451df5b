namespace MELVILIX
{
    /// <summary>
    /// Message ids broadcast as ushort, kept clear of the MsgIds numbers.
    /// </summary>
    public enum DYMessage : ushort
    {
        DYGuideAccept = 30001, //引导界面可以继续
    }
}
