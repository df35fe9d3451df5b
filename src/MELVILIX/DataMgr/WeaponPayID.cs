/*
 * Pay id constant for the Blaster weapon, held in a struct.
 */
namespace MELVILIX.DataMgr
{
    public struct WeaponPayID
    {
        public const int Blaster = 0x3e9;
    }
}
