/*
 * Tracks the years of the current storm cycle in the world state and decides when a cycle may end.
 * On load it seeds the countdown for a fresh world and folds pending in-game years into the
 * counters. Whenever CycleEnded fires, it resets the countdown and counts a finished cycle. A
 * cycle can be finished once fewer years remain than the configured minimum, and ForceCycleEnd
 * jumps straight to that point.
 */
using Cysharp.Threading.Tasks;
using Rendania.WorldMap;
using Rendania.WorldMap.Model;
using UniRx;
using UnityEngine;

namespace Rendania.Services.World
{
    public class WorldCalendarService : Service, IWorldCalendarService
    {
        public Subject<Unit> OnCycleEndForced { get; } = new();

        /// <summary>
        /// Derived from the countdown, not from State.year: with 10 years between storms and 7
        /// left, Year is 3.
        /// </summary>
        public int Year => Config.yearsBetweenStorms - YearsToStorm;
        public int YearsToStorm => State.yearsToStorm;

        private WorldState State => Serviceable.WorldStateService.WorldState;
        private WorldConfig Config => Serviceable.Settings.worldConfig;

        protected override UniTask OnLoading()
        {
            EnsureInitialYears();
            CalculateYears();
            PrepareForEvents();
            return base.OnLoading();
        }

        private void PrepareForEvents()
        {
            Serviceable.WorldBlackboardService.CycleEnded
                .Subscribe(OnCycleEnded)
                .AddTo(destroyDisposables);
        }

        private void CalculateYears()
        {
            // With 3 years left and 5 pending, the countdown clamps to 0 and year grows by 5. The
            // pending count is then zeroed so the years are not applied twice.
            if (State.inGameYears <= 0)
            {
                return;
            }

            State.yearsToStorm = Mathf.Max(0, State.yearsToStorm - State.inGameYears);
            State.year += State.inGameYears;
            State.inGameYears = 0;
        }

        private void EnsureInitialYears()
        {
            // Only a state with both counters at zero is treated as new.
            if (State.year > 0 || YearsToStorm > 0)
            {
                return;
            }

            State.yearsToStorm = Config.yearsBetweenStorms;
        }

        public bool IsStormAboutToCome()
        {
            return YearsToStorm < Config.minYearsToStart;
        }

        public bool CanCycleBeFinished()
        {
            return IsStormAboutToCome();
        }

        private void OnCycleEnded()
        {
            State.yearsToStorm = Config.yearsBetweenStorms;
            State.finishedCycles++;
            Serviceable.GoalsService.ResetUncompletedGoals();
        }

        public void ForceCycleEnd()
        {
            // With 10 years between storms and a minimum of 3, this sets year to 8 and the
            // countdown to 2; 2 is below 3, so IsStormAboutToCome becomes true.
            State.year = Config.yearsBetweenStorms - Config.minYearsToStart + 1;
            State.yearsToStorm = Config.minYearsToStart - 1;
            OnCycleEndForced.OnNext();
        }
    }
}
