/*
 * Empty DYBaseResUI subclass that adds no fields, properties or methods of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class LuckTurntableUI_AwardItem : DYBaseResUI
    {





    }
}
