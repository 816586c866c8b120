/*
 * Saved state shared by production buildings. It adds the ids of the carts serving the building,
 * which ClearCarts walks when the building is removed.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Newtonsoft.Json;

namespace Rendania.Buildings
{
[Serializable]
public class ProductionBuildingState : UpgradableBuildingState
{
    public List<int> carts = new();

    [JsonConstructor]
    protected ProductionBuildingState() { }

    public ProductionBuildingState(BuildingModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
    }
}
}
