/*
 * One talent row as loaded from the asset: hidden serialized fields behind getters, a ToString
 * that lists both arrays, and a bool conversion so a failed lookup can be tested directly.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYCampsiteTalentCfgItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private int _Level;

		[SerializeField, HideInInspector]
		private int _Name;

		[SerializeField, HideInInspector]
		private int _Desc;

		[SerializeField, HideInInspector]
		private string _Icon;

		[SerializeField, HideInInspector]
		private int _Type;

		/// <summary>
		/// The param and item getters return the stored arrays, not copies, so edits made through
		/// them reach this row.
		/// </summary>
		[SerializeField, HideInInspector]
		private float[] _Param;

		[SerializeField, HideInInspector]
		private int[] _Item;

		public int id { get { return _Id; } }

		public int level { get { return _Level; } }

		public int name { get { return _Name; } }

		public int desc { get { return _Desc; } }

		public string icon { get { return _Icon; } }

		public int type { get { return _Type; } }

		public float[] param { get { return _Param; } }

		public int[] item { get { return _Item; } }

		public override string ToString()
		{
			// param and item both pass through array2string, which would throw on a null array
			// when it reads Length.
			return string.Format("[DYCampsiteTalentCfgItem]{{id:{0}, level:{1}, name:{2}, desc:{3}, icon:{4}, type:{5}, param:{6}, item:{7}}}", id, level, name, desc, icon, type, array2string(param), array2string(item));
		}

		private string array2string(Array array)
		{
			int length = array.Length;
			string[] ss = new string[length];
			for (int i = 0; i < length; i++)
			{
				ss[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + String.Join(", ", ss) + "]";
		}

		public static implicit operator bool(DYCampsiteTalentCfgItem item)
		{
			return (item != null);
		}
	}
}
