/*
 * Keeps hero draw rows in a Unity asset, each keyed by a draw count with three integer prize
 * fields. Get searches by count, not by id, with a binary search, so rows must be sorted by
 * ascending count. A count that is absent gives null.
 */
using System;
using UnityEngine;

/// <summary>
/// 自动生成 - 请不要轻易修改
/// </summary>
public class DYHeroDraw_count : ScriptableObject
{
	#region Editor
	[SerializeField, HideInInspector] private DYHeroDraw_countItem[] _Items;
	public DYHeroDraw_countItem[] items { get { return _Items; } }
	#endregion

	public DYHeroDraw_countItem Get(int count)
	{
		// The range is half-open. Example with counts 10, 20, 30 and a search for 30: mid 1 holds
		// 20 < 30, so left = 2; mid 2 matches.
		int left = 0, right = items.Length;
		while (left < right)
		{
			int mid = (left + right) >> 1;
			DYHeroDraw_countItem item = _Items[mid];
			// The match compares count, the key this table is sorted on.
			if (item.count == count) return item;
			if (count < item.count)
				right = mid;
			else
				left = mid + 1;
		}

		return null;
	}
}


[Serializable]
public class DYHeroDraw_countItem
{
	#region Editor
	[SerializeField, HideInInspector] private int _Count;
	[SerializeField, HideInInspector] private int _Prize1;
	[SerializeField, HideInInspector] private int _Prize2;
	[SerializeField, HideInInspector] private int _Prize3;
	public int count { get { return _Count; } }
	public int Prize1 { get { return _Prize1; } }
	public int Prize2 { get { return _Prize2; } }
	public int Prize3 { get { return _Prize3; } }
	#endregion

	public override string ToString()
	{
		return string.Format("[DYHeroDraw_countItem]{{count:{0}, Prize1:{1}, Prize2:{2}, Prize3:{3}}}", count, Prize1, Prize2, Prize3);
	}

	public static implicit operator bool(DYHeroDraw_countItem item)
	{
		return item != null;
	}
}
