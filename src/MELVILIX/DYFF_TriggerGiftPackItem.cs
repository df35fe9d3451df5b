/*
 * Defines one DYFF_TriggerGiftPackItem row that Unity deserializes into hidden private fields,
 * exposed through getter-only properties; DYFF_TriggerGiftPack.Get finds it by id. ToString dumps
 * all fourteen fields on one line and passes the condition, rewards and showeffect int arrays
 * through array2string. The implicit bool conversion lets if (item) test a row reference.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYFF_TriggerGiftPackItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		/// <summary>
		/// None of these fields has a setter, so every value comes only from the deserialized
		/// asset.
		/// </summary>
		[SerializeField, HideInInspector] private int _PayId = default(int);
		/// <summary> 折扣：[p]显示的折扣（用于显示UI 例如60%填写</summary>
		[SerializeField, HideInInspector] private int _Discount = default(int);
		[SerializeField, HideInInspector] private int _Type = default(int);
		[SerializeField, HideInInspector] private int[] _Condition = default(int[]);
		[SerializeField, HideInInspector] private int _Countdown = default(int);
		[SerializeField, HideInInspector] private int[] _Rewards = default(int[]);
		[SerializeField, HideInInspector] private int _DayTriggerTimes = default(int);
		/// <summary> 触发次数：[p]礼包触发的总次数 </summary>
		[SerializeField, HideInInspector] private int _TriggerTimes = default(int);
		[SerializeField, HideInInspector] private int _GiftName = default(int);
		[SerializeField, HideInInspector] private int _GiftTip = default(int);
		/// <summary> 礼包排序</summary>
		[SerializeField, HideInInspector] private int _Sort = default(int);
		/// <summary> 图标：</summary>
		[SerializeField, HideInInspector] private string _Icon = default(string);
		/// <summary> 点击显示特效：[p]显示点击特效</summary>
		[SerializeField, HideInInspector] private int[] _Showeffect = default(int[]);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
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
		public int type
		{
			get { return _Type; }
		}
		public int[] condition
		{
			get { return _Condition; }
		}
		public int countdown
		{
			get { return _Countdown; }
		}
		public int[] rewards
		{
			get { return _Rewards; }
		}
		/// <summary>
		/// DayTriggerTimes, TriggerTimes, GiftName, GiftTip and Icon start with a capital letter
		/// while the other properties do not, so callers must match each spelling exactly.
		/// </summary>
		public int DayTriggerTimes
		{
			get { return _DayTriggerTimes; }
		}
		/// <summary> 触发次数：[p]礼包触发的总次数 </summary>
		public int TriggerTimes
		{
			get { return _TriggerTimes; }
		}
		public int GiftName
		{
			get { return _GiftName; }
		}
		public int GiftTip
		{
			get { return _GiftTip; }
		}
		/// <summary> 礼包排序</summary>
		public int sort
		{
			get { return _Sort; }
		}
		/// <summary> 图标：</summary>
		public string Icon
		{
			get { return _Icon; }
		}
		/// <summary> 点击显示特效：[p]显示点击特效</summary>
		public int[] showeffect
		{
			get { return _Showeffect; }
		}

        public override string ToString()
        {
            // The fourteen arguments run {0} to {13} in field order. The three arrays go through
            // array2string because an int[] formatted directly prints only its type name.
            return string.Format("[DYFF_TriggerGiftPackItem]{{id:{0}, payId:{1}, discount:{2}, type:{3}, condition:{4}, countdown:{5}, rewards:{6}, DayTriggerTimes:{7}, TriggerTimes:{8}, GiftName:{9}, GiftTip:{10}, sort:{11}, Icon:{12}, showeffect:{13}}}", id, payId, discount, type, array2string(condition), countdown, array2string(rewards), DayTriggerTimes, TriggerTimes, GiftName, GiftTip, sort, Icon, array2string(showeffect));
		}

        /// <summary>
        /// Formats each element with "{0}" and joins the results with ", " inside brackets. For
        /// example, condition {1, 30} gives "[1, 30]" and an empty array gives "[]".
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
        /// Returns false only for null, so if (!pack) catches a Get miss.
        /// </summary>
        public static implicit operator bool(DYFF_TriggerGiftPackItem item)
        {
            return item != null;
        }
	}
}
