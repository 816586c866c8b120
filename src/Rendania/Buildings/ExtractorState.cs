using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;
using System.Linq;

namespace Rendania.Buildings
{
[Serializable]
public class ExtractorState : ProductionBuildingState
{
    public int[] workers;
    public List<ExtractorProductionState> production = new();

    /// <summary>
    /// Used by Json.NET on load; workers and production then come from the save.
    /// </summary>
    [JsonConstructor]
    ExtractorState() { }

    public ExtractorState(ExtractorModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // Both are indexed by workplace: one worker slot, starting at 0, and one production entry
        // per workplace.
        workers = new int[model.workplaces.Length];
        production = model.workplaces.Select(_ => new ExtractorProductionState()).ToList();
    }
}
}
