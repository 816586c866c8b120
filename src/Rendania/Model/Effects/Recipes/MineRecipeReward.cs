/*
 * Unlocks a recipe for one mine model. OnApply appends a RecipeState to every saved mine state of
 * that model that does not already list the recipe, then records it in RecipesService. OnRemove
 * deletes every matching entry from those states and takes it out of RecipesService. Matching is
 * by Name.
 */
using Rendania.Buildings;
using Rendania.Services;
using System.Linq;
using UnityEngine;

namespace Rendania.Model.Effects.Recipes
{
    public class MineRecipeReward : RecipeReward
    {
        [SerializeField] private MineModel mine;
        [SerializeField] private MineRecipeModel recipe;

        public override RecipeGradeModel Grade => recipe.grade;
        public override BuildingModel AffectedBuilding => mine;

        public override void OnApply()
        {
            foreach (MineState mineState in StateService.Buildings.mines) {
                // The Any check keeps a mine from getting the recipe twice when the reward is
                // applied again.
                if (mineState.model == mine.Name && !mineState.recipes.Any(r => r.model == recipe.Name)) {
                    mineState.recipes.Add(new RecipeState(recipe.Name));
                }
            }

            RecipesService.AddRecipe(mine.Name, recipe.Name);
        }

        public override void OnRemove()
        {
            foreach (MineState mineState in StateService.Buildings.mines) {
                if (mineState.model == mine.Name) {
                    mineState.recipes.RemoveAll(r => r.model == recipe.Name);
                }
            }

            RecipesService.RemoveRecipe(mine.Name, recipe.Name);
        }

        public override Sprite GetIcon() => recipe?.producedGood?.good?.icon;

        /// <summary>
        /// Only the configured mine model counts as affected, compared by reference.
        /// </summary>
        public override bool HasImpactOn(BuildingModel building) => building == mine;
    }
}
