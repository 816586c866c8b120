/*
 * Formats numbers, ranges, counters, timers, dates and time spans into display strings.
 */
using System;

namespace Rendania.Services
{
    public interface IRichTextService : IService
    {
        string GetRichRangeText(int current, int required);
        string GetRichReversedRangeText(int current, int required);
        string GetRichPercRangeText(float current, float required);
        string GetFormatedCounter(int amount, bool forceNoPlus = false);
        /// <summary>
        /// forceNoPlus and reverseColors default to false. Counters take int amounts, while range
        /// helpers take current and required pairs as int or float.
        /// </summary>
        string GetColoredCounter(int amount, bool reverseColors = false, bool forceNoPlus = false);
        string GetMinTimer(float seconds);
        string GetMinSecTimer(float seconds);
        string GetEventTimeText(float seconds);
        string FormatDate(DateTime date, string format);
        string FormatSpan(TimeSpan span, string format);
    }
}
