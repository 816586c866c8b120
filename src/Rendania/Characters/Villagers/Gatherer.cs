/*
 * Runs one task at a time for a gatherer hut worker. It unloads the hut's production storage when
 * that storage asks for it, or else, while the storage has room, gathers from a deposit the hut
 * finds. FindDeposit returns both the deposit, which is then reserved under the villager's Id, and
 * the good to gather; the good is kept in targetGood and passed to StartProduction. GetState
 * reports a phase for each leg. Cancellation releases a deposit that still exists, cancels the
 * production and resets both phases, while Role returns any carried good to the main storage.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in a gatherer hut: gathers goods from resource deposits around it into the hut's storage,
    // then carries the hut's goods to the main storage.
    public class Gatherer : WorkplaceRole<GathererHut>
    {
        public enum GatheringPhase
        {
            Idling,
            GoingToResource,
            Gathering,
            ReturningToHut
        }

        public enum StoringPhase
        {
            Idling,
            GoingToHut,
            ReturningToStorage
        }

        private readonly GathererState state;
        private ResourceDeposit target;
        private string targetGood;

        public GatheringPhase Gathering { get; private set; }
        public StoringPhase Storing { get; private set; }

        public Gatherer(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new GathererState { id = villager.Id };
            StateService.Register(state);
        }

        public Gatherer(Villager villager, GathererState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var hut = Workplace;

            if (hut.ProductionStorage.ShouldBeUnloaded())
            {
                Run(Store);
                return;
            }

            // A storage that is full but not yet due for unloading leaves the worker idle, and
            // nothing is reserved.
            if (hut.ProductionStorage.IsFull())
            {
                return;
            }

            target = hut.FindDeposit(out targetGood);
            if (target != null)
            {
                target.Take(Id);
                Run(Gather);
            }
        }

        private async UniTask Gather()
        {
            Gathering = GatheringPhase.GoingToResource;
            await villager.GoTo(target.Position, cancellation.Token);

            Gathering = GatheringPhase.Gathering;
            // The production is started for the good chosen along with the deposit, not for the
            // deposit itself.
            var production = Workplace.StartProduction(WorkplaceIndex, targetGood);
            await WorkOn(production, AnimHookType.Gathering);
            // The deposit is harvested and target is cleared before the next await. A cancellation
            // on the way back therefore does not release a spent deposit.
            target.Harvest();
            target = null;
            villager.state.carriedGood = Workplace.FinishProduction(WorkplaceIndex, villager);

            Gathering = GatheringPhase.ReturningToHut;
            await GoToWorkplace(AnimHookType.Gathering);
            StoreCarriedGood(Workplace.ProductionStorage);
            Gathering = GatheringPhase.Idling;
        }

        private async UniTask Store()
        {
            Storing = StoringPhase.GoingToHut;
            await UnloadFrom(Workplace.ProductionStorage);

            Storing = StoringPhase.ReturningToStorage;
            await DeliverToStorage();
            Storing = StoringPhase.Idling;
        }

        protected override void OnTaskCanceled()
        {
            // A destroyed deposit is only dropped, never released.
            if (target != null && !target.Destroyed)
            {
                target.Release();
            }

            target = null;
            CancelProduction(AnimHookType.Gathering);

            Gathering = GatheringPhase.Idling;
            Storing = StoringPhase.Idling;
        }

        /// <summary>
        /// Role stops the task and returns any carried good before the state is unregistered.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }

        public override string GetState() => $"{base.GetState()} gathering: {Gathering}, storing: {Storing}";
    }
}
