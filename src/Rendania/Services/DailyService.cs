/*
 * Records which daily difficulties were finished, together with the time of the last finish. The
 * list counts only while that time falls on today's date by GetTimeNow, and it is emptied once it
 * doesn't. Rewards for a difficulty already finished today are empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;

namespace Rendania.Services
{
    // The daily challenge's record: which difficulties were finished on the current (UTC) day. Each difficulty
    // pays its rewards once a day.
    public class DailyService : MetaService, IDailyService
    {
        MetaGameplayState State => Serviceable.MetaStateService.Gameplay;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.MetaStateService,
            Serviceable.MetaPerksService
        };

        protected override UniTask OnLoading()
        {
            // a list left from an earlier day is dropped as soon as the service loads.
            ClearPastDays();
            return base.OnLoading();
        }

        void ClearPastDays()
        {
            if (!IsLastFinishedToday())
                State.finishedDailyDifficulties.Clear();
        }

        public bool AnyDifficultyCompletedToday()
        {
            return IsLastFinishedToday() && State.finishedDailyDifficulties.Count > 0;
        }

        public bool IsCompletedToday(DifficultyModel difficulty)
        {
            return IsLastFinishedToday() && State.finishedDailyDifficulties.Contains(difficulty.Name);
        }

        public void MarkAsCompleted(DifficultyModel difficulty)
        {
            // clearing before adding keeps yesterday's names from counting for today.
            ClearPastDays();
            State.lastFinishedDaily = Serviceable.TimeService.DateTimeToMs(GetTimeNow());
            if (!State.finishedDailyDifficulties.Contains(difficulty.Name))
                State.finishedDailyDifficulties.Add(difficulty.Name);
        }

        public List<MetaCurrency> GetRewardsFor(DifficultyModel difficulty, List<MetaCurrency> baseRewards)
        {
            if (IsCompletedToday(difficulty))
                return new List<MetaCurrency>();

            // each base reward is scaled by the difficulty's multiplier first, then passed through
            // the meta perks.
            return baseRewards
                .Select(r => Serviceable.MetaPerksService.GetMetaCurrencyGain(r * difficulty.rewardsMultiplier))
                .ToList();
        }

        bool IsLastFinishedToday()
        {
            // only the date parts are compared; a finish at 23:50 and a check at 00:10 the next
            // day fall on different dates, so the list is cleared.
            return Serviceable.TimeService.MsToDateTime(State.lastFinishedDaily).Date == GetTimeNow().Date;
        }

        // The same clock as the challenge's generator, debug time included.
        DateTime GetTimeNow()
        {
            // the debug time is used only in debug mode and only when it is set above zero.
            if (Serviceable.IsDebugMode && Serviceable.Build.debugDailyTime > 0)
                return Serviceable.TimeService.MsToDateTime(Serviceable.Build.debugDailyTime);
            return Serviceable.TimeService.UtcNow;
        }
    }
}
