/*
 * Table asset of robot pool cycle rows, looked up by id with a binary search; Get returns null on
 * a miss.
 */
using UnityEngine;

namespace MELVILIX
{
	public class DYEvent_RobotUpPoolCycle : ScriptableObject
	{
		[SerializeField] [HideInInspector]
		private DYEvent_RobotUpPoolCycleItem[] _Items;
		/// <summary type="DYEvent_RobotUpPoolCycleItem[]">机器人卡池</summary>
		public DYEvent_RobotUpPoolCycleItem[] items { get { return _Items; } }


		///	<param name="id">query by id.</param>
		///	<returns>The DYEvent_RobotUpPoolCycleItem item.</returns>
		public DYEvent_RobotUpPoolCycleItem Get(int id)
		{
			int start = 0;
			// An empty _Items skips the loop and returns null, while a null _Items throws here
			// before any probe.
			int stop = items.Length;
			while(start < stop)
			{
				int iter = (start + stop) >> 1;
				DYEvent_RobotUpPoolCycleItem item = _Items[iter];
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
			return default(DYEvent_RobotUpPoolCycleItem);
		}
	}
}
