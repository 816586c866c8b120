/*
 * Saved state of a hearth: workers, fire time left, last fuel, sacrifice stacks by name, sacrifice
 * progress and corruption.
 */
using System.Collections.Generic;
using System;
using Rendania.Model;
using Newtonsoft.Json;

namespace Rendania.Buildings
{
[Serializable]
public class HearthState : ProductionBuildingState
{
    public int[] workers;
    public Dictionary<string, int> sacrificeStacks = new();
    /// <summary>
    /// Starts at -1 until a hub index is set.
    /// </summary>
    public int hubIndex = -1;
    public Good lastFuel;
    public float burningTimeLeft;
    public float sacrificeProgress;
    public float corruption;

    [JsonConstructor]
    HearthState() { }

    public HearthState(HearthModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // One worker slot per model workplace, each 0 while empty.
        workers = new int[model.workplaces.Length];
    }
}
}
