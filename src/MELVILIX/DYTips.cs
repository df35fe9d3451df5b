/*
 * Unity asset of tip rows keyed by tag, which Get binary-searches.
 */
namespace MELVILIX
{

	/// <summary>
	/// 通用提示表
	/// </summary>
	public class DYTips : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYTipsItem[] _Items;
		
		public DYTipsItem[] items { get { return _Items; } }
		
		/// <summary>
		/// Keyed on tag, not id; items must ascend by tag, and null is returned when no row
		/// matches.
		/// </summary>
		public DYTipsItem Get(int tag)
		{
			int left = 0;
			int right = items.Length;

			while (left < right)
			{
				int index = (left + right) >> 1;
				DYTipsItem item = _Items[index];

				if (item.tag == tag) { return item; }

				if (tag < item.tag) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
