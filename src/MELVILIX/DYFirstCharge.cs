/*
 * Holds a table asset and its row type together. DYFirstCharge keeps a serialized array of
 * DYFirstChargeItem, and its Get method binary-searches that array by id. Each row exposes its
 * hidden serialized fields only through getters. A row carries the same seven fields as
 * DYFF_FirstChargeItem, without ItmeId and showeffect. DYFirstChargeItem defines no bool
 * conversion, so a Get miss must be checked with == null rather than if (item).
 */
using System;
using UnityEngine;
namespace MELVILIX
{
	public class DYFirstCharge : ScriptableObject
	{
		[SerializeField, HideInInspector] private DYFirstChargeItem[] _Items = default(DYFirstChargeItem[]);
		public DYFirstChargeItem[] items
		{
			get { return _Items; }
		}
	    /// <summary>
	    /// Needs items sorted ascending by id. With ids {10, 20, 30}, Get(30) probes 20 at m = 1,
	    /// moves l to 2, and then hits.
	    /// </summary>
	    public DYFirstChargeItem Get(int id)
	    {
	        int l = 0;
	        int r = this.items.Length;
	        while (l < r)
	        {
	            int m = (l + r) >> 1;
	            DYFirstChargeItem item = _Items[m];
	            if (item.id == id) return item;
	            if (id < item.id) r = m;
	            else l = m + 1;
	        }
	        // Reached when l meets r, which includes the case of an empty items array.
	        return null;
	    }
	}
	/// <summary>
	/// Serializable lets DYFirstCharge store these rows in its _Items array.
	/// </summary>
	[Serializable]
	public class DYFirstChargeItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		[SerializeField, HideInInspector] private int _AutoPopUp = default(int);
		/// <summary> 奖励部分：[p]发放的物品 </summary>
		[SerializeField, HideInInspector] private int[] _Reward = default(int[]);
		[SerializeField, HideInInspector] private int _PayId = default(int);
		/// <summary> 折扣：[p]显示的折扣（用于显示UI 例如60%填写</summary>
		[SerializeField, HideInInspector] private int _Discount = default(int);
		/// <summary> 礼包名：[p]根据语言包填ID对应真实物品的名字 </summary>
		[SerializeField, HideInInspector] private int _MainName = default(int);
		[SerializeField, HideInInspector] private string _DisplayModel = default(string);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		public int autoPopUp
		{
			get { return _AutoPopUp; }
		}
		/// <summary> 奖励部分：[p]发放的物品 </summary>
		public int[] reward
		{
			get { return _Reward; }
		}
		public int payId
		{
			get { return _PayId; }
		}
		/// <summary> 折扣：[p]显示的折扣（用于显示UI 例如60%填写</summary>
		public int discount
		{
			get { return _Discount; }
		}
		/// <summary> 礼包名：[p]根据语言包填ID对应真实物品的名字 </summary>
		public int mainName
		{
			get { return _MainName; }
		}
		public string displayModel
		{
			get { return _DisplayModel; }
		}
		public override string ToString()
		{
            // reward is the only array and goes through array2string. The other six values format
            // directly.
            return string.Format("[DYFirstChargeItem]{{id:{0}, autoPopUp:{1}, reward:{2}, payId:{3}, discount:{4}, mainName:{5}, displayModel:{6}}}", id, autoPopUp, array2string(reward), payId, discount, mainName, displayModel);
		}

        /// <summary>
        /// For example, reward {7, 100} prints "[7, 100]".
        /// </summary>
        private string array2string(System.Array array)
        {
            int length = array.Length;
            string[] temp = new string[length];

            for (int index = 0; index < length; index++)
            {
                temp[index] = string.Format("{0}", array.GetValue(index));
            }

            return "[" + string.Join(", ", temp) + "]";
        }
	}
}
