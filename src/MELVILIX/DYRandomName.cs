/*
 * Unity asset that holds the random-name rows and finds one by id with a binary search over items.
 */
namespace MELVILIX
{

	/// <summary>
	/// 随机名表
	/// </summary>
	public class DYRandomName : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYRandomNameItem[] _Items;
		
		public DYRandomNameItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Needs items sorted by ascending id; returns null when the id is absent or the array is
		/// empty.
		/// </summary>
		public DYRandomNameItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYRandomNameItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
