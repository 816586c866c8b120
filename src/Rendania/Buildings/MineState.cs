/*
 * Saved state of a mine: a worker id and a production for each workplace, and a turn record for
 * each recipe.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;
using System.Linq;

namespace Rendania.Buildings
{
[Serializable]
public class MineState : ProductionBuildingState
{
    public int[] workers;
    public ProductionState[] production;
    public List<RecipeState> recipes = new();

    [JsonConstructor]
    MineState() { }

    public MineState(MineModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        workers = new int[model.workplaces.Length];
        // A separate instance per workplace, so each workplace owns its production object.
        production = model.workplaces.Select(_ => new ProductionState()).ToArray();
    }
}
}
