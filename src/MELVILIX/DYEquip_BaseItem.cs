/*
 * One base equipment row read from the asset, with fields set only by Unity serialization and
 * exposed through read-only getters. It has four float arrays, skillqua3 to skillqua6, each paired
 * with an int tips value. ToString prints every field, expanding the float arrays through
 * array2string, and the implicit bool makes a null row false.
 */
namespace MELVILIX
{
	using System;
	using UnityEngine;

	[Serializable]
	public class DYEquip_BaseItem
	{

		[SerializeField, HideInInspector]
		private int _Id;

		[SerializeField, HideInInspector]
		private string _Note;

		[SerializeField, HideInInspector]
		private int _Pos;

		[SerializeField, HideInInspector]
		private int _SameItem;

		/// <summary>
		/// Each skillqua array is paired with the int field after it, and the getters return the
		/// arrays without copying.
		/// </summary>
		[SerializeField, HideInInspector]
		private float[] _Skillqua3;

		[SerializeField, HideInInspector]
		private int _Skillqua3Tips;

		[SerializeField, HideInInspector]
		private float[] _Skillqua4;

		[SerializeField, HideInInspector]
		private int _Skillqua4Tips;

		[SerializeField, HideInInspector]
		private float[] _Skillqua5;

		[SerializeField, HideInInspector]
		private int _Skillqua5Tips;

		[SerializeField, HideInInspector]
		private float[] _Skillqua6;

		[SerializeField, HideInInspector]
		private int _Skillqua6Tips;

		[SerializeField, HideInInspector]
		private string _ShowModel;

		[SerializeField, HideInInspector]
		private string _ShowEffect;

		public int id { get { return _Id; } }

		public string note { get { return _Note; } }

		public int pos { get { return _Pos; } }

		public int sameItem { get { return _SameItem; } }

		public float[] skillqua3 { get { return _Skillqua3; } }

		public int skillqua3Tips { get { return _Skillqua3Tips; } }

		public float[] skillqua4 { get { return _Skillqua4; } }

		public int skillqua4Tips { get { return _Skillqua4Tips; } }

		public float[] skillqua5 { get { return _Skillqua5; } }

		public int skillqua5Tips { get { return _Skillqua5Tips; } }

		public float[] skillqua6 { get { return _Skillqua6; } }

		public int skillqua6Tips { get { return _Skillqua6Tips; } }

		public string ShowModel { get { return _ShowModel; } }

		public string ShowEffect { get { return _ShowEffect; } }

		public override string ToString()
		{
			// All four float arrays go through array2string, so their values appear formatted with
			// the current culture.
			return string.Format("[DYEquip_BaseItem]{{id:{0}, note:{1}, pos:{2}, sameItem:{3}, skillqua3:{4}, skillqua3Tips:{5}, skillqua4:{6}, skillqua4Tips:{7}, skillqua5:{8}, skillqua5Tips:{9}, skillqua6:{10}, skillqua6Tips:{11}, ShowModel:{12}, ShowEffect:{13}}}", id, note, pos, sameItem, array2string(skillqua3), skillqua3Tips, array2string(skillqua4), skillqua4Tips, array2string(skillqua5), skillqua5Tips, array2string(skillqua6), skillqua6Tips, ShowModel, ShowEffect);
		}

		/// <summary>
		/// Takes the untyped Array so float and int arrays can share it. For example, {0.5, 2}
		/// gives "[0.5, 2]" in a culture that uses a point as the decimal separator.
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
		/// Reference test only, so if (item) is false after a failed Get.
		/// </summary>
		public static implicit operator bool(DYEquip_BaseItem item)
		{
			return (item != null);
		}
	}
}
