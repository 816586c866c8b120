/*
 * Runs one task at a time for a camp worker. It unloads the camp's production storage when that
 * storage asks for it, or else, while the storage has room, gathers a resource the camp finds. The
 * chosen resource is marked taken under the villager's Id and kept in target until it is harvested
 * or released. The walk, the production and the trip back each set a Gathering phase that GetState
 * reports. Cancellation releases a target that still exists, cancels the production and resets
 * both phases.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in a camp: takes natural resources around it and brings them to the camp's storage,
    // then carries the camp's goods to the main storage.
    public class Forager : WorkplaceRole<Camp>
    {
        public enum GatheringPhase
        {
            Null,
            GoingToResource,
            Gathering,
            ReturningToCamp
        }

        public enum StoringPhase
        {
            Null,
            GoingToCamp,
            ReturningToStorage
        }

        private readonly ForagerState state;
        private NaturalResource target;

        public GatheringPhase Gathering { get; private set; }
        public StoringPhase Storing { get; private set; }

        public Forager(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new ForagerState { id = villager.Id };
            StateService.Register(state);
        }

        public Forager(Villager villager, ForagerState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var camp = Workplace;

            if (camp.ProductionStorage.ShouldBeUnloaded())
            {
                Run(Store);
                return;
            }

            if (camp.ProductionStorage.IsFull())
            {
                return;
            }

            // The resource is reserved before the task starts, so the claim is already in place
            // while the villager walks to it.
            target = camp.FindResource();
            if (target != null)
            {
                target.Take(Id);
                Run(Gather);
            }
        }

        private async UniTask Gather()
        {
            Gathering = GatheringPhase.GoingToResource;
            // The villager walks straight to the resource's position rather than to a building
            // hook.
            await villager.GoTo(target.Position, cancellation.Token);

            Gathering = GatheringPhase.Gathering;
            var production = Workplace.StartProduction(WorkplaceIndex, target);
            await WorkOn(production, AnimHookType.Gathering);
            // Clearing target right after the harvest means a cancellation on the way back no
            // longer releases a resource that has already been harvested.
            target.Harvest();
            target = null;
            // The produced good becomes the carried good. If the trip back is cancelled, Role
            // returns it to the main storage instead of the camp's.
            villager.state.carriedGood = Workplace.FinishProduction(WorkplaceIndex, villager);

            Gathering = GatheringPhase.ReturningToCamp;
            await GoToWorkplace(AnimHookType.Gathering);
            StoreCarriedGood(Workplace.ProductionStorage);
            Gathering = GatheringPhase.Null;
        }

        private async UniTask Store()
        {
            Storing = StoringPhase.GoingToCamp;
            await UnloadFrom(Workplace.ProductionStorage);

            Storing = StoringPhase.ReturningToStorage;
            await DeliverToStorage();
            Storing = StoringPhase.Null;
        }

        protected override void OnTaskCanceled()
        {
            if (target != null && !target.Destroyed)
            {
                target.Release();
            }

            target = null;
            CancelProduction(AnimHookType.Gathering);

            Gathering = GatheringPhase.Null;
            Storing = StoringPhase.Null;
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }

        public override string GetState() => $"{base.GetState()} gathering: {Gathering}, storing: {Storing}";
    }
}
