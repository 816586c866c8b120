/*
 * Formats an int as a Roman numeral by greedy recursion: each call emits the largest symbol or
 * subtractive pair that is not greater than the number and recurses on the remainder.
 */
using System;

namespace Rendania.View
{
    public static class TextFormattingExtension
    {
        public static string ToRoman(this int number, bool isSupported = true)
        {
            // With isSupported false, the plain decimal digits are returned and the range check is
            // skipped.
            if (!isSupported)
                return number.ToString();

            // The accepted range is 0 to 3999, and 0 yields an empty string; recursive calls use
            // the default isSupported of true.
            if (number < 0 || number > 3999)
                throw new ArgumentOutOfRangeException($"Can't format {number} to roman");

            if (number < 1)
                return string.Empty;
            // For example, 1994 becomes M + 994, then CM + 94, then XC + 4, then IV + 0, giving
            // MCMXCIV.
            if (number >= 1000)
                return "M" + (number - 1000).ToRoman();
            if (number >= 900)
                return "CM" + (number - 900).ToRoman();
            if (number >= 500)
                return "D" + (number - 500).ToRoman();
            if (number >= 400)
                return "CD" + (number - 400).ToRoman();
            if (number >= 100)
                return "C" + (number - 100).ToRoman();
            if (number >= 90)
                return "XC" + (number - 90).ToRoman();
            if (number >= 50)
                return "L" + (number - 50).ToRoman();
            if (number >= 40)
                return "XL" + (number - 40).ToRoman();
            if (number >= 10)
                return "X" + (number - 10).ToRoman();
            if (number >= 9)
                return "IX" + (number - 9).ToRoman();
            if (number >= 5)
                return "V" + (number - 5).ToRoman();
            if (number >= 4)
                return "IV" + (number - 4).ToRoman();
            if (number >= 1)
                return "I" + (number - 1).ToRoman();
            throw new ArgumentOutOfRangeException($"Can't format {number} to roman");
        }
    }
}
