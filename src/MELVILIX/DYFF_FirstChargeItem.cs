/*
 * Defines one DYFF_FirstChargeItem row that Unity deserializes into hidden private fields and that
 * code reads through getter-only properties; DYFF_FirstCharge.Get returns these rows by id.
 * ToString writes all nine fields on one line and converts the reward and showeffect int arrays
 * with array2string. The implicit bool conversion makes if (item) true for any non-null row.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    /// <summary>
    /// Serializable is what lets the DYFF_FirstCharge asset store an array of these rows.
    /// </summary>
    [Serializable]
	public class DYFF_FirstChargeItem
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
		[SerializeField, HideInInspector] private int _ItmeId = default(int);
		/// <summary> 奖励特效：[p]解锁后播放的特效 </summary>
		[SerializeField, HideInInspector] private int[] _Showeffect = default(int[]);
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
		/// <summary>
		/// The property keeps the spelling ItmeId with a capital I, unlike the lower-case names
		/// around it, so callers must match it exactly.
		/// </summary>
		public int ItmeId
		{
			get { return _ItmeId; }
		}
		/// <summary> 奖励特效：[p]解锁后播放的特效 </summary>
		public int[] showeffect
		{
			get { return _Showeffect; }
		}
		public override string ToString()
		{
            // reward and showeffect go through array2string because an int[] passed straight to
            // Format prints only its type name.
            return string.Format("[DYFF_FirstChargeItem]{{id:{0}, autoPopUp:{1}, reward:{2}, payId:{3}, discount:{4}, mainName:{5}, displayModel:{6}, ItmeId:{7}, showeffect:{8}}}", id, autoPopUp, array2string(reward), payId, discount, mainName, displayModel, ItmeId, array2string(showeffect));
		}

        /// <summary>
        /// Formats each element with "{0}" and joins the results with ", " inside brackets. For
        /// example, {2001, 50} becomes "[2001, 50]" and an empty array becomes "[]".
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

        /// <summary>
        /// Returns false only when the reference is null, so a failed Get can be tested with if
        /// (!item).
        /// </summary>
        public static implicit operator bool(DYFF_FirstChargeItem item)
        {
            return item != null;
        }
	}
}
