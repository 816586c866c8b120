/*
 * State of a blight post: one worker id and one production slot per workplace, its recipes, and
 * the ingredients stored in the post.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Rendania.Model;
using System.Linq;

namespace Rendania.Buildings
{
[Serializable]
public class BlightPostState : ProductionBuildingState
{
    public int[] workers;
    public BlightPostProductionState[] production;
    public List<BlightPostRecipeState> recipes = new();
    public GoodsCollection ingredientsStorage = new();

    [JsonConstructor]
    BlightPostState() { }

    public BlightPostState(BlightPostModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // Both arrays are sized by the model's workplaces, so index i of workers and index i of
        // production refer to the same workplace.
        workers = new int[model.workplaces.Length];
        production = model.workplaces.Select(_ => new BlightPostProductionState()).ToArray();
    }
}
}
