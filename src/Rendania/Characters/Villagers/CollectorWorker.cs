/*
 * Chooses and runs one task at a time for a villager employed in a collector. It unloads the
 * collector's production storage to the main storage when that storage asks for it, and otherwise
 * produces a recipe the collector picks. Each task goes through Role.Run, and its progress shows
 * in the Producing and Storing phases that GetState reports. On cancellation the running
 * production is cancelled and both phases return to Null, while Role returns any carried good to
 * the main storage.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in a collector: produces its recipes into the collector's storage and carries them to the main storage.
    public class CollectorWorker : WorkplaceRole<Collector>
    {
        public enum ProducingPhase
        {
            Null,
            GoingToCollector,
            Producing
        }

        public enum StoringPhase
        {
            Null,
            GoingToCollector,
            ReturningToStorage
        }

        private readonly CollectorWorkerState state;

        public ProducingPhase Producing { get; private set; }
        public StoringPhase Storing { get; private set; }

        /// <summary>
        /// A new worker creates its own state keyed by the villager's Id and registers it. The
        /// second constructor adopts a given state without registering it.
        /// </summary>
        public CollectorWorker(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new CollectorWorkerState { id = villager.Id };
            StateService.Register(state);
        }

        public CollectorWorker(Villager villager, CollectorWorkerState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var collector = Workplace;

            // Unloading takes priority over producing. A storage that is full but not yet due for
            // unloading leaves the worker idle until the next call.
            if (collector.ProductionStorage.ShouldBeUnloaded())
            {
                Run(Store);
                return;
            }

            if (collector.ProductionStorage.IsFull())
            {
                return;
            }

            var recipe = collector.PickRecipe();
            if (recipe != null)
            {
                Run(() => Produce(recipe));
            }
        }

        private async UniTask Produce(RecipeState recipe)
        {
            Producing = ProducingPhase.GoingToCollector;
            await GoToWorkplace(AnimHookType.Gathering);

            Producing = ProducingPhase.Producing;
            var production = Workplace.StartProduction(WorkplaceIndex, recipe);
            await WorkOn(production, AnimHookType.Gathering);
            Workplace.FinishProduction(WorkplaceIndex, villager);
            Producing = ProducingPhase.Null;
        }

        private async UniTask Store()
        {
            Storing = StoringPhase.GoingToCollector;
            await UnloadFrom(Workplace.ProductionStorage);

            Storing = StoringPhase.ReturningToStorage;
            await DeliverToStorage();
            Storing = StoringPhase.Null;
        }

        protected override void OnTaskCanceled()
        {
            CancelProduction(AnimHookType.Gathering);

            Producing = ProducingPhase.Null;
            Storing = StoringPhase.Null;
        }

        public override void Dispose()
        {
            // Role's cleanup runs first, stopping the task and returning any carried good, and
            // only then is the state unregistered.
            base.Dispose();
            StateService.Unregister(state);
        }

        public override string GetState() => $"{base.GetState()} producing: {Producing}, storing: {Storing}";
    }
}
