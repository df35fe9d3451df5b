/*
 * Pass category codes: Primary 1, Challenge 2, Shock 3.
 */
namespace MELVILIX.DataMgr
{
    public static class PassType
    {
        public const int Challenge = 2;
        public const int Primary = 1;
        public const int Shock = 3;
    }
}
