/*
 * Move controller for the AtkSoldier case, adding nothing to the base behaviour.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYSoldierMoveCtroller : DYBaseMoveCtroller
    {

    }
}
