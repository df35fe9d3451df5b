/*
 * Defines one DYFF_WeaponPayItem row read from serialized asset data through getter-only
 * properties; DYFF_WeaponPay.Get returns it by id. ToString prints the nine fields on one line and
 * passes the reward int array through array2string. The implicit bool conversion reports whether a
 * row reference is non-null.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYFF_WeaponPayItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		[SerializeField, HideInInspector] private int _AutoPopUp = default(int);
		[SerializeField, HideInInspector] private int _Unlock = default(int);
		/// <summary> 奖励部分：[p]发放的物品 </summary>
		[SerializeField, HideInInspector] private int[] _Reward = default(int[]);
		[SerializeField, HideInInspector] private int _PayId = default(int);
		[SerializeField, HideInInspector] private int _Time = default(int);
		/// <summary>
		/// weaponPrefabUI is a plain string, and ToString prints it exactly as stored.
		/// </summary>
		[SerializeField, HideInInspector] private string _WeaponPrefabUI = default(string);
		/// <summary> 气泡描述：[p]TIPS对应的词条 </summary>
		[SerializeField, HideInInspector] private int _Tips = default(int);
		[SerializeField, HideInInspector] private int _Diamond = default(int);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		public int autoPopUp
		{
			get { return _AutoPopUp; }
		}
		/// <summary>
		/// Unlock has a capital U, unlike the neighbouring properties, so callers must use that
		/// spelling.
		/// </summary>
		public int Unlock
		{
			get { return _Unlock; }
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
		public int time
		{
			get { return _Time; }
		}
		public string weaponPrefabUI
		{
			get { return _WeaponPrefabUI; }
		}
		/// <summary> 气泡描述：[p]TIPS对应的词条 </summary>
		public int tips
		{
			get { return _Tips; }
		}
		public int diamond
		{
			get { return _Diamond; }
		}
		public override string ToString()
		{
            // Only reward is an array. The other eight values are ints or a string and format
            // directly.
            return string.Format("[DYFF_WeaponPayItem]{{id:{0}, autoPopUp:{1}, Unlock:{2}, reward:{3}, payId:{4}, time:{5}, weaponPrefabUI:{6}, tips:{7}, diamond:{8}}}", id, autoPopUp, Unlock, array2string(reward), payId, time, weaponPrefabUI, tips, diamond);
		}

        /// <summary>
        /// For example, reward {9, 1} becomes "[9, 1]" and an empty array becomes "[]".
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
        /// Returns false only for a null reference.
        /// </summary>
        public static implicit operator bool(DYFF_WeaponPayItem item)
        {
            return item != null;
        }
	}
}
