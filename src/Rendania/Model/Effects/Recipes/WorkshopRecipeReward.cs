/*
 * Unlocks a workshop recipe. OnApply works through live Workshop objects, both finished ones and
 * those among constructions. It calls AddNewRecipe on each one of the configured model that lacks
 * the recipe, then registers the recipe with RecipesService. OnRemove works on saved workshop
 * states instead, removing every entry with the recipe's name, and unregisters it.
 */
using Rendania.Buildings;
using Rendania.Services;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects.Recipes
{
    public class WorkshopRecipeReward : RecipeReward
    {
        [SerializeField] private WorkshopModel workshop;
        [SerializeField] private WorkshopRecipeModel recipe;

        public override RecipeGradeModel Grade => recipe.grade;
        public override BuildingModel AffectedBuilding => workshop;

        public override void OnApply()
        {
            foreach (Workshop buildin in BuildingsService.Workshops.Values) {
                // The model is compared by reference, and existing recipes are compared by name to
                // avoid adding the same recipe twice.
                if (buildin.model == workshop && !buildin.state.recipes.Any(r => r.model == recipe.Name)) {
                    buildin.AddNewRecipe(recipe);
                }
            }
            // Construction sites are held in a separate collection, so this pass also gives the
            // workshops among them the recipe, filtered by type and model.
            foreach (Building building in BuildingsService.Constructions.Values) {
                if (building is Workshop buildin && buildin.model == workshop && !buildin.state.recipes.Any(r => r.model == recipe.Name)) {
                    buildin.AddNewRecipe(recipe);
                }
            }
            RecipesService.AddRecipe(workshop.Name, recipe.Name);
        }

        public override void OnRemove()
        {
            foreach (WorkshopState workshopState in StateService.Buildings.workshops) {
                if (workshopState.model == workshop.Name) {
                    workshopState.recipes.RemoveAll(r => r.model == recipe.Name);
                }
            }
            RecipesService.RemoveRecipe(workshop.Name, recipe.Name);
        }

        public override Sprite GetIcon() => recipe?.producedGood?.good?.icon;

        public override bool HasImpactOn(BuildingModel building) => building == workshop;
    }
}
