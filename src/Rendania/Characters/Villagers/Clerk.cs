/*
 * Keeps an institution supplied. On each task search it scans the institution's recipes. For the
 * first active recipe that consumes its good, and where some amount is both storable there and
 * held in the main storage, it delivers that amount through Workplace.Store.
 */
using System.Linq;
using Rendania.Buildings;
using Rendania.MapObjects;
using Rendania.Model;
using Rendania.Services;

namespace Rendania.Characters.Villagers
{
    // Works in an institution: keeps it stocked with the goods its active recipes consume.
    public class Clerk : WorkplaceRole<Institution>
    {
        private readonly ClerkState state;

        public Clerk(Villager villager, string profession, int workId, int workplaceIndex) : base(villager, true)
        {
            // A new clerk creates and registers its state; the other constructor reuses one from a
            // save.
            state = new ClerkState { id = villager.Id };
            StateService.Register(state);
        }

        public Clerk(Villager villager, ClerkState state) : base(villager, false)
        {
            this.state = state;
        }

        public override void LookForNewTask()
        {
            var good = FindMissingGood();
            if (!good.IsNone())
            {
                Run(() => DeliverToWorkplace(good, AnimHookType.Construction, g => Workplace.Store(g)));
            }
        }

        // a good an active recipe consumes that the institution has room for and the main storage has
        private Good FindMissingGood()
        {
            var institution = Workplace;

            for (int i = 0; i < institution.model.recipes.Length; i++)
            {
                var recipe = institution.model.recipes[i];
                // Model recipes and state recipes are paired by index, so both must keep the same
                // order.
                var recipeState = institution.state.recipes[i];
                if (!recipeState.active || !recipe.isGoodConsumed)
                {
                    continue;
                }

                // pickedGood is the index of the chosen good within the recipe's required goods.
                var name = recipe.requiredGoods.goods[recipeState.pickedGood].Name;
                // Example: room for 8 and 5 in the main storage gives 5. A 0 on either side moves
                // on to the next recipe.
                var amount = UnityEngine.Mathf.Min(institution.GetMaxAmountToStore(name), StorageService.Main.GetAmount(name));
                if (amount > 0)
                {
                    return new Good(name, amount);
                }
            }

            return Good.None;
        }

        /// <summary>
        /// Forwards to the base handling of a removed workplace.
        /// </summary>
        public void ReactToRemovedInstitution() => ReactToRemovedWorkplace();

        public override void Dispose()
        {
            base.Dispose();
            StateService.Unregister(state);
        }
    }
}
