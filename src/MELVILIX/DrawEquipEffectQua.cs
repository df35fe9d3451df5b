namespace MELVILIX
{
    /// <summary>
    /// Equipment quality values, compared against item qua. A higher value is rarer, and 5 is the
    /// top.
    /// </summary>
    public class DrawEquipEffectQua
    {
        /// <summary>
        /// 白色装备
        /// </summary>
        public const int WhiteEquip = 1;
        /// <summary>
        /// 绿装
        /// </summary>
        public const int GreenEquip = 2;
        /// <summary>
        /// 蓝装
        /// </summary>
        public const int BuleEquip = 3;
        /// <summary>
        /// 紫装
        /// </summary>
        public const int PurpleEquip = 4;
        /// <summary>
        /// 史诗
        /// </summary>
        public const int PurpleEquipS = 5;
    }
}
