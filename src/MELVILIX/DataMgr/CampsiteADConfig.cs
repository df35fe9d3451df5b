/*
 * Holds a campsite ad setting: day count, item ID and item count.
 */
namespace MELVILIX.DataMgr
{
    public class CampsiteADConfig 
    {
        public int DayCount;
        public int ItemID;
        public int ItemCount;
    }
}
