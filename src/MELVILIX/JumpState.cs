/*
 * Jump result codes. By value Go is 0, SysLocked is 3 and SysInactive is 4, whatever the listing
 * order.
 */
using UnityEngine;

namespace MELVILIX
{
    public static class JumpState
    {
        public const int Go = 0;
        public const int None = 1;
        public const int SceneLimit = 2;
        public const int SysInactive = 4;
        public const int SysLocked = 3;
    }
}
