/*
 * Three CiTiao categories whose values run in reverse of listing order.
 */
namespace MELVILIX
{
    public enum DYCiTiaoType
    {
        BossBook = 3,
        Extern = 2,
        Normal = 1
    }
}
