/*
 * Saved decoration state with nothing beyond the shared building state; the parameterless
 * constructor is for JSON loading.
 */
using System;
using Newtonsoft.Json;
using Rendania.Model;

namespace Rendania.Buildings
{
[Serializable]
public class DecorationState : BuildingState
{
    [JsonConstructor]
    DecorationState() { }

    public DecorationState(DecorationModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods) { }
}
}
