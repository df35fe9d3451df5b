/*
 * Campsite building tags numbered 1 to 6, plus robot slot and robot states starting at zero.
 */
namespace MELVILIX.DataMgr
{
    public enum CampsiteBuildingTag
    {
        MainHome = 1,
        Institute = 2,
        Arsenal = 3,
        ElementTower = 4,
        FoodStation = 5,
        Altar = 6
    }
}

public enum RobotSlotState
{
    Locked,
    Normal
}

public enum RobotState
{
    Locked,
    Normal,
    Working
}
