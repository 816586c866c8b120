using System;
using System.Collections.Generic;

namespace Rendania.Buildings
{
[Serializable]
public class CollectorState : ProductionBuildingState
{
    public int[] workers;
    public CollectorProductionState[] production;
    public BuildingGoodsCollection storage = new();
    public List<RecipeState> recipes = new();
}
}
