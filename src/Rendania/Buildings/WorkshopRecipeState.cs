/*
 * Saved state of one workshop recipe. It holds one ingredient choice per required goods set, built
 * from the model, plus a limit that applies only while isLimitLocal is set.
 */
using System;

namespace Rendania.Buildings
{
[Serializable]
public class WorkshopRecipeState : RecipeState
{
    public IngredientState[][] ingredients;
    public int limit;
    public bool isLimitLocal;

    public WorkshopRecipeState() { }

    public WorkshopRecipeState(WorkshopRecipeModel model) : base(model.Name)
    {
        ingredients = IngredientState.CreateFor(model.requiredGoods);
    }
}
}
