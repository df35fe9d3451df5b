/*
 * Holds one row of the DYFF_DailyPackItem data as a record that Unity fills from serialized asset
 * data. Each field is private, serialized through SerializeField and hidden from the default
 * inspector. Each field is exposed only through a getter, so game code can read a row but not
 * change it. ToString prints every field on one line and passes the two int arrays through
 * array2string. The implicit bool conversion lets callers test a row reference with if (item).
 */
using System;
using UnityEngine;
namespace MELVILIX
{
	/// <summary>
	/// Serializable lets Unity store these rows inside a containing object, such as a table asset's
	/// item array.
	/// </summary>
	[Serializable]
	public class DYFF_DailyPackItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		/// <summary> 数据ID：[p]支付id,勿改 </summary>
		[SerializeField, HideInInspector] private int _PayID = default(int);
		/// <summary> 名字：[p]名字对应的语言id </summary>
		[SerializeField, HideInInspector] private int _Name = default(int);
		/// <summary> 图标：[p]对应需要显示的礼包图标 </summary>
		[SerializeField, HideInInspector] private string _Icon = default(string);
		/// <summary>
		/// No field in this class has a setter, so this value comes only from deserialized data.
		/// </summary>
		[SerializeField, HideInInspector] private int _RefreshType = default(int);
		[SerializeField, HideInInspector] private int _GetType = default(int);
		/// <summary> 奖励部分：[p]发放的物品 </summary>
		[SerializeField, HideInInspector] private int[] _Rewards = default(int[]);
		[SerializeField, HideInInspector] private int _TurnTable = default(int);
		[SerializeField, HideInInspector] private int _Limit = default(int);
		/// <summary> 折扣：[p]显示的折扣（用于显示UI 例如60%填写</summary>
		[SerializeField, HideInInspector] private int _Discount = default(int);
		[SerializeField, HideInInspector] private int _HotLogo = default(int);
		[SerializeField, HideInInspector] private int[] _Pass = default(int[]);
		/// <summary> 特效：[p]刷新时显示的特效 </summary>
		[SerializeField, HideInInspector] private string _Effect = default(string);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		/// <summary> 数据ID：[p]支付id,勿改 </summary>
		public int payID
		{
			get { return _PayID; }
		}
		/// <summary> 名字：[p]名字对应的语言id </summary>
		public int name
		{
			get { return _Name; }
		}
		/// <summary> 图标：[p]对应需要显示的礼包图标 </summary>
		public string icon
		{
			get { return _Icon; }
		}
		public int refreshType
		{
			get { return _RefreshType; }
		}
		public int getType
		{
			get { return _GetType; }
		}
		/// <summary> 奖励部分：[p]发放的物品 </summary>
		public int[] rewards
		{
			get { return _Rewards; }
		}
		public int turnTable
		{
			get { return _TurnTable; }
		}
		public int limit
		{
			get { return _Limit; }
		}
		/// <summary> 折扣：[p]显示的折扣（用于显示UI 例如60%填写</summary>
		public int discount
		{
			get { return _Discount; }
		}
		public int hotLogo
		{
			get { return _HotLogo; }
		}
		public int[] pass
		{
			get { return _Pass; }
		}
		/// <summary> 特效：[p]刷新时显示的特效 </summary>
		public string effect
		{
			get { return _Effect; }
		}
		public override string ToString()
		{
            // The arguments run in the same order as placeholders {0} to {12], and the doubled
            // braces print a literal { and }. The arrays go through array2string because an int[]
            // formatted directly prints only its type name.
            return string.Format("[DYFF_DailyPackItem]{{id:{0}, payID:{1}, name:{2}, icon:{3}, refreshType:{4}, getType:{5}, rewards:{6}, turnTable:{7}, limit:{8}, discount:{9}, hotLogo:{10}, pass:{11}, effect:{12}}}", id, payID, name, icon, refreshType, getType, array2string(rewards), turnTable, limit, discount, hotLogo, array2string(pass), effect);
		}

        /// <summary>
        /// Turns any array into a bracketed list, reading each element through GetValue. For
        /// example, an int array {101, 5} gives "[101, 5]" and an empty array gives "[]".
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
        /// Returns false only for a null reference. The class has no == overload, so the check
        /// inside is a plain reference comparison.
        /// </summary>
        public static implicit operator bool(DYFF_DailyPackItem item)
        {
            return item != null;
        }
	}
}
