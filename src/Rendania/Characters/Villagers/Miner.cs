/*
 * Runs one production task at a time for a mine worker. When the mine picks a recipe, the villager
 * walks to the mine and works through the production. It then takes the finished good as its
 * carried good and walks it to the nearest storage, where the good enters the main storage. There
 * is no phase tracking. Cancellation cancels the production, and Role returns anything already
 * carried to the main storage.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in a mine: produces the mine's goods and carries each of them to the main storage.
    public class Miner : WorkplaceRole<Mine>
    {
        private readonly MinerState state;

        /// <summary>
        /// Only this constructor registers a fresh state keyed by the villager's Id.
        /// </summary>
        public Miner(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new MinerState { id = villager.Id };
            StateService.Register(state);
        }

        public Miner(Villager villager, MinerState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var recipe = Workplace.PickRecipe();
            if (recipe != null)
            {
                Run(() => Produce(recipe));
            }
        }

        private async UniTask Produce(MineRecipeModel recipe)
        {
            await GoToWorkplace(AnimHookType.Gathering);

            var production = Workplace.StartProduction(WorkplaceIndex, recipe);
            await WorkOn(production, AnimHookType.Gathering);
            villager.state.carriedGood = Workplace.FinishProduction(WorkplaceIndex, villager);

            await DeliverToStorage();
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
