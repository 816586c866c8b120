/*
 * Keeps recipe lists per building name and adds or removes single recipes. It also builds initial
 * recipe states for plain buildings, workshops and blight posts.
 */
using Rendania.Buildings;
using System.Collections.Generic;

namespace Rendania.Services
{
    public interface IRecipesService : IGameService
    {
        void RemoveRecipe(string building, string recipe);
        void AddRecipe(string building, string recipe);
        List<string> GetRecipesFor(string building);
        List<RecipeState> CreateInitialRecipes(string building);
        List<WorkshopRecipeState> CreateIntialWorkshopRecipes(WorkshopModel workshop);
        List<BlightPostRecipeState> CreateIntialBlightPostRecipes(BlightPostModel post);
        /// <summary>
        /// Both arguments are names, so this check goes by strings rather than models.
        /// </summary>
        bool IsBuildingProducing(string building, string good);
    }
}
