/*
 * Keeps, in the saved building state, one list of recipe names per building name. Loading fills in
 * only the buildings that have no list yet, from their model's recipes, so a loaded game keeps the
 * lists that effects changed earlier. The add and remove calls then edit those lists. The create
 * methods turn a building's current list into fresh recipe states for a newly placed building.
 */
using Cysharp.Threading.Tasks;
using Rendania.Buildings;
using Rendania.Model;
using System.Collections.Generic;
using System.Linq;

namespace Rendania.Services
{
    // The recipes each kind of building has in this game: its model's recipes, plus those that effects add,
    // minus those they remove. New buildings start with them.
    public class RecipesService : GameService, IRecipesService
    {
        Dictionary<string, List<string>> Recipes => Serviceable.StateService.Buildings.recipes;

        protected override IService[] GetDependencies() => new IService[] { Serviceable.StateService };

        protected override UniTask OnLoading()
        {
            foreach (var building in Serviceable.Settings.Buildings.Where(b => !Recipes.ContainsKey(b.Name)))
            {
                Recipes[building.Name] = GetModelRecipes(building).Select(r => r.Name).ToList();
            }

            return base.OnLoading();
        }

        public void AddRecipe(string building, string recipe)
        {
            // Adding the same recipe twice keeps a single entry.
            if (!Recipes[building].Contains(recipe))
            {
                Recipes[building].Add(recipe);
            }
        }

        /// <summary>
        /// This and the lookups below index the dictionary directly, so a building name without a
        /// list throws a KeyNotFoundException.
        /// </summary>
        public void RemoveRecipe(string building, string recipe) => Recipes[building].Remove(recipe);

        public List<string> GetRecipesFor(string building) => Recipes[building];

        public List<RecipeState> CreateInitialRecipes(string building) =>
            GetRecipesFor(building).Select(r => new RecipeState(r)).ToList();

        public List<WorkshopRecipeState> CreateIntialWorkshopRecipes(WorkshopModel workshop) =>
            GetRecipesFor(workshop.Name).Select(r => new WorkshopRecipeState(Serviceable.Settings.GetWorkshopRecipe(r))).ToList();

        public List<BlightPostRecipeState> CreateIntialBlightPostRecipes(BlightPostModel post) =>
            GetRecipesFor(post.Name).Select(r => new BlightPostRecipeState(Serviceable.Settings.GetBlightPostRecipe(r))).ToList();

        /// <summary>
        /// A good counts only if a recipe of the building's model makes it and that recipe is still
        /// in the building's list. A recipe that an effect added and that isn't among the model's
        /// recipes is not looked at here.
        /// </summary>
        public bool IsBuildingProducing(string building, string good) =>
            GetModelRecipes(Serviceable.Settings.GetBuilding(building))
                .Any(r => r.GetProducedGood() == good && GetRecipesFor(building).Contains(r.Name));

        /// <summary>
        /// Building types not listed here get no recipes.
        /// </summary>
        static RecipeModel[] GetModelRecipes(BuildingModel building) => building switch
        {
            WorkshopModel workshop => workshop.recipes,
            FarmModel farm => farm.recipes,
            CampModel camp => camp.recipes,
            GathererHutModel hut => hut.recipes,
            MineModel mine => mine.recipes,
            CollectorModel collector => collector.recipes,
            BlightPostModel post => post.recipes,
            InstitutionModel institution => institution.recipes,
            _ => new RecipeModel[0]
        };
    }
}
