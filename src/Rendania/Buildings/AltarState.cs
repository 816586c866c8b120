/*
 * State of an altar, adding nothing to BuildingState; the parameterless constructor is the one
 * Json.NET uses.
 */
using System;
using Newtonsoft.Json;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class AltarState : BuildingState
{
    [JsonConstructor]
    AltarState() { }

    public AltarState(AltarModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods) { }
}
}
