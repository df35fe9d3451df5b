/*
 * Keeps rows keyed by prize level, each with five integer arrays of rewards, inside a Unity asset.
 * Get binary searches on prizeLv, so the serialized rows must be sorted by ascending prizeLv, and
 * a level that is absent gives null. ToString turns each reward array into text through
 * array2string.
 */
using System;
using UnityEngine;

/// <summary>
/// 自动生成 - 请不要轻易修改
/// </summary>
public class DYHeroDraw_prizeLv : ScriptableObject
{
	#region Editor
	[SerializeField, HideInInspector] private DYHeroDraw_prizeLvItem[] _Items;
	public DYHeroDraw_prizeLvItem[] items { get { return _Items; } }
	#endregion

	public DYHeroDraw_prizeLvItem Get(int prizeLv)
	{
		// The range is half-open; an empty table returns null without entering the loop.
		int left = 0, right = items.Length;
		while (left < right)
		{
			int mid = (left + right) >> 1;
			DYHeroDraw_prizeLvItem item = _Items[mid];
			if (item.prizeLv == prizeLv) return item;
			if (prizeLv < item.prizeLv)
				right = mid;
			else
				left = mid + 1;
		}

		return null;
	}
}


[Serializable]
public class DYHeroDraw_prizeLvItem
{
	#region Editor
	[SerializeField, HideInInspector] private int _PrizeLv;
	[SerializeField, HideInInspector] private int[] _Reward1;
	[SerializeField, HideInInspector] private int[] _Reward2;
	[SerializeField, HideInInspector] private int[] _Reward3;
	[SerializeField, HideInInspector] private int[] _Reward4;
	[SerializeField, HideInInspector] private int[] _Reward5;
	public int prizeLv { get { return _PrizeLv; } }
	public int[] reward1 { get { return _Reward1; } }
	public int[] reward2 { get { return _Reward2; } }
	public int[] reward3 { get { return _Reward3; } }
	public int[] reward4 { get { return _Reward4; } }
	public int[] reward5 { get { return _Reward5; } }
	#endregion

	public override string ToString()
	{
		// All five reward arrays pass through array2string, so each must be non-null when the row
		// is printed.
		return string.Format("[DYHeroDraw_prizeLvItem]{{prizeLv:{0}, reward1:{1}, reward2:{2}, reward3:{3}, reward4:{4}, reward5:{5}}}", prizeLv, array2string(reward1), array2string(reward2), array2string(reward3), array2string(reward4), array2string(reward5));
	}

	/// <summary>
	/// Expects a non-null array. It boxes each element through GetValue and formats it with {0}, so
	/// [3, 5] gives "[3, 5]" and an empty array gives "[]".
	/// </summary>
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
	/// True whenever the reference is non-null, so a lookup result can be used directly as a
	/// condition.
	/// </summary>
	public static implicit operator bool(DYHeroDraw_prizeLvItem item)
	{
		return item != null;
	}
}
