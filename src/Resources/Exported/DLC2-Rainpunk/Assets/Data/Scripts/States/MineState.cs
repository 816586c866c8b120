using System;
using System.Collections.Generic;

namespace Rendania.Buildings
{
[Serializable]
public class MineState : ProductionBuildingState
{
    public int[] workers;
    public ProductionState[] production;
    public List<RecipeState> recipes = new();
}
}
