/*
 * Holds a completed count (Divident) out of a total (Divisor) and derives the ratio and the
 * percent; for example, 3 of 4 gives Fraction 0.75 and Percentage 75.
 */
using Alrenix.Framework.Analytics;
using Alrenix.Framework.Interface;
using Alrenix.Framework.Menu;
using Alrenix.Framework.Utility;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework.Progress
{
    public struct ProgressFraction
    {
        public int Divident;
        public int Divisor;

        public ProgressFraction(int divident, int divisor)
        {
            Divident = divident;
            Divisor = divisor;
        }

        /// <summary>
        /// The division is in float, so a zero Divisor gives infinity or NaN rather than throwing.
        /// </summary>
        public float Fraction { get { return (float)Divident / (float)Divisor; } }
        public float Percentage { get { return ((float)Divident / (float)Divisor) * 100; } }
    }
}
