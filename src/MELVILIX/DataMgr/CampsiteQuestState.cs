/*
 * Integer codes for a campsite quest's state: 0 unfinished, 1 finished.
 */
namespace MELVILIX.DataMgr
{
    public class CampsiteQuestState
    {
        public static int UnFinished = 0;
        public static int Finished = 1;
    }
}
