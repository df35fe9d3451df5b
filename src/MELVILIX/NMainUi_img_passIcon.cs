/*
 * Empty DYBaseResUI subclass with no members beyond those it inherits.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class NMainUi_img_passIcon : DYBaseResUI
    {





    }
}
