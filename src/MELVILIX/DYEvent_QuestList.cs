/*
 * ScriptableObject table of quest rows; Get finds a row by id with a binary search that assumes
 * _Items is sorted ascending by id.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYEvent_QuestList : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYEvent_QuestListItem[] _Items;
		/// <summary type="DYEvent_QuestListItem[]">任务</summary>
		public DYEvent_QuestListItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYEvent_QuestListItem item.</returns>
		public DYEvent_QuestListItem Get(int id)
		{
			int start = 0;
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYEvent_QuestListItem item = _Items[iter];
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
			// Reached when the range empties or _Items is empty; the default of a class type is
			// null.
			return default(DYEvent_QuestListItem);
		}
	}
}
