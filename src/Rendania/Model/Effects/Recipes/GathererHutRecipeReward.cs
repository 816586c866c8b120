/*
 * Unlocks a recipe for one gatherer hut model. OnApply adds the recipe to the saved state of every
 * hut of that model that lacks it, so applying again creates no duplicates, and then registers it
 * with RecipesService. OnRemove strips it from those states and unregisters it. Huts and recipes
 * are matched by Name, not by reference.
 */
using Rendania.Buildings;
using Rendania.Services;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects.Recipes
{
    public class GathererHutRecipeReward : RecipeReward
    {
        [SerializeField] private GathererHutModel gathererHut;
        [SerializeField] private GathererHutRecipeModel recipe;

        public override RecipeGradeModel Grade => recipe.grade;
        public override BuildingModel AffectedBuilding => gathererHut;

        public override void OnApply()
        {
            foreach (GathererHutState gathererHutState in StateService.Buildings.gathererHuts) {
                if (gathererHutState.model == gathererHut.Name && !gathererHutState.recipes.Any(r => r.model == recipe.Name)) {
                    gathererHutState.recipes.Add(new RecipeState(recipe.Name));
                }
            }

            RecipesService.AddRecipe(gathererHut.Name, recipe.Name);
        }

        public override void OnRemove()
        {
            foreach (GathererHutState gathererHutState in StateService.Buildings.gathererHuts) {
                if (gathererHutState.model == gathererHut.Name) {
                    gathererHutState.recipes.RemoveAll(r => r.model == recipe.Name);
                }
            }

            RecipesService.RemoveRecipe(gathererHut.Name, recipe.Name);
        }

        public override Sprite GetIcon() => recipe?.refGood?.good?.icon;

        /// <summary>
        /// Reference comparison: only the configured hut model counts as affected.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) => building == gathererHut;
    }
}
