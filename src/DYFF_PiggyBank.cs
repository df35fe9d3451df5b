/*
 * Keeps piggy bank rows in a Unity asset. Each row holds a pay id, a storage limit, a next id, a
 * multiple and four image names. Get finds a row by id with a binary search over the serialized
 * array, so rows must be stored in ascending id order. Any id that is missing gives null.
 */
using System;
using UnityEngine;

/// <summary>
/// 自动生成 - 请不要轻易修改
/// </summary>
public class DYFF_PiggyBank : ScriptableObject
{
	#region Editor
	[SerializeField, HideInInspector] private DYFF_PiggyBankItem[] _Items;
	public DYFF_PiggyBankItem[] items { get { return _Items; } }
	#endregion

	public DYFF_PiggyBankItem Get(int id)
	{
		// The range is half-open, [left, right), and an empty array returns null at once. Example
		// with ids 2, 5, 8 and a search for 3: mid 1 holds 5 > 3, so right = 1; mid 0 holds 2 < 3,
		// so left = 1; the loop ends and null is returned.
		int left = 0, right = items.Length;
		while (left < right)
		{
			int mid = (left + right) >> 1;
			DYFF_PiggyBankItem item = _Items[mid];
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
public class DYFF_PiggyBankItem
{
	#region Editor
	[SerializeField, HideInInspector] private int _Id;
	[SerializeField, HideInInspector] private int _PayId;
	[SerializeField, HideInInspector] private int _Storagelimit;
	[SerializeField, HideInInspector] private int _NextId;
	[SerializeField, HideInInspector] private int _Multiple;
	[SerializeField, HideInInspector] private string _Icon;
	[SerializeField, HideInInspector] private string _Bankimg;
	[SerializeField, HideInInspector] private string _Bg;
	[SerializeField, HideInInspector] private string _Brokenicon;
	public int id { get { return _Id; } }
	public int payId { get { return _PayId; } }
	public int storagelimit { get { return _Storagelimit; } }
	public int nextId { get { return _NextId; } }
	public int multiple { get { return _Multiple; } }
	public string icon { get { return _Icon; } }
	public string bankimg { get { return _Bankimg; } }
	public string bg { get { return _Bg; } }
	public string brokenicon { get { return _Brokenicon; } }
	#endregion

	public override string ToString()
	{
		// Lists all nine fields in declaration order, and the doubled braces print literal braces.
		return string.Format("[DYFF_PiggyBankItem]{{id:{0}, payId:{1}, storagelimit:{2}, nextId:{3}, multiple:{4}, icon:{5}, bankimg:{6}, bg:{7}, brokenicon:{8}}}", id, payId, storagelimit, nextId, multiple, icon, bankimg, bg, brokenicon);
	}

	/// <summary>
	/// Lets a lookup result be tested directly in a condition; it is true when Get found a row.
	/// </summary>
	public static implicit operator bool(DYFF_PiggyBankItem item)
	{
		return item != null;
	}
}
