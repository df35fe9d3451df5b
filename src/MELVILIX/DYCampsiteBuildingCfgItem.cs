/*
 * Holds one building row from the asset. Its private fields are written by Unity's serializer and
 * read through read-only getters, and the class adds a debug string and a null test. The getters
 * return the stored arrays themselves, so a caller that changes an element changes the loaded row.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYCampsiteBuildingCfgItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private int _Tag;

		[SerializeField, HideInInspector]
		private int _Name;

		[SerializeField, HideInInspector]
		private int _Desc;

		[SerializeField, HideInInspector]
		private int _Lv;

		[SerializeField, HideInInspector]
		private string _BuildIcon;

		[SerializeField, HideInInspector]
		private string _BuildName;

		[SerializeField, HideInInspector]
		private string _BuildUpName;

		[SerializeField, HideInInspector]
		private int[] _Condition;

		[SerializeField, HideInInspector]
		private int _BuildTimes;

		[SerializeField, HideInInspector]
		private double[] _ItemCost;

		[SerializeField, HideInInspector]
		private int[] _Citiao;

		[SerializeField, HideInInspector]
		private int _Atk;

		public int id { get { return _Id; } }

		public int tag { get { return _Tag; } }

		public int name { get { return _Name; } }

		public int desc { get { return _Desc; } }

		public int lv { get { return _Lv; } }

		public string buildIcon { get { return _BuildIcon; } }

		public string buildName { get { return _BuildName; } }

		public string buildUpName { get { return _BuildUpName; } }

		public int[] condition { get { return _Condition; } }

		public int buildTimes { get { return _BuildTimes; } }

		public double[] itemCost { get { return _ItemCost; } }

		public int[] citiao { get { return _Citiao; } }

		public int atk { get { return _Atk; } }

		public override string ToString()
		{
			// The int arrays go through array2string so their elements are listed. itemCost is a
			// double array passed straight to Format, so Format writes its type name instead of
			// its elements.
			return string.Format("[DYCampsiteBuildingCfgItem]{{id:{0}, tag:{1}, name:{2}, desc:{3}, lv:{4}, buildIcon:{5}, buildName:{6}, buildUpName:{7}, condition:{8}, buildTimes:{9}, itemCost:{10}, citiao:{11}, atk:{12}}}", id, tag, name, desc, lv, buildIcon, buildName, buildUpName, array2string(condition), buildTimes, itemCost, array2string(citiao), atk);
		}

		/// <summary>
		/// Joins each element's default string form with commas inside brackets. For example, {1,
		/// 2} gives "[1, 2]" and an empty array gives "[]".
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

		/// <summary>
		/// Lets callers write if (item) after a Get, because it is false only for a null reference.
		/// </summary>
		public static implicit operator bool(DYCampsiteBuildingCfgItem item)
		{
			return (item != null);
		}
	}
}
