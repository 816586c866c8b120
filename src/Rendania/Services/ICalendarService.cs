/*
 * Calendar contract: the current year, season, quarter and game date, observables for season,
 * quarter and year changes, setters for season and quarter, and season timing as progress,
 * progress in seconds, the next change time, the time left and each season's duration.
 */
using System;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Services
{
    public interface ICalendarService : IGameService
    {
        int Year { get; }
        Season Season { get; }
        SeasonQuarter Quarter { get; }
        GameDate GameDate { get; }
        IObservable<Season> OnSeasonChanged { get; }
        IObservable<SeasonQuarter> OnQuarterChanged { get; }
        IObservable<int> OnYearChanged { get; }

        void SetNewSeason(Season season);
        void SetNewQuarter(SeasonQuarter quarter);
        float GetCurrentSeasonProgress();
        float GetCurrentSeasonProgressInSec();
        float GetNextSeasonChangeTime();
        float GetTimeTillNextSeasonChange();
        float GetDuration(Season season);
    }
}
