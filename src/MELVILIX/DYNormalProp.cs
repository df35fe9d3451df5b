/*
 * Normal pickup type; all behavior is inherited from DYBattleBaseProp.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYNormalProp : DYBattleBaseProp
    {

    }
}
