/*
 * Saved state of a rain catcher that keeps one worker entry and one production record per
 * workplace of its model.
 */
using System;
using Newtonsoft.Json;
using Rendania.Model;
using System.Linq;

namespace Rendania.Buildings
{
[Serializable]
public class RainCatcherState : ProductionBuildingState
{
    public int[] workers;
    public ProductionState[] production;

    /// <summary>
    /// Parameterless constructor kept for JSON deserialization, which fills the fields from saved
    /// data.
    /// </summary>
    [JsonConstructor]
    RainCatcherState() { }

    public RainCatcherState(RainCatcherModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // Both arrays are sized from the model's workplaces, so index i in each refers to
        // workplace i.
        workers = new int[model.workplaces.Length];
        production = model.workplaces.Select(_ => new ProductionState()).ToArray();
    }
}
}
