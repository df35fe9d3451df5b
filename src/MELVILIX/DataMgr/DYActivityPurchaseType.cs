namespace MELVILIX.DataMgr
{
    /// <summary>
    /// 活动购买类型
    /// </summary>
    public class DYActivityPurchaseType
    {
        /// <summary>
        /// 广告
        /// </summary>
        public const int AD = 1;

        /// <summary>
        /// 购买
        /// </summary>
        public const int Purchase = 2;
    }
}
