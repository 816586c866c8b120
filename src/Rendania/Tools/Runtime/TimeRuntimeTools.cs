/*
 * Console commands that read and shift game time, and that read or switch the calendar's season
 * and season quarter. Time shifts move scaled and unscaled time by the same amount. Season and
 * quarter names are parsed into their enums before the calendar service is called.
 */
using Rendania.Model;
using Rendania.Services;
using QFSW.QC;
using System;
using UnityEngine;

namespace Rendania.Tools.Runtime
{
    public class TimeRuntimeTools : Services.Serviceable
    {
        #region TimeDebugger
        [Command("time.game", "Returns the game time in whole seconds.")]
        public static string GetGameTime()
            => Mathf.FloorToInt(GameTime).ToString();

        [Command("time.readable", "Returns the game time as hours, minutes and seconds.")]
        public static string GetReadableTime()
            => TimeSpan.FromSeconds(GameTime).ToString(@"hh\:mm\:ss");

        [Command("time.readable-unscaled", "Returns the unscaled game time as hours, minutes and seconds.")]
        public static string GetReadableUnscaledTime()
            => TimeSpan.FromSeconds(GameTimeService.UnscaledTime).ToString(@"hh\:mm\:ss");

        [Command("time.add", "Moves the game time forward by the given number of seconds.")]
        public static void AddTime(float sec)
        {
            // Both clocks move by the same step, so the gap between them stays the same.
            StateService.Engine.time += sec;
            StateService.Engine.unscaledTime += sec;
        }

        [Command("time.remove", "Moves the game time back by the given number of seconds.")]
        public static void RemoveTime(float sec)
        {
            StateService.Engine.time -= sec;
            StateService.Engine.unscaledTime -= sec;
        }
        #endregion

        #region SeasonDebugger
        [Command("time.season", "Returns the current season.")]
        public static string GetSeason()
            => CalendarService.Season.ToString();

        [Command("time.set-season", "Switches to the season with the given name.")]
        public static void SetSeason(string season)
        {
            // Enum.TryParse matches member names case-sensitively; an unknown name logs an error
            // and leaves the season unchanged.
            if (!Enum.TryParse(season, out Season newSeason))
            {
                Debug.LogError($"{season} does not exist!");
                return;
            }
            CalendarService.SetNewSeason(newSeason);
        }

        [Command("time.next-season", "Switches to the next season.")]
        public static void SetNextSeason()
            => CalendarService.SetNewSeason((Season)(((int)CalendarService.Season + 1) % 3));

        [Command("time.quarter", "Returns the current season quarter.")]
        public static string GetSeasonQuarter()
            => CalendarService.Quarter.ToString();

        [Command("time.set-quarter", "Switches to the season quarter with the given name.")]
        public static void SetSeasonQuarter(string quarter)
        {
            if (!Enum.TryParse(quarter, out SeasonQuarter q))
            {
                Debug.LogError($"{quarter} does not exist!");
                return;
            }
            CalendarService.SetNewQuarter(q);
        }

        [Command("time.next-quarter", "Switches to the next season quarter.")]
        public static void SetNextSeasonQuarter()
            => CalendarService.SetNewQuarter((SeasonQuarter)((int)(CalendarService.Quarter + 1) % 4));
        #endregion
    }
}
