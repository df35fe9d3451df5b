/*
 * Abstract base for AI units; it adds nothing to DYLockObj.
 */
using UnityEngine;

namespace MELVILIX
{
    public abstract class DYBaseAI : DYLockObj
    {
    }
}
