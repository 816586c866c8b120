using System;

namespace Rendania.Buildings
{
[Serializable]
public class RainCatcherState : ProductionBuildingState
{
    public int[] workers;
    public ProductionState[] production;
}
}
