/*
 * An entry with only the base behaviour: the item's listed hero buffs and the shared message
 * handlers.
 */
namespace MELVILIX
{
    public class DYNormalCiTiao : DYBattleCiTiaoBaseItem
    {

    }
}
