/*
 * Bundles a DrawOnceChipUI_item view with its DYItemItem config and a numeric amount, all set once
 * through the constructor.
 */
using UnityEngine;
namespace MELVILIX
{
    public class DrawChipInfo
    {
        public DrawOnceChipUI_item DrawChip;
        public DYItemItem ItemItem;
        public double Num;
        public DrawChipInfo(DrawOnceChipUI_item drawChip, DYItemItem itemItem, double num)
        {
            this.DrawChip = drawChip;
            this.ItemItem = itemItem;
            this.Num = num;
        }
    }
}
