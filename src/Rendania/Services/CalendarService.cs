/*
 * On loading, the date is seeded only when no year has been stored yet. Once the services have
 * loaded, UpdateCalendar runs every frame. It divides the time since lastSeasonChange by the
 * current season's duration. When that reaches 1, the season advances unless the effects block it;
 * otherwise the quarter is recomputed from the progress. The subjects announce a year, then a
 * season, then a quarter change.
 */
using System;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.State;
using UniRx;
using UnityEngine;

namespace Rendania.Services
{
    // The settlement's calendar: each year is a drizzle, a clearance and a storm, each season four quarters long.
    // A season lasts what the biome's seasons config says, as the effects lengthen or shorten it; the date and
    // the game time the season started at are kept in the game state. The years spent here pass on the world map too.
    public class CalendarService : GameService, ICalendarService
    {
        public int Year => State.year;
        public Season Season => State.season;
        public SeasonQuarter Quarter => State.quarter;
        public GameDate GameDate => new GameDate(Year, Season, Quarter);
        public IObservable<Season> OnSeasonChanged => seasonChanged;
        public IObservable<SeasonQuarter> OnQuarterChanged => quarterChanged;
        public IObservable<int> OnYearChanged => yearChanged;

        private readonly Subject<Season> seasonChanged = new Subject<Season>();
        private readonly Subject<SeasonQuarter> quarterChanged = new Subject<SeasonQuarter>();
        private readonly Subject<int> yearChanged = new Subject<int>();

        private GameplayState State => Serviceable.StateService.Gameplay;
        private SeasonsConfig Config => Serviceable.BiomeService.CurrentBiome.seasons;
        private float Now => Serviceable.GameTimeService.Time;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
            Serviceable.GameTimeService,
            Serviceable.BiomeService
        };

        protected override UniTask OnLoading()
        {
            // A stored year above 0 means the date was already set, so it is left as it is.
            EnsureFirstYear();
            AddServicesLoadingCallback(StartCalendar);
            return base.OnLoading();
        }

        private void EnsureFirstYear()
        {
            if (State.year > 0)
                return;

            State.year = 1;
            State.season = Season.Drizzle;
            State.quarter = SeasonQuarter.First;
            // The season's clock starts at the current game time.
            State.lastSeasonChange = Now;
        }

        private void StartCalendar()
        {
            Serviceable.RXService.EveryUpdate()
                .Subscribe(_ => UpdateCalendar())
                .AddTo(destroyDisposables);
        }

        private void UpdateCalendar()
        {
            // While a season change is blocked, progress keeps growing past 1 and the quarter
            // stays as it is. The check repeats every frame until the block lifts.
            if (GetCurrentSeasonProgress() >= 1f)
            {
                if (!Serviceable.EffectsService.IsSeasonChangeBlocked())
                    SetNewSeason(GetNext(Season));
                return;
            }

            // For example, a progress of 0.6 gives floor(2.4) = 2, the third quarter.
            var quarter = GetQuarter(GetCurrentSeasonProgress());
            if (quarter != Quarter)
                ChangeQuarter(quarter);
        }

        // A season that comes before the current one in the year begins the next year.
        public void SetNewSeason(Season season)
        {
            // Seasons are compared by enum value. Going from Storm back to Drizzle is therefore
            // counted as a new year, and both this state's year and the world's year count go up.
            bool newYear = season < Season;
            if (newYear)
            {
                State.year++;
                Serviceable.WorldStateService.WorldState.inGameYears++;
            }

            State.season = season;
            State.quarter = SeasonQuarter.First;
            State.lastSeasonChange = Now;

            // Subscribers see the new year, then the season, then its first quarter, and all of
            // these are set in the state before any event fires.
            if (newYear)
                yearChanged.OnNext(Year);
            seasonChanged.OnNext(season);
            quarterChanged.OnNext(SeasonQuarter.First);
        }

        // The season goes on from the beginning of that quarter.
        public void SetNewQuarter(SeasonQuarter quarter)
        {
            // Moves the season's start back so that progress lands on that quarter's beginning.
            // For example, with a 300-second season and quarter 2, the start becomes Now - 150,
            // which gives a progress of 0.5.
            State.lastSeasonChange = Now - GetDuration(Season) * (int)quarter / 4f;
            ChangeQuarter(quarter);
        }

        private void ChangeQuarter(SeasonQuarter quarter)
        {
            State.quarter = quarter;
            quarterChanged.OnNext(quarter);
        }

        public float GetCurrentSeasonProgress() => GetCurrentSeasonProgressInSec() / GetDuration(Season);

        public float GetCurrentSeasonProgressInSec() => Now - State.lastSeasonChange;

        public float GetNextSeasonChangeTime() => State.lastSeasonChange + GetDuration(Season);

        public float GetTimeTillNextSeasonChange() => GetNextSeasonChangeTime() - Now;

        /// <summary>
        /// The seasons debug mode makes every season last one second.
        /// </summary>
        public float GetDuration(Season season) => DebugModes.Seasons ? 1f : Serviceable.EffectsService.GetSeasonLenght(season, GetBaseDuration(season));

        private float GetBaseDuration(Season season) => season switch
        {
            Season.Drizzle => Config.DrizzleTime,
            Season.Clearance => Config.ClearanceTime,
            _ => Config.StormTime
        };

        /// <summary>
        /// Wraps from the last season back to the first, so it assumes three seasons numbered 0 to
        /// 2.
        /// </summary>
        private static Season GetNext(Season season) => (Season)(((int)season + 1) % 3);

        /// <summary>
        /// Clamped at 3 so that a progress of exactly 1 still gives the last quarter.
        /// </summary>
        private static SeasonQuarter GetQuarter(float progress) => (SeasonQuarter)Mathf.Min(3, Mathf.FloorToInt(progress * 4f));
    }
}
