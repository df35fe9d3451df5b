/*
 * Integer constants naming the ways physical power can be bought.
 */
namespace MELVILIX.DataMgr {
    public class BuyPhysicalPowerType {
        public const int None = 0;
        public const int AD = 1;
        public const int Diamomd = 2;
    }
}
