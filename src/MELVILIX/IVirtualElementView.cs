/*
 * View contract: refresh from element data, toggle the active state, and expose its Transform.
 */
using UnityEngine;

namespace MELVILIX
{
    public interface IVirtualElementView
    {
        void UpdateElement(IVirtualElementData data);

        void SetElementActive(bool active);

        Transform GetElementTsf();
    }
}
