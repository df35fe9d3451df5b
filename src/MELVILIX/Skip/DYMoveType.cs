/*
 * Selector values for three movement kinds, numbered from 0 in listing order.
 */
namespace MELVILIX.Skip
{
    public enum DYMoveType
    {
        DYForwardMove,
        DYColliderMove,
        DYTargetLerpMove
    }
}
