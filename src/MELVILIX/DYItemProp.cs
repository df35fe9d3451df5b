/*
 * Item pickup type; all behavior is inherited from DYBattleBaseProp.
 */
namespace MELVILIX
{
    public class DYItemProp : DYBattleBaseProp
    {
    }
}
