/*
 * Table asset of quest cycle rows, with an id lookup that halves a sorted range until it finds the
 * id or runs out of rows.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYEvent_QuestListCycle : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYEvent_QuestListCycleItem[] _Items;
		/// <summary type="DYEvent_QuestListCycleItem[]">任务昼夜</summary>
		public DYEvent_QuestListCycleItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYEvent_QuestListCycleItem item.</returns>
		public DYEvent_QuestListCycleItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				// Takes the midpoint of the half-open range [start, stop). With ids {2, 4, 6},
				// Get(6) probes index 1 (id 4), then index 2, and returns that row.
				int iter = (start + stop) >> 1;
				DYEvent_QuestListCycleItem item = _Items[iter];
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
			return default(DYEvent_QuestListCycleItem);
		}
	}
}
