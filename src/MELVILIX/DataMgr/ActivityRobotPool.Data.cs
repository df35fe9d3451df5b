
/*
 * Plain data holders for the robot pool activity: two draw-kind constants, a reward row with a
 * count and item, and one drawn result.
 */
namespace MELVILIX.DataMgr
{
    public class ActivityRobotPoolType
    {
        public const int SingleDraw = 1;
        public const int ContinueDraw = 10;
    }

    public class ActivityRobotPoolRewardInfo
    {
        public int Count;
        public int ItemID;
        public int ItemCount;
    }

    public class RobotDrawInfo
    {
        public DYItemDTO ItemDTO;
        public bool IsFirst; //该奖励是否第一次抽出奖池
    }
}
