/*
 * Random helpers for the vehicle section: a value between 0 and 1, a random index below a count,
 * and an index chosen by weight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


namespace MELVILIX.ShockPlay
{
    public class DYShockUtils
    {
        /// <summary>
        /// 获得0-1的随机数
        /// </summary>
        /// <returns></returns>
        public static float GetRandom()
        {
            // A random float from 0 to 10000, scaled down to the 0 to 1 range.
            return UnityEngine.Random.Range(0f, 10000f) / 10000f;
        }

        public static int GetRandomIndex(int count)
        {
            return Mathf.FloorToInt(GetRandom() * count);
        }

        /// <summary>
        /// Weighted pick: with weights {1, 3} the total is 4, a random 0.5 gives 2, index 0's
        /// running sum 1 is below it, and index 1's sum 4 covers it, so 1 is returned.
        /// </summary>
        public static int GetRandomIndex(List<float> weights)
        {
            float random = GetRandom();
            float maxWeight = 0;

            for (int i = 0; i < weights.Count; i++)
            {
                maxWeight += weights[i];
            }

            float randNum = random * maxWeight;
            float weight = 0;
            for (int i = 0; i < weights.Count; i++)
            {
                weight += weights[i];
                if (randNum <= weight)
                {
                    return i;
                }
            }

            // Fallback when no running sum reaches the scaled value; an empty list returns -1.
            return weights.Count - 1;
        }
    }
}
