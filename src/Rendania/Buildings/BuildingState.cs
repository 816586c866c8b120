/*
 * State common to all buildings: id, model name, rotation, position and field, placement and
 * construction flags and times, progress, priority, and the goods delivered for construction.
 */
using System;
using Rendania.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Buildings
{
[Serializable]
public class BuildingState
{
    public int id;
    public string model;
    public int rotation;
    public Vector3 position;
    public Vector2Int field;

    public bool placed;
    public bool lifted;
    public bool finished;
    public float placedTime;
    public float unscaledPlacedTime;
    public float lastUpdate;

    public float buildingProgress;
    // counted by the villagers at work, who start their tasks anew on a load
    [JsonIgnore] public int builders;
    /// <summary>
    /// Json ignored as well, so this count is zero after a load.
    /// </summary>
    [JsonIgnore] public int villagersInside;
    public int constructionPriority;
    public LimitedGoodsCollection deliveredGoods;

    [JsonConstructor]
    protected BuildingState() { }

    public BuildingState(BuildingModel model, int id, int rotation, Good[] requiredGoods)
    {
        this.model = model.Name;
        this.id = id;
        this.rotation = rotation;
        // The delivered goods are bounded by the required goods passed in here.
        deliveredGoods = new LimitedGoodsCollection(requiredGoods);
    }

    public static BlightState CreateBlightState(int cystsAmount, int id) => new BlightState(cystsAmount, id);
}
}
