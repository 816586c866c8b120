using System;
using System.Collections.Generic;

namespace Rendania.Buildings
{
[Serializable]
public class WorkshopState : ProductionBuildingState
{
    public int[] workers;
    public ProductionState[] production;
    public List<WorkshopRecipeState> recipes = new();
    public GoodsCollection ingredientsStorage = new();
    public bool rainpunkUnlocked;
}
}
