/*
 * Table asset that lists turntable entries; Get binary-searches _Items by id and returns null when
 * the id is absent.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYEvent_TurntableItem : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYEvent_TurntableItemItem[] _Items;
		/// <summary type="DYEvent_TurntableItemItem[]">轮盘目录表</summary>
		public DYEvent_TurntableItemItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYEvent_TurntableItemItem item.</returns>
		public DYEvent_TurntableItemItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				// Shifting right by one halves the sum: start 0 and stop 5 probe index 2, then
				// narrow to [0, 2) or [3, 5).
				int iter = (start + stop) >> 1;
				DYEvent_TurntableItemItem item = _Items[iter];
				if (item.id == id)
				{
					return item;
				}
				else if (id < item.id)
				{
					stop = iter;
				}
				else
				{
					start = iter + 1;
				}
			}
			return default(DYEvent_TurntableItemItem);
		}
	}
}
