using System;
using System.Collections.Generic;

namespace Rendania.Buildings
{
[Serializable]
public class GathererHutState : ProductionBuildingState
{
    public int[] workers;
    public GathererHutProductionState[] production;
    public BuildingGoodsCollection storage = new();
    public List<RecipeState> recipes = new();
}
}
