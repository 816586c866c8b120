using System.Collections.Generic;
using System;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class HearthState : ProductionBuildingState
{
    public int[] workers;
    public Dictionary<string, int> sacrificeStacks = new();
    public int hubIndex;
    public Good lastFuel;
    public float burningTimeLeft;
}
}
