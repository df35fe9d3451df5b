/*
 * Animator state names that DYShockRoleCar passes to Animator.Play, so each must match a state in
 * the car's animator.
 */
namespace MELVILIX.ShockPlay
{
    public class DYShockCarAnimName
    {
        public const string Idle = "Idle";

        public const string Up = "Up";

        public const string Down = "down";

        public const string Left = "Left";

        public const string Right = "Right";

        public const string Run = "Run";

        public const string RRun = "RRun";

        public const string LRun = "LRun";
    }
}
