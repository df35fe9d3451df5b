/*
 * Unity asset of quest rows searched by id through Get.
 */
namespace MELVILIX
{

	/// <summary>
	/// 七日任务
	/// </summary>
	public class DYSevenDayQuests : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYSevenDayQuestsItem[] _Items;
		
		public DYSevenDayQuestsItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Binary search: (left + right) &gt;&gt; 1 is the midpoint and a miss narrows to one side,
		/// so items must ascend by id; returns null if not found.
		/// </summary>
		public DYSevenDayQuestsItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYSevenDayQuestsItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
