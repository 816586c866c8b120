/*
 * Saved camp state: forager mode, worker slots, stored goods and one production record per
 * workplace.
 */
using System;
using System.Linq;
using Rendania.Model;
using Newtonsoft.Json;

namespace Rendania.Buildings
{
[Serializable]
public class CampState : ProductionBuildingState
{
    public CampMode mode;
    public int[] workers;
    public BuildingGoodsCollection storage;
    public CampProductionState[] production;

    /// <summary>
    /// Used by Newtonsoft.Json on load, which fills the fields from saved data instead of the
    /// model.
    /// </summary>
    [JsonConstructor]
    CampState() { }

    public CampState(CampModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
        // workers and production both get one entry per model workplace, so their indexes line up.
        workers = new int[model.workplaces.Length];
        storage = new();
        production = model.workplaces.Select(_ => new CampProductionState()).ToArray();
    }
}
}
