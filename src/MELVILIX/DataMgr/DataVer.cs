/*
 * Integer constants naming save-data format versions used in conversion checks.
 */
namespace MELVILIX.DataMgr {
    public class DataVer {
        public const int v1 = 1;
        public const int v2 = 2;
        public const int v3 = 3;
    }
}
