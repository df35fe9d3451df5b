namespace MELVILIX.ShockPlay
{
    /// <summary>
    /// CarMoveSpeed mirrors the literal in DYShockCarMoveCtrl.CalcSpeed, so keep them in step.
    /// </summary>
    public class DYShockConstVal
    {
        public const float StartPos = -1500;

        /// <summary>
        /// 默认载具资源
        /// </summary>
        public const string DefaultCarRes = "PrefabsN/Hero/MainRoleCar";

        /// <summary>
        /// 载具旋转角度最小
        /// </summary>
        public const float CarRotateMin = -30f;

        /// <summary>
        /// 载载具旋转角度最大
        /// </summary>
        public const float CarRotateMax = 30f;

        /// <summary>
        /// 载具旋转速度
        /// </summary>
        public const float CarRotateSpeed = 1f;

        /// <summary>
        /// 载具前进速度
        /// </summary>
        public const float CarMoveSpeed = 25f;

        /// <summary>
        /// Bullet id summoned onto the car in DYShockRoleCar.AddBullet.
        /// </summary>
        public const int CarBulletID = 41001;
    }
}
