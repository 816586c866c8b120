/*
 * Runs extraction tasks for an extractor worker whenever the extractor reports it can produce. The
 * villager walks to the extractor, works through a production started there, and finishes it on
 * the spot. FinishProduction's result is not taken by the villager, so no storing trip follows.
 * The Producing phase tracks the walk and the work for GetState, and cancellation cancels the
 * production and resets the phase to Idling.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in an extractor: extracts water from the spring under it.
    public class Geologist : WorkplaceRole<Extractor>
    {
        public enum ProducingPhase
        {
            Idling,
            GoingToExtractor,
            Producing
        }

        private readonly GeologistState state;

        public ProducingPhase Producing { get; private set; }

        /// <summary>
        /// A new worker registers a fresh state under the villager's Id. The restoring constructor
        /// adopts an existing state without registering it.
        /// </summary>
        public Geologist(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new GeologistState { id = villager.Id };
            StateService.Register(state);
        }

        public Geologist(Villager villager, GeologistState state) : base(villager, false)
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
            Producing = ProducingPhase.GoingToExtractor;
            await GoToWorkplace(AnimHookType.Gathering);

            Producing = ProducingPhase.Producing;
            var production = Workplace.StartProduction(WorkplaceIndex);
            await WorkOn(production, AnimHookType.Gathering);
            Workplace.FinishProduction(WorkplaceIndex, villager);
            Producing = ProducingPhase.Idling;
        }

        protected override void OnTaskCanceled()
        {
            CancelProduction(AnimHookType.Gathering);

            Producing = ProducingPhase.Idling;
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }

        public override string GetState() => $"{base.GetState()} producing: {Producing}";
    }
}
