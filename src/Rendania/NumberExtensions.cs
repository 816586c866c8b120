using System;
using UnityEngine;

namespace Rendania
{
    public static class NumberExtensions
    {
        /// A fraction as whole percents (0.25 -> 25).
        public static int RoundToPerc(this float value) => Mathf.RoundToInt(value * 100f);

        public static int RoundToInt(this float value) => Mathf.RoundToInt(value);

        /// The remainder of a division by the modulus, never negative (-1 mod 4 is 3).
        public static int ModAbs(this int value, int modulus) => (value % modulus + modulus) % modulus;

        /// Rounded half away from zero (2.5 -> 3), not to the even number as Mathf.RoundToInt does.
        public static int RoundToIntMath(this float value) => (int)Math.Round(value, MidpointRounding.AwayFromZero);

        /// <summary>
        /// Floors toward negative infinity: -1.5 gives -2.
        /// </summary>
        public static int FloorToInt(this float value) => Mathf.FloorToInt(value);

        /// <summary>
        /// Math.Round sends midpoints to the even digit: 2.25 to one decimal gives 2.2.
        /// </summary>
        public static float RoundTo(this float value, int decimals) => (float)Math.Round(value, decimals);

        /// <summary>
        /// Compare floats that come from arithmetic this way instead of with ==.
        /// </summary>
        public static bool Approximately(this float value, float other) => Mathf.Approximately(value, other);
    }
}
