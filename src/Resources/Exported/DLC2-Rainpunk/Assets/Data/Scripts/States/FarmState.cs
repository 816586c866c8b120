using System;
using System.Collections.Generic;

namespace Rendania.Buildings
{
[Serializable]
public class FarmState : ProductionBuildingState
{
    public int[] workers;
    public BuildingGoodsCollection storage = new();
    public List<RecipeState> recipes = new();
}
}
