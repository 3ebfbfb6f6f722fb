/*
 * Wraps one lazily created, shared System.Random. It gives integers in [min, max) and floats in
 * 1/1000 steps.
 */
using UnityEngine;
using System;

namespace UtilityLibrary 
{
public class RandomEx
{

        static readonly float scale = 1000f;
        static System.Random random;

        static System.Random Random
        {
            get
            {
                if (random == null)
                {
                    random = new System.Random();
                }
                return random;
            }
        }

        /// <summary>
        /// min 以上 max 未満の整数.
        /// </summary>
        public static int Range(int min, int max)
        {
            // Returns min when the range is empty or inverted, so Next is never called with max
            // below min.
            if (max <= min)
            {
                return min;
            }
            return Random.Next(min, max);
        }

        /// <summary>
        /// min 以上 max 以下の小数(1/scale 刻み).
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * Value();
        }

        /// <summary>
        /// 0 以上 1 以下の小数(1/scale 刻み).
        /// </summary>
        public static float Value()
        {
            // Next(0, 1001) divided by 1000 gives 1001 values from 0.000 to 1.000, both ends
            // included.
            return Random.Next(0, (int)scale + 1) / scale;
        }
	}
}
