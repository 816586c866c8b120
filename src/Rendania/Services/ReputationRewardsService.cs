/*
 * The state lives in the saved reputation rewards state, and the generator made at loading shares
 * that same state object. Reputation changes are walked point by point, each adding a regular pick
 * charge where a range covers the point. Charges stay as counts until GetCurrentPicks builds the
 * current pick, spending regular charges before wild ones. RewardsToCollect shows regular plus
 * wild charges left and is refreshed whenever a grant, a pick or a removal changes them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using Rendania.Model.Configs;
using Rendania.Model.Effects;
using Rendania.Model.Orders;
using Rendania.Model.State;
using UniRx;

namespace Rendania.Services
{
    // The blueprints the settlement earns with reputation: picks granted at the game's start, at every reputation
    // point of the blueprints config's ranges and by effects (wild picks), collected one at a time from the options
    // of the current pick; once no blueprint is left to draw, the picks left are used up. Every reputation point also
    // lowers the reputation penalty as the biome says.
    public class ReputationRewardsService : GameService, IReputationRewardsService
    {
        public Subject<Unit> PickPopupRequested { get; } = new Subject<Unit>();
        public ReactiveProperty<int> RewardsToCollect { get; } = new ReactiveProperty<int>();

        ReputationRewardsState State => Serviceable.StateService.ReputationRewards;
        BiomeBlueprintsConfig Config => Serviceable.BiomeService.Blueprints;
        BiomeReputationConfig ReputationConfig => Serviceable.BiomeService.Reputation;

        ReputationRewardsGenerator generator;

        protected override IService[] GetDependencies() => new IService[]
        {
            Serviceable.StateService,
            Serviceable.BiomeService,
            Serviceable.ReputationService
        };

        protected override UniTask OnLoading()
        {
            // The generator must exist before the subscription below, since that fires at once and
            // may create a pick.
            generator = new ReputationRewardsGenerator(Config, State, IsAvailable);
            GrantInitialPicks();
            // The reputation property calls back at once with its current value. Points passed
            // while the game was not running are granted now, and the rewards count is set for the
            // first time, including the initial picks.
            Serviceable.ReputationService.Reputation.Subscribe(OnReputationChanged).AddTo(destroyDisposables);
            return base.OnLoading();
        }

        void GrantInitialPicks()
        {
            // The flag is saved with the state, so a loaded game doesn't get the initial picks
            // again.
            if (State.initialReputationPicksGranted)
                return;

            State.initialReputationPicksGranted = true;
            State.picksLeft += ReputationConfig.initialReputationRewards;
        }

        void OnReputationChanged(float reputation)
        {
            // Walks every whole point after the last granted one up to the new value. For example,
            // with 3 last granted and reputation rising to 5.6, points 4 and 5 are handled. A drop
            // in reputation runs no step, and a point once passed is never granted again.
            for (var point = State.lastGrantedReputationReward + 1; point <= (int)reputation; point++)
            {
                State.lastGrantedReputationReward = point;
                // The penalty lowering mark moves together with the reward mark.
                State.lastGrantedPenaltyLowering = point;
                if (HasRewardFor(point))
                {
                    State.picksLeft++;
                    // Asking for the current picks here creates a pick as soon as one is owed, or
                    // uses up the charges if nothing is left to draw.
                    GetCurrentPicks();
                }

                // Every point passed adds the biome's penalty per reputation plus the effects'
                // bonus, whether or not it gives a pick.
                Serviceable.ReputationService.AddReputationPenalty(
                    ReputationConfig.reputationPenaltyPerReputation + Serviceable.StateService.Effects.bonusReputationPenaltyPerReputation,
                    ReputationChangeSource.Other);
            }

            UpdateRewardsToCollect();
        }

        void UpdateRewardsToCollect()
        {
            RewardsToCollect.Value = State.picksLeft + State.wildPicksLeft;
        }

        /// <summary>
        /// Ranges include both ends: a range from 5 to 8 rewards points 5, 6, 7 and 8.
        /// </summary>
        public bool HasRewardFor(int index) => Config.blueprints.Any(r => r.range.x <= index && index <= r.range.y);

        #region PICKS

        public List<ReputationReward> GetCurrentPicks()
        {
            // A new pick is wild only when no regular charge is left, so regular charges are spent
            // first.
            if (State.currentPick == null && State.picksLeft + State.wildPicksLeft > 0)
                State.currentPick = CreatePick(State.picksLeft == 0);

            // An empty option list means the generator found no blueprint to offer. Every charge
            // is then dropped, so the rewards count goes to zero instead of waiting on a pick that
            // can't be filled.
            if (State.currentPick?.options.Count == 0)
                UseUpPicks();

            // With no charges the caller gets a new empty list, never null.
            return State.currentPick?.options ?? new List<ReputationReward>();
        }

        void UseUpPicks()
        {
            State.currentPick = null;
            State.picksLeft = 0;
            State.wildPicksLeft = 0;
            UpdateRewardsToCollect();
        }

        ReputationPickState CreatePick(bool isWild)
            => generator.CreatePick(Serviceable.StateService.GetUniqueId(), isWild,
                (int)Serviceable.ReputationService.Reputation.Value, GetOptionsAmount());

        /// <summary>
        /// For example, a base of 3, an effects bonus of 1 and no perk bonus give 4 options.
        /// </summary>
        int GetOptionsAmount()
            => ReputationConfig.baseReputationRewardsPicks
               + Serviceable.StateService.Effects.bonusReputationRewardsOptions
               + Serviceable.MetaStateService.Perks.bonusReputationRewardsPicks;

        public void ValidateCurrentOptions()
        {
            if (State.currentPick == null)
                return;

            // Options whose blueprint is no longer available (unlocked meanwhile, or now an order
            // reward) are dropped. The generator then tops the list back up from the current set
            // and the wildcards.
            State.currentPick.options.RemoveAll(o => !IsAvailable(Serviceable.Settings.GetBuilding(o.building)));
            generator.Fill(State.currentPick.options, GetOptionsAmount());
        }

        public void RewardPicked(BuildingModel building)
        {
            var pick = State.currentPick;
            // The analytics get the options before the pick is cleared.
            Serviceable.GameAnalyticsService.Buildings.SendReputationRewardPick(pick.options, building.Name);
            Serviceable.GameContentService.Unlock(building);
            // The chosen option's set is recorded, so later draws avoid it unless duplicates are
            // allowed. Wildcard options carry no set and are not recorded.
            RecordPickedSet(State, pick.options.Find(o => o.building == building.Name));

            // The charge spent matches the kind of pick shown, not whichever kind has charges
            // left.
            if (pick.isWild)
                State.wildPicksLeft--;
            else
                State.picksLeft--;

            State.currentPick = null;
            // The reroll price drops back to its base for the next pick.
            State.currentRerolls = 0;
            UpdateRewardsToCollect();
            // Builds the next pick at once if charges remain, or uses them up if nothing is left
            // to draw.
            GetCurrentPicks();
        }

        static void RecordPickedSet(ReputationRewardsState state, ReputationReward option)
        {
            if (option.set != null)
                state.pickedSets.Add(option.set);
        }

        /// <summary>
        /// A blueprint is available if it is active and pickable, unlocked in the meta progression,
        /// not yet unlocked in this game, and not offered as a reward by any open order.
        /// </summary>
        bool IsAvailable(BuildingModel building)
            => building.isActive
               && building.canBePicked
               && Serviceable.MetaConditionsService.IsUnlocked(building)
               && !Serviceable.GameContentService.IsUnlocked(building)
               && !IsAnyOrderReward(building);

        public bool IsAnyOrderReward(BuildingModel model)
            => Serviceable.OrdersService.Orders.Any(o => !o.completed
                && GetOrderRewards(o).Any(r => r is BuildingEffectModel b && b.building == model));

        /// <summary>
        /// For a picked order only its chosen rewards count; before that, the rewards of every pick
        /// it still offers count.
        /// </summary>
        static IEnumerable<EffectModel> GetOrderRewards(OrderState order)
            => order.picked
                ? Serviceable.Settings.GetOrder(order.model).GetRewards(order)
                : (order.picks ?? new List<OrderPickState>()).SelectMany(p => Serviceable.Settings.GetOrder(p.model).GetRewards(p.setIndex));

        #endregion

        #region WILDCARDS

        // a wildcard pick (an effect's) lets any blueprint still available be unlocked
        public List<BuildingModel> GetWildcardOptions() => Serviceable.Settings.Buildings.Where(b => IsAvailable(b)).ToList();

        public void WildcardPicked(BuildingModel building)
        {
            Serviceable.GameContentService.Unlock(building);
            Serviceable.EffectsService.GrantWildcardPick(-1);
            // the current pick loses the blueprint unlocked, and the picks are used up once none is left to draw
            ValidateCurrentOptions();
            GetCurrentPicks();
        }

        #endregion

        #region CHARGES

        public void GrantWildPick()
        {
            // A wild pick only adds a charge; its pick is created on the next GetCurrentPicks
            // call.
            State.wildPicksLeft++;
            UpdateRewardsToCollect();
        }

        public void RemovePickCharge()
        {
            // Wild charges are removed before regular ones.
            if (State.wildPicksLeft > 0)
                State.wildPicksLeft--;
            else if (State.picksLeft > 0)
                State.picksLeft--;

            // The current pick is dropped only when its own kind has no charge left. For example,
            // a regular pick with 2 regular charges stays after one is removed.
            if (State.currentPick != null && (State.currentPick.isWild ? State.wildPicksLeft : State.picksLeft) == 0)
                State.currentPick = null;

            UpdateRewardsToCollect();
        }

        #endregion

        #region REROLL

        /// <summary>
        /// The price grows by a fixed step with each reroll of this pick. For example, a base of
        /// 10, an increase of 5, two rerolls and no bonus give 20.
        /// </summary>
        public Good GetRerollPrice()
            => new Good(Config.rerollCost.Name, Config.rerollCost.amount
                + State.currentRerolls * Config.rerollCostIncrease
                + Serviceable.StateService.Effects.reputationRewardRerollBonusCost);

        public bool CanAffordReroll() => Serviceable.StorageService.GetStorage().IsAvailable(GetRerollPrice());

        public void Reroll()
        {
            var price = GetRerollPrice();
            Serviceable.GameAnalyticsService.Buildings.SendReputationRewardReroll(State.currentPick.options, price.amount);
            Serviceable.StorageService.GetStorage().Remove(price);
            State.currentRerolls++;
            // Needs a current pick. A reroll draws a new set and new options for the same kind of
            // pick, and the charge counts stay as they are.
            State.currentPick = CreatePick(State.currentPick.isWild);
        }

        #endregion

        #region TWITCH

        /// <summary>
        /// Without an active poll, any option can be picked.
        /// </summary>
        public bool CanPickOption(int index)
            => !Serviceable.TwitchPollService.IsPollSystemActive()
               || Serviceable.TwitchPollService.CanPick(State.currentPick, index);

        #endregion

        #region DEBUG

        // Plays the picks of whole games (the initial ones, then one at every reward point up to the win) with a
        // random choice each time, starting from what the current game has unlocked.
        public string DebugRolls(int games)
        {
            var log = new StringBuilder();
            var picked = new Dictionary<string, int>();

            for (var game = 1; game <= games; game++)
            {
                log.AppendLine($"Game {game}:");
                // Each simulated game starts from a fresh state, so sets used in one game don't
                // carry over to the next. Only the tally of picked blueprints is kept across
                // games.
                var state = new ReputationRewardsState();
                var unlocked = new List<BuildingModel>();
                // Simulated unlocks go into a local list rather than the game content, so the real
                // game's unlocks are not touched.
                var simulation = new ReputationRewardsGenerator(Config, state, b => IsAvailable(b) && !unlocked.Contains(b));

                foreach (var point in GetRewardPoints())
                {
                    // The point is passed as the reputation, so each point draws from the range
                    // that covers it.
                    var pick = simulation.CreatePick(0, false, point, GetOptionsAmount());
                    if (pick.options.Count == 0)
                    {
                        log.AppendLine($"  {point}: nothing to pick");
                        continue;
                    }

                    var choice = pick.options.RandomElement();
                    unlocked.Add(Serviceable.Settings.GetBuilding(choice.building));
                    RecordPickedSet(state, choice);
                    picked[choice.building] = picked.GetValueOrDefault(choice.building) + 1;
                    log.AppendLine($"  {point}: {string.Join(", ", pick.options.Select(o => o.building))} -> {choice.building}");
                }
            }

            log.AppendLine("Picked:");
            foreach (var pair in picked.OrderByDescending(p => p.Value))
                log.AppendLine($"  {pair.Key}: {pair.Value}");

            return log.ToString();
        }

        /// <summary>
        /// Initial picks are played at reputation 0, one per initial reward, then each rewarded
        /// point from 1 up to the reputation to win. For example, 2 initial rewards and a single
        /// range from 3 to 4 give 0, 0, 3, 4.
        /// </summary>
        IEnumerable<int> GetRewardPoints()
            => Enumerable.Repeat(0, ReputationConfig.initialReputationRewards)
                .Concat(Enumerable.Range(1, Serviceable.ReputationService.GetReputationToWin()).Where(HasRewardFor));

        #endregion
    }
}
