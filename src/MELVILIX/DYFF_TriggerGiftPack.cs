/*
 * Keeps DYFF_TriggerGiftPackItem rows in a ScriptableObject asset and finds one by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYFF_TriggerGiftPack : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYFF_TriggerGiftPackItem[] _Items = default(DYFF_TriggerGiftPackItem[]);
		public DYFF_TriggerGiftPackItem[] items
		{
			get { return _Items; }
		}

	    /// <summary>
	    /// Needs items sorted ascending by id and halves [l, r) on each pass. A missing id or an
	    /// empty items array ends with l == r and returns null.
	    /// </summary>
	    public DYFF_TriggerGiftPackItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYFF_TriggerGiftPackItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
