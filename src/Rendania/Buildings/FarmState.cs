/*
 * Saved farm state: worker slots, stored goods and the recipe toggles with their pick times.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class FarmState : ProductionBuildingState
{
    public int[] workers;
    public BuildingGoodsCollection storage = new();
    public List<RecipeState> recipes = new();

    [JsonConstructor]
    FarmState() { }

    public FarmState(FarmModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // Growth lives on each farmfield's own state, so this constructor sizes only workers, one
        // slot per workplace.
        workers = new int[model.workplaces.Length];
    }
}
}
