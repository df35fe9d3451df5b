namespace MELVILIX
{
    /// <summary>
    /// Items for CommonGetItemUI opened under the Tips_itemOpen key, each "itemId|count".
    /// </summary>
    public class CommonGetItemUI_CommonGetItemUI_Tips_itemOpenEventArgs : IEventArgs
    {
        public readonly string[] Items;

        public CommonGetItemUI_CommonGetItemUI_Tips_itemOpenEventArgs(string[] items)
        {
            Items = items;
        }

        public int GetArgCount()
        {
            return 1;
        }
    }
}
