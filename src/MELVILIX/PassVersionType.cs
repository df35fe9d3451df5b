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

    /// <summary>
    /// Messages broadcast as ushort ids; no MsgIds entry shares these numbers.
    /// </summary>
    public enum DYMessage : ushort
    {
        /// <summary>
        /// A screen that a guide waits on has been closed.
        /// </summary>
        DYGuideAccept = 9601
    }

    /// <summary>
    /// Buff sources for DYBuffMgr: DYBuffFactory makes pet buffs for source 2.
    /// </summary>
    public class DYCamp2D
    {
        public const int Friend_Camp = 2;
    }
}
