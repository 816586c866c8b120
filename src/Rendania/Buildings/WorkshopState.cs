/*
 * Saved workshop data. The constructor sizes workers and production to the model's workplaces, so
 * workplace index i addresses both arrays. Recipes, the workshop's own ingredient storage and the
 * rainpunk flag are kept alongside.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;
using System.Linq;

namespace Rendania.Buildings
{
[Serializable]
public class WorkshopState : ProductionBuildingState
{
    public int[] workers;
    public ProductionState[] production;
    public List<WorkshopRecipeState> recipes = new();
    public GoodsCollection ingredientsStorage = new();
    public bool rainpunkUnlocked;

    [JsonConstructor]
    WorkshopState() { }

    public WorkshopState(WorkshopModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        workers = new int[model.workplaces.Length];
        production = model.workplaces.Select(_ => new ProductionState()).ToArray();
    }
}
}
