/*
 * Holds source-relation codes as int constants, plus a one-field holder for a buff value.
 */
namespace MELVILIX
{
    public class BuffRelation
    {
        public const int None = 0;
        public const int PlayerWithAI = 1;
        public const int RobotAI = 2;
    }
    public class DYBuffVal
    {
        public float BuffVal;
    }
}
