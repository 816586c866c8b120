/*
 * Builds TextMeshPro rich-text strings for counters, ranges and timers. Shortfalls are wrapped in
 * a red color tag and gains in a green one. Dates and spans are formatted with the culture that
 * TextsService holds for the current language.
 */
using System;
using TMPro;
using UnityEngine;
using Rendania.Buildings.UI;
using Rendania.WorldMap.UI;
using Rendania.Buildings;
using Rendania.Characters;
using Rendania.Controller;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using Rendania.Model.Orders;

namespace Rendania.Services
{
    public class RichTextService : Service, IRichTextService
    {
        /// <summary>
        /// Only the current value turns red, and only when it is below the requirement: (3, 5)
        /// gives "&lt;color=#FF2A00&gt;3&lt;/color&gt;/5", while (5, 5) gives "5/5".
        /// </summary>
        public string GetRichRangeText(int current, int required)
        {
            if (current >= required)
                return string.Format("{0}/{1}", current, required);
            return string.Format("{0}{1}{2}/{3}", "<color=#FF2A00>", current, "</color>", required);
        }

        /// <summary>
        /// This is the inverse check, for limits: (6, 5) marks 6 in red, and (5, 5) stays plain.
        /// </summary>
        public string GetRichReversedRangeText(int current, int required)
        {
            if (current <= required)
                return string.Format("{0}/{1}", current, required);
            return string.Format("{0}{1}{2}/{3}", "<color=#FF2A00>", current, "</color>", required);
        }

        /// <summary>
        /// The inputs are fractions shown as floored whole percents: 0.456 of 0.5 gives a red 45
        /// over 50.
        /// </summary>
        public string GetRichPercRangeText(float current, float required)
        {
            if (current >= required)
                return string.Format("{0}/{1}", Mathf.FloorToInt(current * 100), Mathf.FloorToInt(required * 100));
            return string.Format(
                "{0}{1}{2}/{3}",
                "<color=#FF2A00>",
                Mathf.FloorToInt(current * 100),
                "</color>",
                Mathf.FloorToInt(required * 100)
            );
        }

        public string GetColoredCounter(int amount, bool reverseColors = false, bool forceNoPlus = false)
        {
            // For example, 5 gives "<color=#52AD11>+5</color>", and -3 gives a red "-3".
            return GetColorTagFor(amount, reverseColors) + GetFormatedCounter(amount, forceNoPlus) + "</color>";
        }

        public string GetFormatedCounter(int amount, bool forceNoPlus = false)
        {
            if (amount == 0)
                return "0";

            // The positive;negative;zero sections add a sign only to nonzero values, for example
            // +5 or -5; zero returns "0" before this point.
            if (!forceNoPlus)
                return amount.ToString("+0;-0;");
            return amount.ToString("0;-0;");
        }

        private string GetColorTagFor(int amount, bool reverseColors)
        {
            // Zero is red normally, but green when the colors are reversed.
            if ((!reverseColors && amount > 0) || (reverseColors && amount <= 0))
                return "<color=#52AD11>";
            return "<color=#FF2A00>";
        }

        public string GetMinTimer(float seconds)
        {
            TimeSpan t = TimeSpan.FromSeconds(seconds);
            // %m shows only the minutes component, so 3700 seconds gives "1 min", and the hour is
            // dropped.
            return string.Format("{0:%m} min", t);
        }

        public string GetMinSecTimer(float seconds)
        {
            // A negative time shows as "-".
            if (seconds < 0)
                return "-";

            TimeSpan t = TimeSpan.FromSeconds(seconds);
            // Hours are dropped here as well: 3700 seconds gives "01:40".
            return t.ToString(@"mm\:ss");
        }

        public string GetEventTimeText(float seconds)
        {
            // The seconds are truncated, so 59.9 gives "Just now" and 150 gives "2 min ago".
            int secondsInt = (int) seconds;
            int minutes = secondsInt / 60;
            if (minutes < 1)
                return "Just now";

            return string.Format("{0} min ago", minutes);
        }

        public string FormatDate(DateTime date, string format)
            => date.ToString(format, Serviceable.TextsService.CurrentCulture);

        public string FormatSpan(TimeSpan span, string format)
            => span.ToString(format, Serviceable.TextsService.CurrentCulture);
    }
}
