/*
 * Empty DYBaseResUI subclass that declares no fields or methods itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class OfflineEarnings_FastOfflineReward : DYBaseResUI
    {





    }
}
