/*
 * Saved state of an upgradable building: its level, the perk index per reached level, and a chance
 * value. The JSON constructor lets deserialization build it empty.
 */
using System;
using System.Collections.Generic;
using Rendania.Model;
using Newtonsoft.Json;

namespace Rendania.Buildings
{
[Serializable]
public class UpgradableBuildingState : BuildingState
{
    public int level;
    public List<int> upgrades = new();
    public float chanceForExtraProductionBonus;

    [JsonConstructor]
    protected UpgradableBuildingState() { }

    public UpgradableBuildingState(BuildingModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
    }
}
}
