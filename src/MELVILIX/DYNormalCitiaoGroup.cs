/*
 * A concrete group that adds nothing to DYCiTiaoBaseGroup, so the base behavior can be
 * instantiated.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYNormalCitiaoGroup : DYCiTiaoBaseGroup
    {

    }
}
