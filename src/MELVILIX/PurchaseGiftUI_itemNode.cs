using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    /// <summary>
    /// No elements are declared here; members come from DYBaseResUI.
    /// </summary>
    public class PurchaseGiftUI_itemNode : DYBaseResUI
    {





    }
}
