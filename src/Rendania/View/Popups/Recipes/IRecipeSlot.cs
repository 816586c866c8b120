/*
 * Recipe slot that can be picked, unpicked, and asked for its recipe.
 */
using Rendania.Buildings;

namespace Rendania.View.Popups.Recipes
{
    public interface IRecipeSlot
    {
        void Pick();
        void Unpick();
        WorkshopRecipeModel GetRecipe();
    }
}
