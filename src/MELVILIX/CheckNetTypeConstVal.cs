namespace MELVILIX
{
    /// <summary>
    /// Results of DateTimeUtil.CheckWebTime.
    /// </summary>
    public class CheckNetTypeConstVal
    {
        public const int NORMAL = 0;        // device time agrees with the web time
        public const int NO_NET = 1;        // no web time could be had
        public const int CHANGE_TIME = 2;   // the device time has been changed
    }
}
