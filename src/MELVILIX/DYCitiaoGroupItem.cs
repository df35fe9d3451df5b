/*
 * Describes one citiao group row read from the asset: eight hidden serialized fields, each exposed
 * by a getter, plus debug formatting and a bool conversion that is true for any non-null row.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYCitiaoGroupItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private int _CitiaoType;

		[SerializeField, HideInInspector]
		private int _Citiaohandle;

		[SerializeField, HideInInspector]
		private int _CitiaoShow;

		/// <summary>
		/// This is the only array field, and its getter returns the serialized array itself.
		/// </summary>
		[SerializeField, HideInInspector]
		private int[] _Citiaoitems;

		[SerializeField, HideInInspector]
		private int _Briefly;

		[SerializeField, HideInInspector]
		private int _FinalEffect;

		[SerializeField, HideInInspector]
		private int _CitiaoName;

		public int id { get { return _Id; } }

		public int citiaoType { get { return _CitiaoType; } }

		public int citiaohandle { get { return _Citiaohandle; } }

		public int citiaoShow { get { return _CitiaoShow; } }

		public int[] citiaoitems { get { return _Citiaoitems; } }

		public int briefly { get { return _Briefly; } }

		public int finalEffect { get { return _FinalEffect; } }

		public int citiaoName { get { return _CitiaoName; } }
		
		public override string ToString()
		{
			// citiaoitems is expanded by array2string, and the other seven values are formatted as
			// plain ints.
			return string.Format("[DYCitiaoGroupItem]{{id:{0}, citiaoType:{1}, citiaohandle:{2}, citiaoShow:{3}, citiaoitems:{4}, briefly:{5}, finalEffect:{6}, citiaoName:{7}}}", id, citiaoType, citiaohandle, citiaoShow, array2string(citiaoitems), briefly, finalEffect, citiaoName);
		}

		/// <summary>
		/// Uses Array.GetValue so one helper serves any element type. An empty array prints "[]".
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

		public static implicit operator bool(DYCitiaoGroupItem item)
		{
			return (item != null);
		}
	}
}
