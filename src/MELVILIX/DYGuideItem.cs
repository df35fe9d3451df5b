/*
 * Defines one DYGuideItem row that Unity deserializes into hidden private fields and that code
 * reads through getter-only properties; DYGuide.Get returns it by id. Besides ints, it holds two
 * float arrays, a float, a string and a string array. ToString dumps all fifteen fields on one
 * line and sends condition1, condition2 and guideUi through array2string. The implicit bool
 * conversion makes if (item) true for any non-null row.
 */
using System;
using UnityEngine;
namespace MELVILIX
{
    [Serializable]
	public class DYGuideItem
	{
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		[SerializeField, HideInInspector] private int _Id = default(int);
		[SerializeField, HideInInspector] private int _Guidtype = default(int);
		/// <summary> 触发条件1：</summary>
		[SerializeField, HideInInspector] private float[] _Condition1 = default(float[]);
		/// <summary>
		/// condition2 is a float array like condition1, so its elements can hold fractional values.
		/// </summary>
		[SerializeField, HideInInspector] private float[] _Condition2 = default(float[]);
		[SerializeField, HideInInspector] private int _HandleType = default(int);
		[SerializeField, HideInInspector] private int _HasFinger = default(int);
		[SerializeField, HideInInspector] private int _RmWithTouchMask = default(int);
		/// <summary>
		/// skipTime is the only scalar float in the row.
		/// </summary>
		[SerializeField, HideInInspector] private float _SkipTime = default(float);
		[SerializeField, HideInInspector] private int _GuidStep = default(int);
		/// <summary> 完成标识名：[p]完成时的步骤标识</summary>
		[SerializeField, HideInInspector] private int _CompleteStep = default(int);
		[SerializeField, HideInInspector] private int _DesTips = default(int);
		[SerializeField, HideInInspector] private int _ClosePanel = default(int);
		[SerializeField, HideInInspector] private int _OnlockSystem = default(int);
		[SerializeField, HideInInspector] private string _GuideBtn = default(string);
		[SerializeField, HideInInspector] private string[] _GuideUi = default(string[]);
		/// <summary> 数据ID：[p]ID ,勿改 </summary>
		public int id
		{
			get { return _Id; }
		}
		public int guidtype
		{
			get { return _Guidtype; }
		}
		/// <summary> 触发条件1：</summary>
		public float[] condition1
		{
			get { return _Condition1; }
		}
		public float[] condition2
		{
			get { return _Condition2; }
		}
		public int handleType
		{
			get { return _HandleType; }
		}
		public int hasFinger
		{
			get { return _HasFinger; }
		}
		public int rmWithTouchMask
		{
			get { return _RmWithTouchMask; }
		}
		public float skipTime
		{
			get { return _SkipTime; }
		}
		public int guidStep
		{
			get { return _GuidStep; }
		}
		/// <summary> 完成标识名：[p]完成时的步骤标识</summary>
		public int completeStep
		{
			get { return _CompleteStep; }
		}
		public int desTips
		{
			get { return _DesTips; }
		}
		public int closePanel
		{
			get { return _ClosePanel; }
		}
		/// <summary>
		/// OnlockSystem and GuideBtn start with a capital letter, unlike most properties here, so
		/// callers must match the exact spelling.
		/// </summary>
		public int OnlockSystem
		{
			get { return _OnlockSystem; }
		}
		public string GuideBtn
		{
			get { return _GuideBtn; }
		}
		public string[] guideUi
		{
			get { return _GuideUi; }
		}

        public override string ToString()
        {
            // The arguments run {0} to {14} in field order. The float values are formatted with
            // the current culture, so 1.5 may print as 1,5.
            return string.Format("[DYGuideItem]{{id:{0}, guidtype:{1}, condition1:{2}, condition2:{3}, handleType:{4}, hasFinger:{5}, rmWithTouchMask:{6}, skipTime:{7}, guidStep:{8}, completeStep:{9}, desTips:{10}, closePanel:{11}, OnlockSystem:{12}, GuideBtn:{13}, guideUi:{14}}}", id, guidtype, array2string(condition1), array2string(condition2), handleType, hasFinger, rmWithTouchMask, skipTime, guidStep, completeStep, desTips, closePanel, OnlockSystem, GuideBtn, array2string(guideUi));
        }

        /// <summary>
        /// One routine serves both the float[] and string[] fields by reading elements through
        /// GetValue. For example, {1.5, 2} prints "[1.5, 2]" under a culture that uses a dot.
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
        public static implicit operator bool(DYGuideItem item)
        {
            return item != null;
        }
	}
}
