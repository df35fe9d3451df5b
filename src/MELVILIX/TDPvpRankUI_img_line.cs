/*
 * Empty DYBaseResUI subclass that adds no members of its own.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace MELVILIX
{
    public class TDPvpRankUI_img_line : DYBaseResUI
    {





    }
}
