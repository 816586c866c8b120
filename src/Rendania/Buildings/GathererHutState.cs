/*
 * Saved state of a gatherer hut: one worker id and one production per workplace, plus the goods it
 * stores and its recipe settings.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;
using System.Linq;

namespace Rendania.Buildings
{
[Serializable]
public class GathererHutState : ProductionBuildingState
{
    public int[] workers;
    public GathererHutProductionState[] production;
    public BuildingGoodsCollection storage = new();
    public List<RecipeState> recipes = new();

    [JsonConstructor]
    GathererHutState() { }

    public GathererHutState(GathererHutModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // Both arrays are sized from the model's workplaces, so each workplace index addresses
        // both. A worker id of 0 marks an empty workplace.
        workers = new int[model.workplaces.Length];
        production = model.workplaces.Select(_ => new GathererHutProductionState()).ToArray();
    }
}
}
