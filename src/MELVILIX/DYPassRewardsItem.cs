/*
 * Holds one serialized reward row, an id and an int array named content, exposed through
 * getter-only properties.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYPassRewardsItem
	{
		[SerializeField]
		[HideInInspector]
		private int _Id;
		[SerializeField]
		[HideInInspector]
		private int[] _Content;

		public int id { get { return _Id; } }
		public int[] content { get { return _Content; } }

		public override string ToString()
		{
			return string.Format("[DYPassRewardsItem]{{id:{0}, content:{1}}}", id, array2string(content));
		}

		/// <summary>
		/// Prints content as "[a, b, ...]"; content must be non-null, because its Length is read
		/// first. The bool conversion below is a plain reference null check.
		/// </summary>
		private string array2string(Array array)
		{
			int length = array.Length;
			string[] parts = new string[length];
			for (int i = 0; i < length; i++)
			{
				parts[i] = string.Format("{0}", array.GetValue(i));
			}
			return "[" + string.Join(", ", parts) + "]";
		}

		public static implicit operator bool(DYPassRewardsItem item)
		{
			return item != null;
		}
	}
}
