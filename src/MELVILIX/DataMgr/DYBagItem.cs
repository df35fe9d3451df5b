/*
 * Stores one bag entry: its item id, config row and count, with an ordering used for sorting.
 */
using MELVILIX.SDK;
using System;

namespace MELVILIX.DataMgr
{
    public class DYBagItem : IComparable<DYBagItem>, IVirtualElementData
    {
        public int ItemId = -1;

        public DYItemItem ItemItem;

        public double itemCount = -1;

        /// <summary>
        /// Sorts in descending order: a higher operate comes first, and if operate is equal, a
        /// higher sort comes first. An entry with operate 2 goes before one with operate 1,
        /// whatever their sort values.
        /// </summary>
        public int CompareTo(DYBagItem other)
        {
            if (ItemItem.operate == other.ItemItem.operate)
            {
                if (ItemItem.sort > other.ItemItem.sort)
                {
                    return -1;
                }
                else if (ItemItem.sort == other.ItemItem.sort)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            else
            {
                if (ItemItem.operate > other.ItemItem.operate)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            }
        }
    }
}
