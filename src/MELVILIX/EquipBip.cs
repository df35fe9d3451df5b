/*
 * Declares an empty component that adds no data or behavior.
 */
using UnityEngine;

namespace MELVILIX
{
    public class EquipBip : MonoBehaviour
    {

    }
}
