/*
 * One drop row from the asset with three int arrays, which ToString shows element by element, and
 * a bool conversion for null checks.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYDropItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private int _Type;

		/// <summary>
		/// prop, num and rate are stored and returned as separate arrays, and each is printed by
		/// its own array2string call.
		/// </summary>
		[SerializeField, HideInInspector]
		private int[] _Prop;

		[SerializeField, HideInInspector]
		private int[] _Num;

		[SerializeField, HideInInspector]
		private int[] _Rate;

		public int id { get { return _Id; } }

		public int type { get { return _Type; } }

		public int[] prop { get { return _Prop; } }

		public int[] num { get { return _Num; } }

		public int[] rate { get { return _Rate; } }

		public override string ToString()
		{
			return string.Format("[DYDropItem]{{id:{0}, type:{1}, prop:{2}, num:{3}, rate:{4}}}", id, type, array2string(prop), array2string(num), array2string(rate));
		}

		/// <summary>
		/// An empty array yields "[]".
		/// </summary>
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

		public static implicit operator bool(DYDropItem item)
		{
			return (item != null);
		}
	}
}
