/*
 * Saved farmfield state: whether it is plowed and its single growth record.
 */
using System;
using Newtonsoft.Json;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class FarmfieldState : BuildingState
{
    public bool plowed;
    /// <summary>
    /// Starts as an empty record, so a new field is unsown.
    /// </summary>
    public FarmfieldProductionState production = new();

    [JsonConstructor]
    FarmfieldState() { }

    public FarmfieldState(FarmfieldModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods) { }
}
}
