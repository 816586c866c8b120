/*
 * Keeps a queue of cornerstone picks in the gameplay state and draws each pick's options from a
 * seed stored with it. Once all services have loaded, StartChecks creates a pick for every season
 * reward whose date lies after the last checked date and up to now, then repeats the check on each
 * quarter change. The first queued pick is the current one. Picking removes it and applies the
 * chosen effect, while rerolling replaces its seed and redraws from the same reward.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Model;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    // The cornerstones: at each date of the biome's season rewards, a pick of effects drawn from the rewards' table;
    // the player picks one of them (or rerolls the options while rerolls are left).
    public class CornerstonesService : GameService, ICornerstonesService
    {
        public Subject<Unit> OnPicksChanged { get; } = new Subject<Unit>();
        public Subject<Unit> OnRewardsPicked { get; } = new Subject<Unit>();
        public Subject<Unit> OnReroll { get; } = new Subject<Unit>();

        GameplayState State => Serviceable.StateService.Gameplay;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
            Serviceable.BiomeService,
            Serviceable.CalendarService,
        };

        protected override UniTask OnLoading()
        {
            // the perk bonus is added only when WasNotLoaded holds, so rerolls already kept in a
            // saved state don't get it a second time.
            if (Serviceable.WasNotLoaded)
                State.cornerstonesRerollsLeft += Serviceable.MetaStateService.Perks.bonusCornerstonesRerolls;

            // the first check waits for the services' loading callback, since it reads the
            // calendar and the biome's rewards.
            AddServicesLoadingCallback(StartChecks);
            return UniTask.CompletedTask;
        }

        void StartChecks()
        {
            CheckForPicks();
            Serviceable.CalendarService.OnQuarterChanged.Subscribe(_ => CheckForPicks()).AddTo(destroyDisposables);
        }

        // every reward whose date came since the last check
        void CheckForPicks()
        {
            var now = Serviceable.CalendarService.GameDate;
            // a null date means nothing was checked yet, and -1 lies below every index, so every
            // reward up to now is picked up.
            var last = State.lastCornerstonePickDate == null ? -1 : ToIndex(State.lastCornerstonePickDate);

            // the range leaves out the last checked date and takes in now; with last 5 and now 7,
            // rewards at indices 6 and 7 make picks and 5 does not.
            foreach (var reward in Serviceable.Biome.seasons.SeasonRewards.Where(r => ToIndex(r.Date) > last && ToIndex(r.Date) <= ToIndex(now)))
                CreatePick(reward, false);

            State.lastCornerstonePickDate = new GameDate(now.year, now.season, now.quarter);
        }

        /// <summary>
        /// flattens a date to one ordinal, ordered by year, then season, then quarter; with, say, 3
        /// seasons and 4 quarters, year 1, season 2, quarter 0 gives (1*3+2)*4+0 = 20.
        /// </summary>
        static int ToIndex(GameDate date) =>
            (date.year * Enum.GetValues(typeof(Season)).Length + (int)date.season) * Enum.GetValues(typeof(SeasonQuarter)).Length
            + (int)date.quarter;

        void CreatePick(SeasonRewardModel reward, bool isExtra)
        {
            var pick = new RewardPickState
            {
                id = Serviceable.StateService.GetUniqueId(),
                date = reward.Date,
                isExtra = isExtra,
                seed = RNG.Int(),
            };
            // the options come from the pick's own seed, so Reroll only has to replace the seed to
            // redraw.
            pick.options = DrawOptions(reward, pick.seed);
            State.currentCornerstonePicks.Add(pick);
            OnPicksChanged.OnNext(Unit.Default);
        }

        List<string> DrawOptions(SeasonRewardModel reward, int seed)
        {
            var rng = new System.Random(seed);
            var table = reward.effectsTable;
            // in debug the whole table is drawn and the bonus isn't added, as the ternary binds
            // looser than the plus; otherwise Next's upper bound is exclusive, hence the +1 that
            // takes in amounts.y.
            var amount = DebugModes.Cornerstones ? table.effects.Length : Serviceable.MetaPerksService.GetSeasonRewardsAmount(rng.Next(table.amounts.x, table.amounts.y + 1))
                         + Serviceable.StateService.Effects.bonusSeasonalRewardsOptions;

            return table.effects
                .GetWeightedList<EffectModel, EffectDrop>(amount, e => e.CanBeDrawn(), rng)
                .Select(e => e.Name)
                .ToList();
        }

        /// <summary>
        /// an extra pick carries its reward's own date, so a reward matches; First throws when none
        /// does.
        /// </summary>
        SeasonRewardModel GetRewardFor(RewardPickState pick) =>
            Serviceable.Biome.seasons.SeasonRewards.First(r => ToIndex(r.Date) == ToIndex(pick.date));

        /// <summary>
        /// the oldest queued pick, or null when the queue is empty.
        /// </summary>
        public RewardPickState GetCurrentPick() => State.currentCornerstonePicks.FirstOrDefault();

        /// <summary>
        /// expects a current pick; its options are read for analytics after it leaves the queue.
        /// </summary>
        public void Pick(EffectModel reward)
        {
            var pick = GetCurrentPick();
            State.currentCornerstonePicks.Remove(pick);
            reward.Apply();
            Serviceable.GameAnalyticsService.Cornerstones.SendCornerstonePick(pick.options, reward.Name);
            OnRewardsPicked.OnNext(Unit.Default);
        }

        // the rewards of the given year (the latest before it when that year has none)
        public void GrantExtraPick(int year)
        {
            var rewards = Serviceable.Biome.seasons.SeasonRewards;
            // takes the last reward in list order with a year at or before the given one, else the
            // first reward.
            CreatePick(rewards.LastOrDefault(r => r.year <= year) ?? rewards.First(), true);
        }

        public int GetRerollsLeft() => State.cornerstonesRerollsLeft;

        public void Reroll()
        {
            var pick = GetCurrentPick();
            State.cornerstonesRerollsLeft--;
            Serviceable.GameAnalyticsService.Cornerstones.SendCornerstoneReroll(pick.options);
            pick.seed = RNG.Int();
            pick.options = DrawOptions(GetRewardFor(pick), pick.seed);
            OnReroll.OnNext(Unit.Default);
        }

        public void RemoveEtherealOptions()
        {
            foreach (var pick in State.currentCornerstonePicks)
                pick.options.RemoveAll(o => Serviceable.Settings.GetEffect(o).isEthereal);
        }

        public bool CanPickOption(int index)
        {
            var pick = GetCurrentPick();
            // the index must be in range and the effect must still be drawable now, not only when
            // it was drawn.
            return pick != null && pick.options.HasIndex(index) && Serviceable.Settings.GetEffect(pick.options[index]).CanBeDrawn();
        }
    }
}
