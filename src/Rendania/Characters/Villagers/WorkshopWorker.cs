/*
 * The worker asks its workshop for a recipe and, when one comes, fetches from main storage every
 * ingredient the workshop lacks. It then starts production at its workplace slot, works until
 * production finishes and carries the product to the main storage. If the task is canceled,
 * OnTaskCanceled stops the animation and has the workshop drop the started production.
 */
using System.Linq;
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in a workshop: brings the ingredients of a recipe, produces it and takes the product to the main storage.
    public class WorkshopWorker : WorkplaceRole<Workshop>
    {
        private readonly WorkshopWorkerState state;

        public WorkshopWorker(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            state = new WorkshopWorkerState { id = villager.Id };
            StateService.Register(state);
        }

        public WorkshopWorker(Villager villager, WorkshopWorkerState state) : base(villager, false)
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

        private async UniTask Produce(WorkshopRecipeState recipe)
        {
            // Ingredients are resolved once, before any delivery, so the same goods are delivered
            // and then passed to StartProduction.
            var ingredients = recipe.ingredients.Select(set => Workplace.FindIngredient(set).Value).ToArray();

            foreach (var ingredient in ingredients.Where(i => !Workplace.HasIngredient(i)))
            {
                if (!StorageService.Main.IsAvailable(ingredient))
                {
                    // The task quits as soon as one missing ingredient is out of stock, and
                    // ingredients delivered so far stay stored at the workshop.
                    return;
                }

                await DeliverToWorkplace(ingredient, AnimHookType.Construction, g => Workplace.StoreIngredient(g));
            }

            await GoToWorkplace(AnimHookType.Construction);
            var production = Workplace.StartProduction(WorkplaceIndex, recipe, ingredients);
            await WorkOn(production, AnimHookType.Construction);
            villager.state.carriedGood = Workplace.FinishProduction(WorkplaceIndex, villager);

            await DeliverToStorage();
        }

        protected override void OnTaskCanceled()
        {
            CancelProduction(AnimHookType.Construction);
        }

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }
    }
}
