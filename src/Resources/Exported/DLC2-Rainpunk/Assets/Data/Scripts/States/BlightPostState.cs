using System;
using System.Collections.Generic;

namespace Rendania.Buildings
{
[Serializable]
public class BlightPostState : ProductionBuildingState
{
    public int[] workers;
    public BlightPostProductionState[] production;
    public List<BlightPostRecipeState> recipes = new();
    public GoodsCollection ingredientsStorage = new();
}
}
