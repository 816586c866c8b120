/*
 * Runs one catching task at a time for a rain catcher worker whenever the catcher reports it can
 * produce: walk to the building, work through the production, then finish it. Nothing is carried
 * away afterwards, and cancellation only cancels the running production.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in a rain catcher: catches rain water while the tanks have room for it.
    public class RainCatcherWorker : WorkplaceRole<RainCatcher>
    {
        private readonly RainCatcherWorkerState state;

        /// <summary>
        /// A new worker registers a fresh state under the villager's Id. The restoring constructor
        /// below takes an existing state without registering it.
        /// </summary>
        public RainCatcherWorker(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new RainCatcherWorkerState { id = villager.Id };
            StateService.Register(state);
        }

        public RainCatcherWorker(Villager villager, RainCatcherWorkerState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            if (Workplace.CanProduce())
            {
                Run(Produce);
            }
        }

        private async UniTask Produce()
        {
            await GoToWorkplace(AnimHookType.Gathering);

            var production = Workplace.StartProduction(WorkplaceIndex);
            await WorkOn(production, AnimHookType.Gathering);
            Workplace.FinishProduction(WorkplaceIndex, villager);
        }

        protected override void OnTaskCanceled()
        {
            CancelProduction(AnimHookType.Gathering);
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }
    }
}
