/*
 * Empty DYBaseResUI subclass declaring nothing beyond what it inherits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class TurnTableUI_Reward : DYBaseResUI
    {





    }
}
