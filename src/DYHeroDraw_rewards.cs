/*
 * Keeps hero draw reward rows in a Unity asset. Each row has an id, three prize arrays stored in
 * the order prize3, prize2, prize1, and an integer Tips value. Get binary searches by id, so rows
 * must be sorted by ascending id, and an id that is absent gives null.
 */
using System;
using UnityEngine;

/// <summary>
/// 自动生成 - 请不要轻易修改
/// </summary>
public class DYHeroDraw_rewards : ScriptableObject
{
	#region Editor
	[SerializeField, HideInInspector] private DYHeroDraw_rewardsItem[] _Items;
	public DYHeroDraw_rewardsItem[] items { get { return _Items; } }
	#endregion

	public DYHeroDraw_rewardsItem Get(int id)
	{
		// The range is half-open. Example with ids 1, 2, 3 and a search for 1: mid 1 holds 2 > 1,
		// so right = 1; mid 0 matches.
		int left = 0, right = items.Length;
		while (left < right)
		{
			int mid = (left + right) >> 1;
			DYHeroDraw_rewardsItem item = _Items[mid];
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
public class DYHeroDraw_rewardsItem
{
	#region Editor
	[SerializeField, HideInInspector] private int _Id;
	[SerializeField, HideInInspector] private int[] _Prize3;
	[SerializeField, HideInInspector] private int[] _Prize2;
	[SerializeField, HideInInspector] private int[] _Prize1;
	[SerializeField, HideInInspector] private int _Tips;
	public int id { get { return _Id; } }
	public int[] prize3 { get { return _Prize3; } }
	public int[] prize2 { get { return _Prize2; } }
	public int[] prize1 { get { return _Prize1; } }
	public int Tips { get { return _Tips; } }
	#endregion

	public override string ToString()
	{
		// Prints the prize arrays in their stored order, prize3 first, and each array must be
		// non-null.
		return string.Format("[DYHeroDraw_rewardsItem]{{id:{0}, prize3:{1}, prize2:{2}, prize1:{3}, Tips:{4}}}", id, array2string(prize3), array2string(prize2), array2string(prize1), Tips);
	}

	/// <summary>
	/// Formats each element with {0} and joins them with ", " between square brackets, so an empty
	/// array gives "[]".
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

	public static implicit operator bool(DYHeroDraw_rewardsItem item)
	{
		return item != null;
	}
}
