using Rendania.Model;
using Rendania.Services;
using System;
using UnityEngine;
using UnityEngine.Assertions;

namespace Rendania.Tools.Runtime
{
    public class TimeRuntimeTools : Services.Serviceable
    {
        #region TimeDebugger
        public static string GetGameTime()
            => Mathf.FloorToInt(GameTime).ToString();

        public static string GetReadableTime()
            => TimeSpan.FromSeconds(GameTime).ToString(@"hh\:mm\:ss");

        public static string GetReadableUnscaledTime()
            => TimeSpan.FromSeconds(GameTimeService.UnscaledTime).ToString(@"hh\:mm\:ss");

        public static void AddTime(float sec)
        {
            StateService.Engine.time += sec;
            StateService.Engine.unscaledTime += sec;
        }

        public static void RemoveTime(float sec)
        {
            StateService.Engine.time -= sec;
            StateService.Engine.unscaledTime -= sec;
        }
        #endregion

        #region SeasonDebugger
        public static string GetSeason()
            => CalendarService.Season.ToString();

        public static void SetSeason(string season)
        {
            Assert.IsTrue(Enum.TryParse(season, out Season newSeason), $"{season} does not exist!");
            CalendarService.SetNewSeason(newSeason);
        }

        public static void SetNextSeason()
            => CalendarService.SetNewSeason((Season)(((int)CalendarService.Season + 1) % 3));

        public static string GetSeasonQuarter()
            => CalendarService.Quarter.ToString();

        public static void SetSeasonQuarter(string quarter)
        {
            Assert.IsTrue(Enum.TryParse(quarter, out SeasonQuarter q), $"{quarter} does not exist!");
            CalendarService.SetNewQuarter(q);
        }

        public static void SetNextSeasonQuarter()
            => CalendarService.SetNewQuarter((SeasonQuarter)((int)(CalendarService.Quarter + 1) % 4));
        #endregion
    }
}
