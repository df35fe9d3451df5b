/*
 * Plain int constants, not an enum, numbering menu entries from None at zero through five.
 */
namespace MELVILIX
{
    public class CommonMenuEnum
    {
        public const int None = 0;
        public const int Shop = 1;
        public const int Weapon = 2;
        public const int Main = 3;
        public const int Role = 4;
        public const int Campsite = 5;
    }
}
