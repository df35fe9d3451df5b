/*
 * Unity asset of reward rows, looked up by id with a binary search.
 */
namespace MELVILIX
{

	/// <summary>
	/// 七日任务
	/// </summary>
	public class DYSevenDayQuestsRewards : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYSevenDayQuestsRewardsItem[] _Items;
		
		public DYSevenDayQuestsRewardsItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Returns null for an empty items array or a missing id; a null items array makes
		/// items.Length throw.
		/// </summary>
		public DYSevenDayQuestsRewardsItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYSevenDayQuestsRewardsItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
