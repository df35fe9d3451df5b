/*
 * Holds one box's Index, ItemIds, MaxQua, DrawTenBoxUI_Box view, close and open effect objects,
 * and IsOpen flag.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    internal class BoxInfo
    {
        public int Index;
        public List<int> ItemIds;
        public int MaxQua;
        public DrawTenBoxUI_Box BoxUI_Box;
        public GameObject CloseEffect;
        public GameObject OpenEffect;
        public bool IsOpen;
    }
}
