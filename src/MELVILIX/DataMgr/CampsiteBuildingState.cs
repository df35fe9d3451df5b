/*
 * Integer codes for a campsite building's state: 0 normal, 1 building.
 */
namespace MELVILIX.DataMgr
{
    public class CampsiteBuildingState
    {
        public static int Normal = 0;
        public static int Building = 1;
    }
}
