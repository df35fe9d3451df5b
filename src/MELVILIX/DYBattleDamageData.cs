/*
 * Holds per-source damage statistics in three string-keyed dictionaries. It turns each entry's
 * total into a share of the record's overall TotalDamage, overwriting every entry's percent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace MELVILIX
{
    public class DYDamageInfo
    {
        public double TotalDamage;
        public double DamateTimes;
        public double KillTimes;
        public double MaxDamage;
        public double percent;
    }

    public class DyYDamageRecordData
    {
        public Dictionary<string, DYDamageInfo> BulletDamage { get; private set; } =
            new Dictionary<string, DYDamageInfo>();

        public Dictionary<string, DYDamageInfo> BuffDamage { get; private set; } =
            new Dictionary<string, DYDamageInfo>();

        public Dictionary<string, DYDamageInfo> CiTiaoDamage { get; private set; } =
            new Dictionary<string, DYDamageInfo>();

        /// <summary>
        /// Starts at 1 rather than 0, so an early CalcDamagePercent divides by 1 instead of
        /// yielding infinity or NaN.
        /// </summary>
        public double TotalDamage = 1;
        public double MaxDamage;

        public void CalcDamagePercent()
        {
            CalcDamagePercentImp(BulletDamage);
            CalcDamagePercentImp(BuffDamage);
            CalcDamagePercentImp(CiTiaoDamage);
        }

        private void CalcDamagePercentImp(Dictionary<string, DYDamageInfo> damageData)
        {
            foreach (var item in damageData)
            {
                // Example: 250 damage against a total of 1000 gives 0.25, a fraction rather than a
                // percentage.
                item.Value.percent = item.Value.TotalDamage / TotalDamage;
            }
        }
    }
}
