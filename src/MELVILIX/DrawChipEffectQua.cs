namespace MELVILIX
{
    /// <summary>
    /// 抽卡碎片积分品质弹出部分相关品质
    /// </summary>
    public class DrawChipEffectQua
    {
        /// <summary>
        /// 碎片
        /// </summary>
        public const int Chip = 1;
        /// <summary>
        /// 小魔方
        /// </summary>
        public const int RubiksCube = 2;
        /// <summary>
        /// 大魔方
        /// </summary>
        public const int OrderRubiksCube = 3;
    }
}
