/*
 * Integer ids for delayed events, and the interface a delayed event implements to expose its id.
 */
namespace MELVILIX
{
    public static class DelayEventId
    {
        public const int ChallengePassUnlock = 2;
        public const int CiTiaoUnLock = 5;
        public const int EquipChange = 3;
        public const int GoToChallenge = 1;
        public const int GoToTowerPvp = 9;
        public const int ItemChange = 4;
        public const int PlayerPowerChange = 8;
        public const int RobotCiTiaoPop = 7;
        public const int RobotTrial = 6;
    }

    public interface IDelayEvent
    {
        /// <summary>
        /// This is a plain int, so nothing ties it to the DelayEventId constants.
        /// </summary>
        int EventId { get; }
    }
}
