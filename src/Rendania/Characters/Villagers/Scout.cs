/*
 * Each time the scout looks for a task it picks one job at its relic. Once the investigation is
 * finished it carries out a reward. While it runs, it delivers the first good that is still short
 * and in stock, or else stands working at the relic while it can be worked. Every task goes
 * through the base role's Run. The investigating flag and the relic's count of villagers inside
 * rise together and fall in a finally block, so a canceled task leaves them balanced.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works at a relic: brings the goods its investigation needs, works on it and carries its rewards to the main storage.
    public class Scout : WorkplaceRole<Relic>
    {
        private readonly ScoutState state;

        public bool IsInvestigating { get; private set; }

        public Scout(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            // A newly hired scout makes and registers its own state, while the loading constructor
            // reuses a saved state and registers nothing.
            state = new ScoutState { id = villager.Id };
            StateService.Register(state);
        }

        public Scout(Villager villager, ScoutState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var relic = Workplace;

            if (relic.IsInvestigationFinished())
            {
                if (relic.AnyRewardsToDeliver())
                {
                    Run(CarryReward);
                }

                return;
            }

            if (!relic.IsInvestigationStarted())
            {
                return;
            }

            var good = FindMissingGood(relic);
            if (!good.IsNone())
            {
                Run(() => DeliverToWorkplace(good, AnimHookType.Construction, g => Workplace.DeliverRelicGood(g)));
                return;
            }

            if (relic.CanStartWorking())
            {
                Run(Investigate);
            }
        }

        /// <summary>
        /// The amount is capped by what the main storage holds: with 5 needed, 2 delivered and 1
        /// stored it asks for 1, and a good with none stored is skipped for the next set.
        /// </summary>
        private Good FindMissingGood(Relic relic)
        {
            foreach (var set in relic.Difficulty.RequriedGoods)
            {
                var good = relic.GetPickedGoodAt(set).ToGood();
                var missing = good.amount - relic.state.deliveredGoods.GetAmount(good.name);
                var amount = UnityEngine.Mathf.Min(missing, StorageService.Main.GetAmount(good.name));
                if (amount > 0)
                {
                    return new Good(good.name, amount);
                }
            }

            return Good.None;
        }

        private async UniTask Investigate()
        {
            await GoToWorkplace(AnimHookType.Construction);
            var relic = Workplace;
            relic.state.villagersInside++;
            IsInvestigating = true;
            villager.ActorView.ShowWorking(AnimHookType.Construction, true);

            try
            {
                // Waits until the relic can no longer be worked; cancellation throws here, but the
                // finally block still undoes the counter and flag.
                await UniTask.WaitUntil(() => !relic.CanStartWorking(), cancellationToken: cancellation.Token);
            }
            finally
            {
                relic.state.villagersInside--;
                IsInvestigating = false;
                if (!villager.Destroyed)
                {
                    villager.ActorView.ShowWorking(AnimHookType.Construction, false);
                }
            }
        }

        private async UniTask CarryReward()
        {
            var rewards = Workplace.state.rewards;
            var reward = rewards.goods.First(g => g.Value > 0);
            // The reward is locked under this role's id before walking, so another scout picks a
            // different one; on cancellation the lock is released and the exception rethrown.
            rewards.Lock(Id, new Good(reward.Key, reward.Value));

            try
            {
                await GoToWorkplace(AnimHookType.Construction);
            }
            catch (System.OperationCanceledException)
            {
                rewards.Release(Id);
                throw;
            }

            villager.state.carriedGood = rewards.Take(Id);
            await DeliverToStorage();
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }
    }
}
