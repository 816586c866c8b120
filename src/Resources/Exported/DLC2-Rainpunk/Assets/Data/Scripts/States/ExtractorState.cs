using System;
using System.Collections.Generic;

namespace Rendania.Buildings
{
[Serializable]
public class ExtractorState : ProductionBuildingState
{
    public int[] workers;
    public List<ExtractorProductionState> production = new();
}
}
