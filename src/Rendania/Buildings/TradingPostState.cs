/*
 * Saved state of a trading post. It adds no fields and passes everything to BuildingState.
 */
using System;
using Rendania.Model;
using Newtonsoft.Json;
using UnityEngine;

namespace Rendania.Buildings
{
[Serializable]
public class TradingPostState : BuildingState
{
    [JsonConstructor]
    TradingPostState() { }
    
    public TradingPostState(TradingPostModel model, int id, int rotation, Good[] requiredGoods) : base(model, id, rotation, requiredGoods)
    {
    }
}
}
