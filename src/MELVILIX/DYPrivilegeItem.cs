/*
 * Holds one serialized privilege row keyed by tag, with a type, a float parameter array and a tips
 * int, read-only through properties.
 */
using System;
using UnityEngine;

namespace MELVILIX
{
	[Serializable]
	public class DYPrivilegeItem
	{
		[SerializeField]
		[HideInInspector]
		private int _Tag;
		[SerializeField]
		[HideInInspector]
		private int _Type;
		[SerializeField]
		[HideInInspector]
		private float[] _Parameter;
		[SerializeField]
		[HideInInspector]
		private int _Tips;

		public int tag { get { return _Tag; } }
		public int type { get { return _Type; } }
		public float[] parameter { get { return _Parameter; } }
		public int tips { get { return _Tips; } }

		public override string ToString()
		{
			// parameter must be non-null, because array2string reads its Length. For example,
			// {0.1f, 3f} prints as [0.1, 3] under a culture that uses a dot for decimals.
			return string.Format("[DYPrivilegeItem]{{tag:{0}, type:{1}, parameter:{2}, tips:{3}}}",
				tag, type, array2string(parameter), tips);
		}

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

		public static implicit operator bool(DYPrivilegeItem item)
		{
			return item != null;
		}
	}
}
