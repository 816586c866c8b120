using System;

namespace Rendania.Buildings
{
[Serializable]
public class WorkshopRecipeState : RecipeState
{
    public IngredientState[][] ingredients;
    public int limit;
    public bool isLimitLocal;
}
}
