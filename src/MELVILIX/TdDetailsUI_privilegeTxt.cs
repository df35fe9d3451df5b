using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// Derives from DYBaseUI and declares no elements, so its OnReleaseList has nothing to release.
    /// </summary>
    public class TdDetailsUI_privilegeTxt : DYBaseUI
    {



        /// <summary>
        /// Handles to release all Elements.
        /// </summary>
        protected override void OnReleaseList()
        {
        }
    }
}
