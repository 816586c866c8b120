/*
 * Saved collector state: worker slots, one production record per workplace, stored goods and the
 * recipe toggles with their pick times.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;
using System.Linq;

namespace Rendania.Buildings
{
[Serializable]
public class CollectorState : ProductionBuildingState
{
    public int[] workers;
    public CollectorProductionState[] production;
    public BuildingGoodsCollection storage = new();
    /// <summary>
    /// This constructor leaves recipes empty, and storage starts as an empty collection.
    /// </summary>
    public List<RecipeState> recipes = new();

    [JsonConstructor]
    CollectorState() { }

    public CollectorState(CollectorModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // Both arrays are sized from the model's workplaces so a workplace index addresses the
        // same slot in each.
        workers = new int[model.workplaces.Length];
        production = model.workplaces.Select(_ => new CollectorProductionState()).ToArray();
    }
}
}
