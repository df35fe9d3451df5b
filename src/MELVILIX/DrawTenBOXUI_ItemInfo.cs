/*
 * Groups an item id, its CurCount, its row and its card.
 */
namespace MELVILIX
{
    internal class DrawTenBOXUI_ItemInfo
    {
        public int ItemId;
        public double CurCount;
        public DrawTenBoxUI_item BoxUI_Item;
        public ItemCardNode ItemCard;
    }
}
