/*
 * Unity asset holding sign-in rows and a Get that binary-searches them by id.
 */
namespace MELVILIX
{

	/// <summary>
	/// 签到表
	/// </summary>
	public class DYSignInCfg : UnityEngine.ScriptableObject
	{
		[UnityEngine.SerializeField, UnityEngine.HideInInspector]
		private DYSignInCfgItem[] _Items;
		
		public DYSignInCfgItem[] items { get { return _Items; } }
		
		/// <summary>
		/// With ids ascending, Get returns the matching row or null; an empty array returns null at
		/// once.
		/// </summary>
		public DYSignInCfgItem Get(int id)
		{
			int left = 0;
			int right = items.Length;
			
			while (left < right)
			{
				int index = (left + right) >> 1;
				DYSignInCfgItem item = _Items[index];
				
				if (item.id == id) { return item; }
				
				if (id < item.id) { right = index; }
				else { left = index + 1; }
			}
			return null;
		}
	}
	
}
