/*
 * Abstract asset for a recipe reward: it names a grade and an affected building, reports its icon
 * and impact, and has apply and remove steps.
 */
using Rendania.Buildings;
using UnityEngine;

namespace Rendania.Model.Effects.Recipes
{
    public abstract class RecipeReward : SO
    {
        public abstract RecipeGradeModel Grade { get; }
        public abstract BuildingModel AffectedBuilding { get; }

        public abstract void OnApply();
        public abstract void OnRemove();
        public abstract Sprite GetIcon();
        public abstract bool HasImpactOn(BuildingModel building);
    }
}
