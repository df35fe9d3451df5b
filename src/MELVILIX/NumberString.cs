/*
 * Caches number strings. Two-digit zero-padded strings for 0 to 59 are built once in the static
 * constructor. Damage strings from UiTools.FormateMoneyUP are memoized per value until
 * ClearDamageString is called.
 */
using System.Collections.Generic;

namespace MELVILIX
{
    public class NumberString
    {
        private static Dictionary<int, string> m_TimeNumberMapping;

        private static Dictionary<double, string> m_DamageNumberMapping;

        static NumberString()
        {
            m_TimeNumberMapping = new Dictionary<int, string>();
            for(int i = 0; i < 60; i++)
            {
                m_TimeNumberMapping.Add(i, $"{i:D2}");
            }
            m_DamageNumberMapping = new Dictionary<double, string>();
        }

        public static string GetTimeNumberString(int num)
        {
            // Only keys 0 to 59 exist; for example 7 returns "07". Any other key throws
            // KeyNotFoundException.
            return m_TimeNumberMapping[num];
        }

        public static string GetDamageString(double num)
        {
            // Each distinct value adds one entry, and the cache keeps growing until
            // ClearDamageString is called.
            if (!m_DamageNumberMapping.ContainsKey(num))
            {
                m_DamageNumberMapping.Add(num, UiTools.FormateMoneyUP(num));
            }
            return m_DamageNumberMapping[num];
        }

        public static void ClearDamageString()
        {
            m_DamageNumberMapping.Clear();
        }
    }
}
