/*
 * Keeps DYGeneralConfigItem rows in a ScriptableObject asset and finds one by id.
 */
using UnityEngine;
namespace MELVILIX
{
	public class DYGeneralConfig : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYGeneralConfigItem[] _Items = default(DYGeneralConfigItem[]);
		public DYGeneralConfigItem[] items
		{
			get { return _Items; }
		}
	    /// <summary>
	    /// Relies on items being sorted ascending by id. Each miss halves [l, r) until the range is
	    /// empty and then returns null, which happens at once for an empty array.
	    /// </summary>
	    public DYGeneralConfigItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYGeneralConfigItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }

	        return null;
	    }
	}
}
