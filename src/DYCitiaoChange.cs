/*
 * Keeps a table of rows, each pairing an integer id with a string array and a float, inside a
 * Unity asset. Get looks a row up by id with a binary search, so it finds rows only when the
 * serialized array is sorted by ascending id. A missing id gives null.
 */
using System;
using UnityEngine;

/// <summary>
/// 自动生成 - 请不要轻易修改
/// </summary>
public class DYCitiaoChange : ScriptableObject
{
	#region Editor
	[SerializeField, HideInInspector] private DYCitiaoChangeItem[] _Items;
	public DYCitiaoChangeItem[] items { get { return _Items; } }
	#endregion

	public DYCitiaoChangeItem Get(int id)
	{
		// The range is half-open, [left, right), so an empty array skips the loop and returns
		// null. Example with ids 1, 4, 9 and a search for 9: mid 1 holds 4 < 9, so left = 2; mid 2
		// then matches.
		int left = 0, right = items.Length;
		while (left < right)
		{
			int mid = (left + right) >> 1;
			DYCitiaoChangeItem item = _Items[mid];
			if (item.id == id) return item;
			if (id < item.id)
				right = mid;
			else
				left = mid + 1;
		}

		return null;
	}
}


[Serializable]
public class DYCitiaoChangeItem
{
	#region Editor
	[SerializeField, HideInInspector] private int _Id;
	[SerializeField, HideInInspector] private string[] _Pos;
	[SerializeField, HideInInspector] private float _Param;
	public int id { get { return _Id; } }
	public string[] pos { get { return _Pos; } }
	public float param { get { return _Param; } }
	#endregion

	public override string ToString()
	{
		// Doubled braces print literal braces around the field list, and the pos array is expanded
		// into "[a, b]" form.
		return string.Format("[DYCitiaoChangeItem]{{id:{0}, pos:{1}, param:{2}}}", id, array2string(pos), param);
	}

	private string array2string(Array array)
	{
		int length = array.Length;
		string[] results = new string[length];
		for (int i = 0; i < length; i++)
		{
			results[i] = string.Format("{0}", array.GetValue(i));
		}
		return "[" + string.Join(", ", results) + "]";
	}

	/// <summary>
	/// Lets callers write if (row) to test for a found row; it is true for any non-null reference.
	/// </summary>
	public static implicit operator bool(DYCitiaoChangeItem item)
	{
		return item != null;
	}
}
