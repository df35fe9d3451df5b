/*
 * Keeps trigger gift pack rows in a Unity asset. Each row holds a pay id, a discount, a condition
 * array, a countdown and a reward array. The items property has no access modifier, so it is
 * private, and other code reaches rows only through Get. Get binary searches by id, which needs
 * rows sorted by ascending id, and returns null when nothing matches. There is no implicit bool
 * operator here, so callers compare the result with null.
 */
using System;
using UnityEngine;

/// <summary>
/// 自动生成 - 请不要轻易修改
/// </summary>
public class DYTriggerGiftPack : ScriptableObject
{
	#region Editor
	[SerializeField, HideInInspector] private DYTriggerGiftPackItem[] _Items;
	DYTriggerGiftPackItem[] items { get { return _Items; } }
	#endregion

	public DYTriggerGiftPackItem Get(int id)
	{
		// The range is half-open, so an empty table returns null at once.
		int left = 0, right = items.Length;
		while (left < right)
		{
			int mid = (left + right) >> 1;
			DYTriggerGiftPackItem item = _Items[mid];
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
public class DYTriggerGiftPackItem
{
	#region Editor
	[SerializeField, HideInInspector] private int _Id;
	[SerializeField, HideInInspector] private int _PayId;
	[SerializeField, HideInInspector] private int _Discount;
	[SerializeField, HideInInspector] private int[] _Condition;
	[SerializeField, HideInInspector] private int _Countdown;
	[SerializeField, HideInInspector] private int[] _Rewards;
	public int id { get { return _Id; } }
	public int payId { get { return _PayId; } }
	public int discount { get { return _Discount; } }
	public int[] condition { get { return _Condition; } }
	public int countdown { get { return _Countdown; } }
	public int[] rewards { get { return _Rewards; } }
	#endregion

	public override string ToString()
	{
		// Both condition and rewards go through array2string, so they must be non-null when the
		// row is printed.
		return string.Format("[DYTriggerGiftPackItem]{{id:{0}, payId:{1}, discount:{2}, condition:{3}, countdown:{4}, rewards:{5}}}", id, payId, discount, array2string(condition), countdown, array2string(rewards));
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
}
