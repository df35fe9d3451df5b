/*
 * Declares an empty MonoBehaviour with no fields or behaviour of its own.
 */
using UnityEngine;

namespace MELVILIX
{
    public class DYPlayerTeam : MonoBehaviour
    {
        
    }
}
