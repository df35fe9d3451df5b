/*
 * Table asset of turntable cycle rows. Get is a binary search by id over _Items sorted ascending,
 * and an unsorted array can miss ids that are present.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYEvent_TurntableCycle : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYEvent_TurntableCycleItem[] _Items;
		/// <summary type="DYEvent_TurntableCycleItem[]">幸运转盘昼夜</summary>
		public DYEvent_TurntableCycleItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYEvent_TurntableCycleItem item.</returns>
		public DYEvent_TurntableCycleItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYEvent_TurntableCycleItem item = _Items[iter];
				if (item.id == id)
				{
					return item;
				}
				else if (id < item.id)
				{
					// A smaller target discards the midpoint and everything above it.
					stop = iter;
				}
				else
				{
					start = iter + 1;
				}
			}
			return default(DYEvent_TurntableCycleItem);
		}
	}
}
