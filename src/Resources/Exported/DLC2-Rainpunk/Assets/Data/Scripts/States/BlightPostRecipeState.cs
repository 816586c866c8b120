using System;

namespace Rendania.Buildings
{
[Serializable]
public class BlightPostRecipeState : RecipeState
{
    public IngredientState[][] ingredients;
}
}
