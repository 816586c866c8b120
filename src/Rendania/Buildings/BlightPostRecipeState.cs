/*
 * State of a blight post recipe: its name, and ingredient states built from the model's required
 * goods.
 */
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class BlightPostRecipeState : RecipeState
{
    public IngredientState[][] ingredients;

    public BlightPostRecipeState() { }

    public BlightPostRecipeState(BlightPostRecipeModel model) : base(model.Name)
    {
        ingredients = IngredientState.CreateFor(model.requiredGoods);
    }
}
}
